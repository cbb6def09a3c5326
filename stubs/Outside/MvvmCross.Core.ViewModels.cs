// Stand-in for MvvmCross 5.5 "Core" view model types (MvvmCross.Core.ViewModels): property change
// notification, view models with the 5.5 lifecycle, bundles, commands, MvxObservableCollection,
// interactions, MvxApplication and the app start. Property changes are raised synchronously on the
// calling thread, as there is no UI thread here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Core.Navigation;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.IoC;

namespace MvvmCross.Core.ViewModels
{
    public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            RaisePropertyChanged(((MemberExpression)body).Member.Name);
        }

        public void RaisePropertyChanged([CallerMemberName] string whichProperty = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(whichProperty));
        }

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }

    public interface IMvxBundle
    {
        IDictionary<string, string> Data { get; }
    }

    public class MvxBundle : IMvxBundle
    {
        public MvxBundle(IDictionary<string, string> data = null)
        {
            Data = data ?? new Dictionary<string, string>();
        }

        public IDictionary<string, string> Data { get; }
    }

    /// <summary>
    /// The lifecycle a view or presenter drives: Prepare and Initialize on navigation, the View*
    /// calls from the view, SaveState/ReloadState around the view being rebuilt.
    /// </summary>
    public interface IMvxViewModel
    {
        void ViewCreated();
        void ViewAppearing();
        void ViewAppeared();
        void ViewDisappearing();
        void ViewDisappeared();
        void ViewDestroy();
        void Prepare();
        Task Initialize();
        void SaveState(IMvxBundle state);
        void ReloadState(IMvxBundle state);
    }

    public interface IMvxViewModel<TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }

    /// <summary>A view model that hands a result back through IMvxNavigationService.Close.</summary>
    public interface IMvxViewModelResult<TResult> : IMvxViewModel
    {
    }

    public interface IMvxViewModel<TParameter, TResult> : IMvxViewModel<TParameter>, IMvxViewModelResult<TResult>
    {
    }

    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        public virtual void ViewCreated() { }
        public virtual void ViewAppearing() { }
        public virtual void ViewAppeared() { }
        public virtual void ViewDisappearing() { }
        public virtual void ViewDisappeared() { }
        public virtual void ViewDestroy() { }

        public virtual void Prepare() { }

        public virtual Task Initialize() => Task.CompletedTask;

        public void SaveState(IMvxBundle state) => SaveStateToBundle(state);
        public void ReloadState(IMvxBundle state) => ReloadFromBundle(state);

        protected virtual void SaveStateToBundle(IMvxBundle bundle) { }
        protected virtual void ReloadFromBundle(IMvxBundle state) { }
    }

    public abstract class MvxViewModel<TParameter> : MvxViewModel, IMvxViewModel<TParameter>
    {
        public abstract void Prepare(TParameter parameter);
    }

    public abstract class MvxViewModel<TParameter, TResult> : MvxViewModel<TParameter>, IMvxViewModel<TParameter, TResult>
    {
    }

    #region commands

    public interface IMvxCommand : ICommand
    {
        void Execute();
        bool CanExecute();
        void RaiseCanExecuteChanged();
    }

    public interface IMvxAsyncCommand : IMvxCommand
    {
        Task ExecuteAsync(object parameter = null);
        void Cancel();
    }

    public interface IMvxAsyncCommand<T> : IMvxAsyncCommand
    {
        Task ExecuteAsync(T parameter);
    }

    public class MvxCommand : IMvxCommand
    {
        readonly Action execute;
        readonly Func<bool> canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute() => canExecute == null || canExecute();
        public bool CanExecute(object parameter) => CanExecute();

        public void Execute()
        {
            if (CanExecute())
                execute();
        }

        public void Execute(object parameter) => Execute();

        /// <summary>
        /// CanExecuteChanged keeps ordinary references to its handlers and is raised on the calling
        /// thread. By default the library's commands keep weak subscriptions.
        /// </summary>
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public class MvxCommand<T> : IMvxCommand
    {
        readonly Action<T> execute;
        readonly Func<T, bool> canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute() => CanExecute(null);
        public bool CanExecute(object parameter) => canExecute == null || canExecute(parameter == null ? default(T) : (T)parameter);
        public void Execute() => Execute(null);

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                execute(parameter == null ? default(T) : (T)parameter);
        }

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Runs one execution at a time: while one runs, CanExecute is false and a further execute is
    /// ignored. Execute (ICommand) starts it without waiting and writes a failure to the trace.
    /// </summary>
    public abstract class MvxAsyncCommandBase : IMvxAsyncCommand
    {
        readonly Func<bool> canExecute;
        CancellationTokenSource running;

        protected MvxAsyncCommandBase(Func<bool> canExecute)
        {
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Any running execution makes CanExecute false. The library's async commands take an
        /// allowConcurrentExecutions argument that lifts this; this stub has no such option.
        /// </summary>
        public bool CanExecute() => running == null && (canExecute == null || canExecute());
        public bool CanExecute(object parameter) => CanExecute();
        public void Execute() => Execute(null);

        public async void Execute(object parameter)
        {
            try
            {
                await ExecuteAsync(parameter);
            }
            catch (Exception e)
            {
                Mvx.Error("Command failed: {0}", e);
            }
        }

        public async Task ExecuteAsync(object parameter = null)
        {
            if (!CanExecute())
                return;
            running = new CancellationTokenSource();
            RaiseCanExecuteChanged();
            try
            {
                await ExecuteCoreAsync(parameter, running.Token);
            }
            finally
            {
                running = null;
                RaiseCanExecuteChanged();
            }
        }

        public void Cancel() => running?.Cancel();

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        protected abstract Task ExecuteCoreAsync(object parameter, CancellationToken cancellationToken);
    }

    public class MvxAsyncCommand : MvxAsyncCommandBase
    {
        readonly Func<CancellationToken, Task> execute;

        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null) : this(token => execute(), canExecute)
        {
        }

        public MvxAsyncCommand(Func<CancellationToken, Task> execute, Func<bool> canExecute = null) : base(canExecute)
        {
            this.execute = execute;
        }

        protected override Task ExecuteCoreAsync(object parameter, CancellationToken cancellationToken) => execute(cancellationToken);
    }

    public class MvxAsyncCommand<T> : MvxAsyncCommandBase, IMvxAsyncCommand<T>
    {
        readonly Func<T, Task> execute;

        /// <summary>
        /// Here canExecute takes no argument, whereas the library's MvxAsyncCommand&lt;T&gt; passes
        /// the command parameter to its canExecute.
        /// </summary>
        public MvxAsyncCommand(Func<T, Task> execute, Func<bool> canExecute = null) : base(canExecute)
        {
            this.execute = execute;
        }

        public Task ExecuteAsync(T parameter) => ExecuteAsync((object)parameter);

        /// <summary>
        /// The cancellation token is not passed to execute, so Cancel cannot reach a running
        /// execution of this command, unlike the library's overload that takes a token.
        /// </summary>
        protected override Task ExecuteCoreAsync(object parameter, CancellationToken cancellationToken) => execute(parameter == null ? default(T) : (T)parameter);
    }

    #endregion

    /// <summary>
    /// This is a plain ObservableCollection. The library's version adds AddRange, RemoveRange,
    /// ReplaceWith and SwitchTo, which this stub does not have.
    /// </summary>
    public class MvxObservableCollection<T> : ObservableCollection<T>
    {
    }

    #region interactions

    public interface IMvxInteraction
    {
        event EventHandler Requested;
    }

    public class MvxInteraction : IMvxInteraction
    {
        public event EventHandler Requested;

        public void Raise() => Requested?.Invoke(this, EventArgs.Empty);
    }

    public interface IMvxInteraction<T>
    {
        event EventHandler<MvxValueEventArgs<T>> Requested;
    }

    public class MvxInteraction<T> : IMvxInteraction<T>
    {
        public event EventHandler<MvxValueEventArgs<T>> Requested;

        public void Raise(T request) => Requested?.Invoke(this, new MvxValueEventArgs<T>(request));
    }

    #endregion

    #region application and start

    public interface IMvxApplication
    {
        void Initialize();
    }

    public class MvxApplication : IMvxApplication
    {
        public virtual void Initialize() { }

        /// <summary>Creatable types of the assembly that defines the application class.</summary>
        protected IEnumerable<Type> CreatableTypes() => GetType().GetTypeInfo().Assembly.CreatableTypes();

        /// <summary>Registers an IMvxAppStart that navigates to TViewModel when started.</summary>
        protected void RegisterNavigationServiceAppStart<TViewModel>() where TViewModel : IMvxViewModel
        {
            Mvx.RegisterSingleton<IMvxAppStart>(() => new MvxNavigationServiceAppStart<TViewModel>(Mvx.Resolve<IMvxNavigationService>()));
        }
    }

    public interface IMvxAppStart
    {
        /// <summary>Starts navigation to the start view model and returns without waiting for it.</summary>
        void Start(object hint = null);
    }

    public class MvxNavigationServiceAppStart<TViewModel> : IMvxAppStart where TViewModel : IMvxViewModel
    {
        readonly IMvxNavigationService navigationService;

        public MvxNavigationServiceAppStart(IMvxNavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        public void Start(object hint = null)
        {
            navigationService.Navigate(typeof(TViewModel)).ContinueWith(
                t => Mvx.Error("App start failed: {0}", t.Exception),
                TaskContinuationOptions.OnlyOnFaulted);
        }
    }

    #endregion

    /// <summary>
    /// What the navigation service hands to the view presenter: the view model type, the view model
    /// it built (or was given), and the presentation values from the presentation bundle.
    /// </summary>
    public class MvxViewModelRequest
    {
        /// <summary>
        /// Here one class carries the built instance. The library splits this into
        /// MvxViewModelRequest and MvxViewModelInstanceRequest, and also carries ParameterValues.
        /// </summary>
        public MvxViewModelRequest(Type viewModelType, IMvxViewModel viewModelInstance, IDictionary<string, object> presentationValues = null)
        {
            ViewModelType = viewModelType;
            ViewModelInstance = viewModelInstance;
            PresentationValues = presentationValues ?? new Dictionary<string, object>();
        }

        public Type ViewModelType { get; set; }
        public IMvxViewModel ViewModelInstance { get; set; }
        public IDictionary<string, object> PresentationValues { get; set; }
    }
}

namespace MvvmCross.Core.Views
{
    using MvvmCross.Core.ViewModels;

    /// <summary>Shows and closes the view of a view model; the platform side registers one in Mvx.</summary>
    public interface IMvxViewPresenter
    {
        /// <summary>
        /// The library's presenter also has ChangePresentation for presentation hints; this one
        /// only shows and closes.
        /// </summary>
        void Show(MvxViewModelRequest request);
        void Close(IMvxViewModel viewModel);
    }
}

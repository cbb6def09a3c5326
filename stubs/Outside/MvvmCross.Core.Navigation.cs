// Stand-in for MvvmCross 5.5 IMvxNavigationService (MvvmCross.Core.Navigation). Navigating builds the
// view model by constructor injection from Mvx, calls Prepare/Prepare(parameter), starts Initialize
// and hands an MvxViewModelRequest to the IMvxViewPresenter registered in Mvx. With no presenter
// registered the request is kept in Requests (and removed again on Close).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;

namespace MvvmCross.Core.Navigation
{
    /// <summary>
    /// The library's interface also offers navigation by URL path and the before and after navigate
    /// and close events; this stub has neither.
    /// </summary>
    public interface IMvxNavigationService
    {
        Task Navigate(Type viewModelType, IMvxBundle presentationBundle = null);
        Task Navigate<TParameter>(Type viewModelType, TParameter param, IMvxBundle presentationBundle = null);
        Task Navigate<TViewModel>(IMvxBundle presentationBundle = null) where TViewModel : IMvxViewModel;
        Task Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null) where TViewModel : IMvxViewModel<TParameter>;
        Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param, IMvxBundle presentationBundle = null) where TViewModel : IMvxViewModel<TParameter, TResult>;
        Task Navigate(IMvxViewModel viewModel, IMvxBundle presentationBundle = null);
        Task Navigate<TParameter>(IMvxViewModel<TParameter> viewModel, TParameter param, IMvxBundle presentationBundle = null);
        Task<TResult> Navigate<TParameter, TResult>(IMvxViewModel<TParameter, TResult> viewModel, TParameter param, IMvxBundle presentationBundle = null);
        Task<bool> Close(IMvxViewModel viewModel);
        Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result);
    }

    public class MvxNavigationService : IMvxNavigationService
    {
        readonly object sync = new object();
        readonly Dictionary<IMvxViewModel, Action<object>> pendingResults = new Dictionary<IMvxViewModel, Action<object>>();

        /// <summary>Requests shown while no IMvxViewPresenter is registered, oldest first.</summary>
        public List<MvxViewModelRequest> Requests { get; } = new List<MvxViewModelRequest>();

        public Task Navigate(Type viewModelType, IMvxBundle presentationBundle = null)
            => Show(Build(viewModelType), presentationBundle, vm => vm.Prepare());

        public Task Navigate<TParameter>(Type viewModelType, TParameter param, IMvxBundle presentationBundle = null)
            => Show(Build(viewModelType), presentationBundle, vm => PrepareWith(vm, param));

        public Task Navigate<TViewModel>(IMvxBundle presentationBundle = null) where TViewModel : IMvxViewModel
            => Navigate(typeof(TViewModel), presentationBundle);

        public Task Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null) where TViewModel : IMvxViewModel<TParameter>
            => Navigate(typeof(TViewModel), param, presentationBundle);

        public Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param, IMvxBundle presentationBundle = null) where TViewModel : IMvxViewModel<TParameter, TResult>
            => Navigate<TParameter, TResult>((IMvxViewModel<TParameter, TResult>)Build(typeof(TViewModel)), param, presentationBundle);

        public Task Navigate(IMvxViewModel viewModel, IMvxBundle presentationBundle = null)
            => Show(viewModel, presentationBundle, vm => vm.Prepare());

        public Task Navigate<TParameter>(IMvxViewModel<TParameter> viewModel, TParameter param, IMvxBundle presentationBundle = null)
            => Show(viewModel, presentationBundle, vm => PrepareWith(vm, param));

        /// <summary>Completes when Close(viewModel, result) is called, or with default on Close(viewModel).</summary>
        public async Task<TResult> Navigate<TParameter, TResult>(IMvxViewModel<TParameter, TResult> viewModel, TParameter param, IMvxBundle presentationBundle = null)
        {
            var result = new TaskCompletionSource<TResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            lock (sync)
                pendingResults[viewModel] = value => result.TrySetResult(value is TResult typed ? typed : default(TResult));
            try
            {
                await Show(viewModel, presentationBundle, vm => PrepareWith(vm, param));
            }
            catch
            {
                lock (sync)
                    pendingResults.Remove(viewModel);
                throw;
            }
            return await result.Task;
        }

        public Task<bool> Close(IMvxViewModel viewModel) => CloseWith(viewModel, null);

        public Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result) => CloseWith(viewModel, result);

        Task<bool> CloseWith(IMvxViewModel viewModel, object result)
        {
            bool closed;
            if (Mvx.CanResolve<IMvxViewPresenter>())
            {
                Mvx.Resolve<IMvxViewPresenter>().Close(viewModel);
                closed = true;
            }
            else
            {
                lock (sync)
                    closed = Requests.RemoveAll(r => r.ViewModelInstance == viewModel) > 0;
            }

            Action<object> complete;
            lock (sync)
            {
                if (pendingResults.TryGetValue(viewModel, out complete))
                    pendingResults.Remove(viewModel);
            }
            complete?.Invoke(result);
            return Task.FromResult(closed);
        }

        static IMvxViewModel Build(Type viewModelType) => (IMvxViewModel)Mvx.IocConstruct(viewModelType);

        static void PrepareWith<TParameter>(IMvxViewModel viewModel, TParameter param)
        {
            viewModel.Prepare();
            if (!(viewModel is IMvxViewModel<TParameter> withParameter))
                throw new InvalidOperationException(viewModel.GetType().FullName + " takes no parameter of type " + typeof(TParameter).FullName);
            withParameter.Prepare(param);
        }

        async Task Show(IMvxViewModel viewModel, IMvxBundle presentationBundle, Action<IMvxViewModel> prepare)
        {
            prepare(viewModel);
            // As in MvvmCross 5, Initialize starts before the view is shown and is not awaited first.
            var initialize = viewModel.Initialize();

            var presentationValues = presentationBundle?.Data.ToDictionary(p => p.Key, p => (object)p.Value);
            var request = new MvxViewModelRequest(viewModel.GetType(), viewModel, presentationValues);
            // The presenter is called directly on the calling thread, whereas the library's
            // service hands the request to its view dispatcher to show it on the main thread.
            if (Mvx.CanResolve<IMvxViewPresenter>())
                Mvx.Resolve<IMvxViewPresenter>().Show(request);
            else
                lock (sync)
                    Requests.Add(request);
            await initialize;
        }
    }
}

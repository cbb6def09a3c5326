// Stands in for MvvmCross 5 on Android (MvvmCross.Droid, .Binding.Droid, .Droid.Support.V7.AppCompat,
// .Droid.Support.V4, .Droid.Views.Fragments): Android binding contexts and BindingInflate,
// MvxAppCompatActivity with ViewModel and DataContext and the view model lifecycle calls, dialog fragments,
// the splash screen that runs Setup and the app start, the view presenter that finds a view model's view
// by name and shows it, MvxImageView and MvxSwipeRefreshLayout.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidStandIn;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Droid.Views.Fragments;
using MvvmCross.Platform;

namespace MvvmCross.Binding.Droid.BindingContext
{
    public interface IMvxLayoutInflaterHolder
    {
        LayoutInflater LayoutInflater { get; }
    }

    public interface IMvxAndroidBindingContext : IMvxBindingContext, IMvxLayoutInflaterHolder
    {
        IMvxLayoutInflaterHolder LayoutInflaterHolder { get; }
        View BindingInflate(int resourceId, ViewGroup viewGroup);
        View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot);
    }

    internal sealed class MvxLayoutInflaterHolder : IMvxLayoutInflaterHolder
    {
        readonly Func<Context> context;
        public MvxLayoutInflaterHolder(Func<Context> context) { this.context = context; }
        public LayoutInflater LayoutInflater => LayoutInflater.From(context());
    }

    // Layout files would carry bindings; there are none, so binding-inflating is inflating.
    public class MvxAndroidBindingContext : MvxBindingContext, IMvxAndroidBindingContext
    {
        readonly Context context;

        public MvxAndroidBindingContext(Context droidContext, IMvxLayoutInflaterHolder layoutInflaterHolder, object source = null) : base(source)
        {
            context = droidContext;
            LayoutInflaterHolder = layoutInflaterHolder;
        }

        public IMvxLayoutInflaterHolder LayoutInflaterHolder { get; }
        public LayoutInflater LayoutInflater => LayoutInflaterHolder?.LayoutInflater ?? LayoutInflater.From(context);

        public View BindingInflate(int resourceId, ViewGroup viewGroup) => BindingInflate(resourceId, viewGroup, viewGroup != null);

        public virtual View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot) => LayoutInflater.Inflate(resourceId, viewGroup, attachToRoot);
    }

    public static class MvxAndroidBindingContextHelpers
    {
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
            => ((IMvxAndroidBindingContext)owner.BindingContext).BindingInflate(resourceId, viewGroup);

        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup, bool attachToRoot)
            => ((IMvxAndroidBindingContext)owner.BindingContext).BindingInflate(resourceId, viewGroup, attachToRoot);
    }
}

namespace MvvmCross.Binding.Droid.Views
{
    // Shows the picture at ImageUrl (kept as the image's address; nothing is downloaded or drawn).
    public class MvxImageView : Android.Widget.ImageView
    {
        string imageUrl;

        public MvxImageView(Context context) : base(context) { }
        public MvxImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public MvxImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public MvxImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected MvxImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public string ImageUrl
        {
            get => imageUrl;
            set
            {
                imageUrl = value;
                SetImageURI(string.IsNullOrEmpty(value) ? null : Android.Net.Uri.Parse(value));
            }
        }
    }
}

namespace MvvmCross.Droid.Views.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxActivityPresentationAttribute : MvxBasePresentationAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxDialogFragmentPresentationAttribute : MvxBasePresentationAttribute
    {
        public bool Cancelable { get; set; } = true;
    }
}

namespace MvvmCross.Droid.Views
{
    public interface IMvxAndroidView : IMvxView, IMvxBindingContextOwner
    {
    }

    public interface IMvxAndroidViewPresenter : IMvxViewPresenter
    {
    }

    // What MvxAppCompatActivity (and so the splash screen) uses: the binding context, the view model from the
    // launching request (or made for the view's type) and the view model lifecycle calls.
    internal static class MvxActivityLifecycle
    {
        internal const string LaunchData = "MvxLaunchData";

        internal static IMvxAndroidBindingContext NewBindingContext(Activity activity)
            => new MvxAndroidBindingContext(activity, new MvxLayoutInflaterHolder(() => activity));

        internal static void Create(Activity activity, IMvxView view)
        {
            if (view.ViewModel == null)
                view.ViewModel = LoadViewModel(activity.Intent, activity.GetType());
            view.ViewModel?.ViewCreated();
        }

        internal static IMvxViewModel LoadViewModel(Intent intent, Type viewType)
        {
            if (intent?.GetExtraObject(LaunchData) is MvxViewModelRequest request)
                return request.ViewModelInstance ?? Construct(request.ViewModelType);
            return Construct(MvxViewModelViewLookup.ViewModelTypeOf(viewType));
        }

        static IMvxViewModel Construct(Type viewModelType)
        {
            if (viewModelType == null || !Mvx.CanResolve<MvvmCross.Core.Navigation.IMvxNavigationService>())
                return null;
            var viewModel = (IMvxViewModel)Mvx.IocConstruct(viewModelType);
            viewModel.Prepare();
            viewModel.Initialize().ContinueWith(t => Mvx.Error("Initialize of {0} failed: {1}", viewModelType.Name, t.Exception),
                System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
            return viewModel;
        }
    }

    // The view <-> view model map: a view's view model is its generic argument (MvxAppCompatActivity<T>,
    // MvxDialogFragment<T>, ...) or, for a non-generic view, the type named like it plus "Model".
    public static class MvxViewModelViewLookup
    {
        internal static Type ViewModelTypeOf(Type viewType)
        {
            for (var t = viewType; t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericArguments().Length == 1 && typeof(IMvxViewModel).IsAssignableFrom(t.GetGenericArguments()[0])
                    && typeof(IMvxView).IsAssignableFrom(t))
                    return t.GetGenericArguments()[0];
            var name = viewType.Name + "Model";
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
                .FirstOrDefault(t => t.Name == name && typeof(IMvxViewModel).IsAssignableFrom(t) && !t.IsAbstract);
        }

        internal static Type ViewTypeOf(Type viewModelType, IEnumerable<Assembly> viewAssemblies)
        {
            var views = viewAssemblies.SelectMany(a => a.GetTypes())
                .Where(t => !t.IsAbstract && !t.IsGenericTypeDefinition && typeof(IMvxView).IsAssignableFrom(t))
                .ToList();
            for (var vm = viewModelType; vm != null && vm != typeof(object); vm = vm.BaseType)
            {
                var match = views.FirstOrDefault(v => ViewModelTypeOf(v) == vm);
                if (match != null)
                    return match;
            }
            return null;
        }
    }

    public static class MvxFragmentExtensions
    {
        public static View BindingInflate(this MvxDialogFragment fragment, int resourceId, ViewGroup viewGroup)
            => fragment.BindingContext.BindingInflate(resourceId, viewGroup);
    }

    // Shows its layout and has the app's Setup run (once per process, MvxAndroidSetupSingleton); when the
    // setup is done and the splash is still in front, it starts the app (IMvxAppStart). The setup's
    // completion comes back on the main thread after the splash has resumed, as from MvvmCross's
    // background setup.
    public abstract class MvxSplashScreenActivity : Support.V7.AppCompat.MvxAppCompatActivity
    {
        protected const int NoContent = 0;
        readonly int resourceId;
        bool isResumed;

        protected MvxSplashScreenActivity(int resourceId = NoContent) { this.resourceId = resourceId; }

        // The setup runs as the splash is created, so it is done before anything its OnCreate starts answers;
        // the first navigation waits for the splash to be resumed.
        protected override void OnCreate(Bundle bundle)
        {
            Platform.MvxAndroidSetupSingleton.EnsureSingletonAvailable(this).InitializeFromSplashScreen(this);
            base.OnCreate(bundle);
            if (resourceId != NoContent)
                SetContentView(resourceId);
        }

        protected override void OnResume()
        {
            base.OnResume();
            isResumed = true;
            AndroidHost.Post(() => Platform.MvxAndroidSetupSingleton.EnsureSingletonAvailable(this).InitializeFromSplashScreen(this));
        }

        protected override void OnPause()
        {
            isResumed = false;
            base.OnPause();
        }

        public virtual void InitializationComplete()
        {
            if (!isResumed)
                return;
            TriggerFirstNavigate();
        }

        protected virtual void TriggerFirstNavigate() => Mvx.Resolve<IMvxAppStart>().Start();
    }

    public class MvxAndroidViewDispatcher : IMvxViewDispatcher
    {
        readonly IMvxViewPresenter presenter;

        public MvxAndroidViewDispatcher(IMvxViewPresenter presenter) { this.presenter = presenter; }

        public bool ShowViewModel(MvxViewModelRequest request)
        {
            AndroidHost.RunOnUiThread(() => presenter.Show(request));
            return true;
        }
    }

    // Finds the view of a requested view model by name in the app's assemblies and runs the action
    // registered for the view's presentation attribute: activities are started through an intent that
    // carries the request, dialog fragments are shown on the current activity. Always on the main thread.
    public class MvxAndroidViewPresenter : IMvxAndroidViewPresenter
    {
        readonly IEnumerable<Assembly> androidViewAssemblies;
        Dictionary<Type, MvxPresentationAttributeAction> actions;

        public MvxAndroidViewPresenter(IEnumerable<Assembly> androidViewAssemblies)
        {
            this.androidViewAssemblies = androidViewAssemblies.ToList();
        }

        protected Dictionary<Type, MvxPresentationAttributeAction> AttributeTypesToActionsDictionary
        {
            get
            {
                if (actions == null)
                {
                    actions = new Dictionary<Type, MvxPresentationAttributeAction>();
                    RegisterAttributeTypes();
                }
                return actions;
            }
        }

        protected Activity CurrentActivity => AndroidHost.CurrentActivity;

        protected Context ApplicationContext => AndroidHost.Application;

        protected virtual void RegisterAttributeTypes()
        {
            AttributeTypesToActionsDictionary.Add(typeof(MvxActivityPresentationAttribute), new MvxPresentationAttributeAction
            {
                ShowAction = (view, attribute, request) => ShowIntent(CreateIntentForRequest(request)),
                CloseAction = (viewModel, attribute) => CloseActivity(viewModel)
            });
            AttributeTypesToActionsDictionary.Add(typeof(MvxDialogFragmentPresentationAttribute), new MvxPresentationAttributeAction
            {
                ShowAction = (view, attribute, request) => ShowDialogFragment(view, (MvxDialogFragmentPresentationAttribute)attribute, request),
                CloseAction = (viewModel, attribute) => CloseDialogFragment(viewModel)
            });
        }

        public virtual void Show(MvxViewModelRequest request)
        {
            AndroidHost.RunOnUiThread(() =>
            {
                var viewType = ViewTypeFor(request.ViewModelType);
                var attribute = PresentationAttributeOf(viewType);
                ActionFor(attribute).ShowAction(viewType, attribute, request);
            });
        }

        public virtual void Close(IMvxViewModel viewModel)
        {
            AndroidHost.RunOnUiThread(() =>
            {
                var viewType = ViewTypeFor(viewModel.GetType());
                var attribute = PresentationAttributeOf(viewType);
                ActionFor(attribute).CloseAction(viewModel, attribute);
            });
        }

        Type ViewTypeFor(Type viewModelType)
            => MvxViewModelViewLookup.ViewTypeOf(viewModelType, androidViewAssemblies)
               ?? throw new KeyNotFoundException("Could not find view for " + viewModelType.FullName);

        static MvxBasePresentationAttribute PresentationAttributeOf(Type viewType)
        {
            var attribute = viewType.GetCustomAttributes(typeof(MvxBasePresentationAttribute), true).OfType<MvxBasePresentationAttribute>().FirstOrDefault();
            if (attribute != null)
                return attribute;
            if (typeof(MvxDialogFragment).IsAssignableFrom(viewType))
                return new MvxDialogFragmentPresentationAttribute();
            return new MvxActivityPresentationAttribute();
        }

        MvxPresentationAttributeAction ActionFor(MvxBasePresentationAttribute attribute)
        {
            for (var type = attribute.GetType(); type != null; type = type.BaseType)
                if (AttributeTypesToActionsDictionary.TryGetValue(type, out var action))
                    return action;
            throw new KeyNotFoundException("No presentation action for " + attribute.GetType().Name);
        }

        protected Intent CreateIntentForRequest(MvxViewModelRequest request)
        {
            var viewType = ViewTypeFor(request.ViewModelType);
            var intent = new Intent(ApplicationContext, viewType);
            // In this stub the request object itself goes into the intent under this key, while
            // MvvmCross serializes the request to text for the intent and passes an attached view
            // model instance through a separate cache.
            intent.PutExtraObject(MvxActivityLifecycle.LaunchData, request);
            return intent;
        }

        protected void ShowIntent(Intent intent)
        {
            var activity = CurrentActivity;
            if (activity != null)
                activity.StartActivity(intent);
            else
                ApplicationContext.StartActivity(intent.AddFlags(ActivityFlags.NewTask));
        }

        protected bool CloseActivity(IMvxViewModel viewModel)
        {
            var activity = CurrentActivity;
            if (!(activity is IMvxView view) || view.ViewModel != viewModel)
            {
                Mvx.Warning("Ignoring close for viewmodel - the current activity is not the view for the requested viewmodel");
                return false;
            }
            activity.Finish();
            return true;
        }

        protected void ShowDialogFragment(Type view, MvxDialogFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var fragment = (MvxDialogFragment)AndroidHost.Create(view);
            fragment.ViewModel = request.ViewModelInstance ?? MvxActivityLifecycle.LoadViewModel(null, view);
            fragment.Cancelable = attribute.Cancelable;
            fragment.Show(CurrentActivity.FragmentManager, view.Name);
        }

        protected bool CloseDialogFragment(IMvxViewModel viewModel)
        {
            foreach (var activity in AndroidHost.Activities.Reverse())
            {
                var fragment = activity.FragmentManager.Fragments.OfType<MvxDialogFragment>().LastOrDefault(f => f.ViewModel == viewModel);
                if (fragment != null)
                {
                    fragment.DismissAllowingStateLoss();
                    return true;
                }
            }
            return false;
        }
    }
}

namespace MvvmCross.Droid.Views.Fragments
{
    public class MvxDialogFragment : DialogFragment, IMvxBindingContextOwner, IMvxView
    {
        public MvxDialogFragment() { BindingContext = NewContext(); }
        protected MvxDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { BindingContext = NewContext(); }

        IMvxAndroidBindingContext NewContext() => new MvxAndroidBindingContext(null, new MvxLayoutInflaterHolder(() => (Context)Activity ?? AndroidHost.Application));

        public IMvxAndroidBindingContext BindingContext { get; set; }

        IMvxBindingContext IMvxBindingContextOwner.BindingContext
        {
            get => BindingContext;
            set => BindingContext = (IMvxAndroidBindingContext)value;
        }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => DataContext as IMvxViewModel;
            set => DataContext = value;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ViewModel?.ViewCreated();
        }

        public override void OnStart() { base.OnStart(); ViewModel?.ViewAppearing(); }
        public override void OnResume() { base.OnResume(); ViewModel?.ViewAppeared(); }
        public override void OnPause() { ViewModel?.ViewDisappearing(); base.OnPause(); }
        public override void OnStop() { ViewModel?.ViewDisappeared(); base.OnStop(); }

        public override void OnDestroy()
        {
            BindingContext.ClearAllBindings();
            base.OnDestroy();
        }
    }

    public class MvxDialogFragment<TViewModel> : MvxDialogFragment where TViewModel : class, IMvxViewModel
    {
        public MvxDialogFragment() { }
        protected MvxDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }
}

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    using MvvmCross.Droid.Views;

    public class MvxAppCompatActivity : Android.Support.V7.App.AppCompatActivity, IMvxAndroidView
    {
        public MvxAppCompatActivity() { BindingContext = MvxActivityLifecycle.NewBindingContext(this); }
        protected MvxAppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { BindingContext = MvxActivityLifecycle.NewBindingContext(this); }

        public IMvxAndroidBindingContext BindingContext { get; set; }

        IMvxBindingContext IMvxBindingContextOwner.BindingContext
        {
            get => BindingContext;
            set => BindingContext = (IMvxAndroidBindingContext)value;
        }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => DataContext as IMvxViewModel;
            set
            {
                DataContext = value;
                OnViewModelSet();
            }
        }

        protected virtual void OnViewModelSet() { }

        public override void SetContentView(int layoutResID) => SetContentView(this.BindingInflate(layoutResID, null));

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            MvxActivityLifecycle.Create(this, this);
        }

        protected override void OnStart() { base.OnStart(); ViewModel?.ViewAppearing(); }
        protected override void OnResume() { base.OnResume(); ViewModel?.ViewAppeared(); }
        protected override void OnPause() { ViewModel?.ViewDisappearing(); base.OnPause(); }
        protected override void OnStop() { ViewModel?.ViewDisappeared(); base.OnStop(); }

        protected override void OnDestroy()
        {
            ViewModel?.ViewDestroy();
            BindingContext.ClearAllBindings();
            base.OnDestroy();
        }
    }

    public class MvxAppCompatActivity<TViewModel> : MvxAppCompatActivity where TViewModel : class, IMvxViewModel
    {
        public MvxAppCompatActivity() { }
        protected MvxAppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }

    public abstract class MvxAppCompatSetup : MvvmCross.Droid.Platform.MvxAndroidSetup
    {
        protected MvxAppCompatSetup(Context applicationContext) : base(applicationContext) { }
    }
}

namespace MvvmCross.Droid.Support.V4
{
    // Pulling down runs RefreshCommand.
    public class MvxSwipeRefreshLayout : Android.Support.V4.Widget.SwipeRefreshLayout
    {
        public MvxSwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { Refresh += OnRefresh; }
        protected MvxSwipeRefreshLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Refresh += OnRefresh; }

        public ICommand RefreshCommand { get; set; }

        void OnRefresh(object sender, EventArgs e)
        {
            if (RefreshCommand != null && RefreshCommand.CanExecute(null))
                RefreshCommand.Execute(null);
        }
    }
}

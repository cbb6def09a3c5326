// Stands in for MvvmCross 5 data binding (MvvmCross.Binding, .BindingContext, .Bindings.Target,
// .Bindings.Target.Construction): binding contexts with their DataContext, the fluent binding set
// (Bind/For/To/WithConversion/OneWay/TwoWay/OneTime/Apply) and target bindings.
// A binding follows its source path through INotifyPropertyChanged and copies the value (converted) to
// the target on the main thread; TwoWay bindings copy target changes back, told by the target's event
// (Text: TextChanged, Checked: CheckedChange, Query: QueryTextChange, any P with a PChanged event, or the
// events a registered target binding subscribes). An event of the target (For("Click"), ...) bound to an
// ICommand executes it; "Click" also keeps the view enabled only while the command can execute.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Binding
{
    public enum MvxBindingMode { Default, TwoWay, OneWay, OneTime, OneWayToSource }

    public static class MvxBindingTrace
    {
        public static void Trace(MvxTraceLevel level, string message, params object[] args)
        {
            // Every level is passed on in this stub, whereas MvvmCross's MvxBindingTrace writes
            // only messages at or above its TraceBindingLevel setting.
            var text = args == null || args.Length == 0 ? message : string.Format(CultureInfo.InvariantCulture, message, args);
            if (level == MvxTraceLevel.Error)
                Mvx.Error(text);
            else if (level == MvxTraceLevel.Warning)
                Mvx.Warning(text);
            else
                Mvx.Trace(text);
        }
    }
}

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext
    {
        object DataContext { get; set; }
        event EventHandler DataContextChanged;
        void DelayBind(Action action);
        void RegisterBinding(object target, IDisposable binding);
        void ClearAllBindings();
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    public class MvxBindingContext : IMvxBindingContext, IDisposable
    {
        object dataContext;
        readonly List<Action> delayedActions = new List<Action>();
        readonly List<(object Target, IDisposable Binding)> bindings = new List<(object, IDisposable)>();

        public MvxBindingContext() { }
        public MvxBindingContext(object dataContext) { this.dataContext = dataContext; }

        public event EventHandler DataContextChanged;

        // Delayed bind actions run once, when a DataContext is first given.
        public object DataContext
        {
            get => dataContext;
            set
            {
                if (ReferenceEquals(dataContext, value))
                    return;
                dataContext = value;
                if (delayedActions.Count > 0)
                {
                    var actions = delayedActions.ToList();
                    delayedActions.Clear();
                    foreach (var action in actions)
                        action();
                }
                foreach (var b in bindings.ToList())
                    (b.Binding as MvxFullBinding)?.SetDataContext(value);
                DataContextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void DelayBind(Action action) => delayedActions.Add(action);

        public void RegisterBinding(object target, IDisposable binding) => bindings.Add((target, binding));

        public void ClearAllBindings()
        {
            foreach (var b in bindings.ToList())
                b.Binding.Dispose();
            bindings.Clear();
        }

        public void Dispose() => Dispose(true);

        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
                ClearAllBindings();
        }
    }

    /// <summary>
    /// Adds nothing to MvxBindingContext in this stub, so DataContext changes reach the bindings on
    /// the calling thread, whereas MvvmCross's class hands them to a background task.
    /// </summary>
    public class MvxTaskBasedBindingContext : MvxBindingContext
    {
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TOwningTarget, TSource> CreateBindingSet<TOwningTarget, TSource>(this TOwningTarget self)
            where TOwningTarget : class, IMvxBindingContextOwner
            => new MvxFluentBindingDescriptionSet<TOwningTarget, TSource>(self);

        public static void DelayBind(this IMvxBindingContextOwner owner, Action action) => owner.BindingContext.DelayBind(action);
    }

    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource> where TOwningTarget : class, IMvxBindingContextOwner
    {
        readonly TOwningTarget owner;
        readonly List<MvxFluentBindingDescription> descriptions = new List<MvxFluentBindingDescription>();

        public MvxFluentBindingDescriptionSet(TOwningTarget owner) { this.owner = owner; }

        public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget>(TChildTarget childTarget) where TChildTarget : class
        {
            var description = new MvxFluentBindingDescription<TChildTarget, TSource>(childTarget);
            descriptions.Add(description);
            return description;
        }

        public void Apply()
        {
            foreach (var description in descriptions)
                description.Apply(owner.BindingContext);
            descriptions.Clear();
        }
    }

    public abstract class MvxFluentBindingDescription
    {
        internal object Target;
        internal string TargetName;
        internal string SourcePath;
        internal MvxBindingMode Mode = MvxBindingMode.Default;
        internal IMvxValueConverter Converter;
        internal object ConverterParameter;

        internal void Apply(IMvxBindingContext context)
        {
            if (Target == null)
            {
                MvxBindingTrace.Trace(MvxTraceLevel.Warning, "Binding skipped: the target is null (source path {0})", SourcePath);
                return;
            }
            var binding = MvxFullBinding.Create(this);
            if (binding == null)
                return;
            context.RegisterBinding(Target, binding);
            binding.SetDataContext(context.DataContext);
        }

        // vm => vm.A.B gives "A.B".
        internal static string PathOf(LambdaExpression expression)
        {
            var names = new List<string>();
            var node = expression.Body;
            while (node is UnaryExpression unary)
                node = unary.Operand;
            while (node is MemberExpression member)
            {
                names.Insert(0, member.Member.Name);
                node = member.Expression;
            }
            // Only chains of properties and fields are accepted here, so an indexer such as vm =>
            // vm.Items[0] throws, whereas MvvmCross's expression parser accepts indexers.
            if (!(node is ParameterExpression))
                throw new ArgumentException("Binding expressions must be property paths, not " + expression);
            return string.Join(".", names);
        }
    }

    public class MvxFluentBindingDescription<TTarget, TSource> : MvxFluentBindingDescription where TTarget : class
    {
        public MvxFluentBindingDescription(TTarget target) { Target = target; }

        public MvxFluentBindingDescription<TTarget, TSource> For(string targetPropertyName)
        {
            TargetName = targetPropertyName;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetProperty)
        {
            TargetName = PathOf(targetProperty);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(string sourcePropertyPath)
        {
            SourcePath = sourcePropertyPath;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourceProperty)
        {
            SourcePath = PathOf(sourceProperty);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion<TValueConverter>(object converterParameter = null)
            where TValueConverter : IMvxValueConverter, new()
            => WithConversion(new TValueConverter(), converterParameter);

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(IMvxValueConverter converter, object converterParameter = null)
        {
            Converter = converter;
            ConverterParameter = converterParameter;
            return this;
        }

        // A converter registered under that name (class name without "ValueConverter"/"Converter").
        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(string converterName, object converterParameter = null)
        {
            if (!MvxValueConverterRegistry.TryFind(converterName, out var converter))
                MvxBindingTrace.Trace(MvxTraceLevel.Error, "Could not find named converter {0}", converterName);
            return WithConversion(converter, converterParameter);
        }

        public MvxFluentBindingDescription<TTarget, TSource> OneWay() => Mode(MvxBindingMode.OneWay);
        public MvxFluentBindingDescription<TTarget, TSource> TwoWay() => Mode(MvxBindingMode.TwoWay);
        public MvxFluentBindingDescription<TTarget, TSource> OneTime() => Mode(MvxBindingMode.OneTime);
        public MvxFluentBindingDescription<TTarget, TSource> OneWayToSource() => Mode(MvxBindingMode.OneWayToSource);

        public MvxFluentBindingDescription<TTarget, TSource> Mode(MvxBindingMode mode)
        {
            base.Mode = mode;
            return this;
        }
    }

    // Named value converters, filled at setup from the app's and the core's converter classes.
    public static class MvxValueConverterRegistry
    {
        static readonly Dictionary<string, IMvxValueConverter> converters = new Dictionary<string, IMvxValueConverter>();

        internal static void Clear()
        {
            lock (converters)
                converters.Clear();
        }

        internal static void Fill(IEnumerable<Assembly> assemblies)
        {
            foreach (var type in assemblies.Distinct().SelectMany(a => a.GetTypes()))
            {
                if (type.IsAbstract || !typeof(IMvxValueConverter).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
                    continue;
                var name = type.Name;
                foreach (var suffix in new[] { "ValueConverter", "Converter" })
                    if (name.EndsWith(suffix, StringComparison.Ordinal) && name.Length > suffix.Length)
                    {
                        name = name.Substring(0, name.Length - suffix.Length);
                        break;
                    }
                lock (converters)
                    converters[name] = (IMvxValueConverter)Activator.CreateInstance(type);
            }
        }

        internal static bool TryFind(string name, out IMvxValueConverter converter)
        {
            lock (converters)
                return converters.TryGetValue(name, out converter);
        }
    }

    // One binding: source path on the DataContext <-> target property (or target event -> command).
    internal sealed class MvxFullBinding : IDisposable
    {
        readonly MvxFluentBindingDescription description;
        readonly IMvxTargetBinding target;
        readonly MvxBindingMode mode;
        readonly List<(INotifyPropertyChanged Node, PropertyChangedEventHandler Handler)> subscriptions = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
        object dataContext;
        bool updatingSource;
        bool disposed;

        MvxFullBinding(MvxFluentBindingDescription description, IMvxTargetBinding target)
        {
            this.description = description;
            this.target = target;
            mode = description.Mode == MvxBindingMode.Default ? target.DefaultMode : description.Mode;
            if (mode == MvxBindingMode.TwoWay || mode == MvxBindingMode.OneWayToSource)
            {
                target.ValueChanged += OnTargetValueChanged;
                target.SubscribeToEvents();
            }
        }

        internal static MvxFullBinding Create(MvxFluentBindingDescription description)
        {
            var targetBinding = MvxTargetBindingFactoryRegistry.Create(description.Target, description.TargetName ?? "");
            if (targetBinding == null)
            {
                MvxBindingTrace.Trace(MvxTraceLevel.Warning, "Unable to bind: target property {0} not found or read-only on {1}", description.TargetName, description.Target.GetType().Name);
                return null;
            }
            return new MvxFullBinding(description, targetBinding);
        }

        internal void SetDataContext(object value)
        {
            if (disposed)
                return;
            Unsubscribe();
            dataContext = value;
            if (value == null)
                return;
            if (mode != MvxBindingMode.OneTime && mode != MvxBindingMode.OneWayToSource)
                Subscribe();
            if (mode != MvxBindingMode.OneWayToSource)
                UpdateTarget();
        }

        // Listens on every object along the path, so a change anywhere on it updates the target.
        void Subscribe()
        {
            var node = dataContext;
            var names = Names;
            for (int i = 0; i < names.Length && node != null; i++)
            {
                if (node is INotifyPropertyChanged notifying)
                {
                    var name = names[i];
                    PropertyChangedEventHandler handler = (s, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                            OnSourceChanged();
                    };
                    notifying.PropertyChanged += handler;
                    subscriptions.Add((notifying, handler));
                }
                node = ReadProperty(node, names[i], out _);
            }
        }

        void Unsubscribe()
        {
            foreach (var s in subscriptions)
                s.Node.PropertyChanged -= s.Handler;
            subscriptions.Clear();
        }

        string[] Names => string.IsNullOrEmpty(description.SourcePath) ? new string[0] : description.SourcePath.Split('.');

        void OnSourceChanged()
        {
            if (disposed || updatingSource)
                return;
            Unsubscribe();
            Subscribe();
            UpdateTarget();
        }

        static object ReadProperty(object node, string name, out PropertyInfo property)
        {
            property = node.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            return property?.GetValue(node);
        }

        bool TryReadSource(out object value, out Type valueType)
        {
            value = dataContext;
            valueType = dataContext?.GetType();
            foreach (var name in Names)
            {
                if (value == null)
                    return true;
                var owner = value;
                value = ReadProperty(owner, name, out var property);
                if (property == null)
                {
                    MvxBindingTrace.Trace(MvxTraceLevel.Warning, "Unable to bind: source property {0} not found on {1}", name, owner.GetType().Name);
                    return false;
                }
                valueType = property.PropertyType;
            }
            return true;
        }

        void UpdateTarget()
        {
            if (!TryReadSource(out var value, out _))
                return;
            if (description.Converter != null)
            {
                // As in MvvmCross, a converter that throws is traced and the target gets its default value.
                try
                {
                    value = description.Converter.Convert(value, target.TargetType, description.ConverterParameter, CultureInfo.CurrentUICulture);
                }
                catch (Exception exception)
                {
                    MvxBindingTrace.Trace(MvxTraceLevel.Error, "Problem seen during convert - {0}", exception.Message);
                    value = null;
                }
            }
            AndroidStandIn.AndroidHost.RunOnUiThread(() =>
            {
                if (!disposed)
                    target.SetValue(MvxValueCoercion.ToType(value, target.TargetType));
            });
        }

        void OnTargetValueChanged(object sender, MvxTargetChangedEventArgs e)
        {
            if (disposed || dataContext == null)
                return;
            var names = Names;
            if (names.Length == 0)
                return;
            object owner = dataContext;
            for (int i = 0; i < names.Length - 1 && owner != null; i++)
                owner = ReadProperty(owner, names[i], out _);
            if (owner == null)
                return;
            var property = owner.GetType().GetProperty(names[names.Length - 1], BindingFlags.Public | BindingFlags.Instance);
            if (property == null || !property.CanWrite)
                return;
            var value = e.Value;
            if (description.Converter != null)
                value = description.Converter.ConvertBack(value, property.PropertyType, description.ConverterParameter, CultureInfo.CurrentUICulture);
            updatingSource = true;
            try
            {
                property.SetValue(owner, MvxValueCoercion.ToType(value, property.PropertyType));
            }
            finally
            {
                updatingSource = false;
            }
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            Unsubscribe();
            target.ValueChanged -= OnTargetValueChanged;
            target.Dispose();
        }
    }

    // Makes a value fit the type at the other end, as MvvmCross does (null -> default, x -> string, ...).
    internal static class MvxValueCoercion
    {
        internal static object ToType(object value, Type type)
        {
            if (type == null || type == typeof(object))
                return value;
            if (value == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            if (type == typeof(string))
                return value.ToString();
            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            try
            {
                if (underlying.IsEnum)
                    return value is string s ? Enum.Parse(underlying, s) : Enum.ToObject(underlying, value);
                return Convert.ChangeType(value, underlying, CultureInfo.CurrentUICulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
        }
    }
}

namespace MvvmCross.Binding.Bindings.Target
{
    public class MvxTargetChangedEventArgs : EventArgs
    {
        public MvxTargetChangedEventArgs(object value) { Value = value; }
        public object Value { get; }
    }

    public interface IMvxTargetBinding : IDisposable
    {
        Type TargetType { get; }
        MvxBindingMode DefaultMode { get; }
        void SetValue(object value);
        void SubscribeToEvents();
        event EventHandler<MvxTargetChangedEventArgs> ValueChanged;
    }

    public abstract class MvxTargetBinding : IMvxTargetBinding
    {
        protected MvxTargetBinding(object target) { Target = target; }

        protected object Target { get; }

        public abstract Type TargetType { get; }
        public virtual MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
        public event EventHandler<MvxTargetChangedEventArgs> ValueChanged;

        public abstract void SetValue(object value);
        public virtual void SubscribeToEvents() { }

        protected virtual void FireValueChanged(object newValue) => ValueChanged?.Invoke(this, new MvxTargetChangedEventArgs(newValue));

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing) { }
    }

    // Sets the target on the main thread; changes the binding itself made are not reported back.
    public abstract class MvxConvertingTargetBinding : MvxTargetBinding
    {
        bool updatingTarget;

        protected MvxConvertingTargetBinding(object target) : base(target) { }

        public override void SetValue(object value)
        {
            var target = Target;
            if (target == null)
                return;
            updatingTarget = true;
            try
            {
                SetValueImpl(target, value);
            }
            finally
            {
                updatingTarget = false;
            }
        }

        protected abstract void SetValueImpl(object target, object value);

        protected override void FireValueChanged(object newValue)
        {
            if (!updatingTarget)
                base.FireValueChanged(newValue);
        }
    }

    public class MvxPropertyInfoTargetBinding : MvxConvertingTargetBinding
    {
        public MvxPropertyInfoTargetBinding(object target, PropertyInfo targetPropertyInfo) : base(target)
        {
            TargetPropertyInfo = targetPropertyInfo;
        }

        protected PropertyInfo TargetPropertyInfo { get; }

        public override Type TargetType => TargetPropertyInfo.PropertyType;

        protected override void SetValueImpl(object target, object value) => TargetPropertyInfo.SetValue(target, value);

        // Views are the main thread's; a change of the bound property is read there.
        protected object ReadValue() => Target == null ? null : TargetPropertyInfo.GetValue(Target);
    }

    public class MvxPropertyInfoTargetBinding<TView> : MvxPropertyInfoTargetBinding where TView : class
    {
        public MvxPropertyInfoTargetBinding(object target, PropertyInfo targetPropertyInfo) : base(target, targetPropertyInfo) { }

        protected TView View => Target as TView;
    }

    // A property with a "<Name>Changed" event, or a view property whose view event tells of changes.
    internal sealed class MvxWithEventPropertyInfoTargetBinding : MvxPropertyInfoTargetBinding
    {
        readonly EventInfo changedEvent;
        readonly MvxBindingMode defaultMode;
        Delegate handler;

        public MvxWithEventPropertyInfoTargetBinding(object target, PropertyInfo property, EventInfo changedEvent, MvxBindingMode defaultMode)
            : base(target, property)
        {
            this.changedEvent = changedEvent;
            this.defaultMode = defaultMode;
        }

        public override MvxBindingMode DefaultMode => defaultMode;

        public override void SubscribeToEvents()
        {
            if (changedEvent == null || Target == null)
                return;
            var invoke = changedEvent.EventHandlerType.GetMethod("Invoke");
            var parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            Action fire = () => FireValueChanged(ReadValue());
            var body = Expression.Invoke(Expression.Constant(fire));
            handler = Expression.Lambda(changedEvent.EventHandlerType, body, parameters).Compile();
            changedEvent.AddEventHandler(Target, handler);
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && handler != null && Target != null)
                changedEvent.RemoveEventHandler(Target, handler);
            base.Dispose(isDisposing);
        }
    }

    // An event of the target that executes the bound command.
    internal class MvxEventNameTargetBinding : MvxTargetBinding
    {
        readonly EventInfo targetEvent;
        readonly Delegate handler;
        protected ICommand Command { get; private set; }

        public MvxEventNameTargetBinding(object target, EventInfo targetEvent) : base(target)
        {
            this.targetEvent = targetEvent;
            var invoke = targetEvent.EventHandlerType.GetMethod("Invoke");
            var parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            Action raise = Execute;
            handler = Expression.Lambda(targetEvent.EventHandlerType, Expression.Invoke(Expression.Constant(raise)), parameters).Compile();
            targetEvent.AddEventHandler(target, handler);
        }

        public override Type TargetType => typeof(ICommand);

        void Execute()
        {
            var command = Command;
            if (command != null && command.CanExecute(null))
                command.Execute(null);
        }

        public override void SetValue(object value)
        {
            if (Command != null)
                Command.CanExecuteChanged -= OnCanExecuteChanged;
            Command = value as ICommand;
            if (Command != null)
                Command.CanExecuteChanged += OnCanExecuteChanged;
            OnCanExecuteChanged(this, EventArgs.Empty);
        }

        void OnCanExecuteChanged(object sender, EventArgs e) => AndroidStandIn.AndroidHost.RunOnUiThread(() => RefreshEnabled(Command == null || Command.CanExecute(null)));

        protected virtual void RefreshEnabled(bool canExecute) { }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (Target != null)
                    targetEvent.RemoveEventHandler(Target, handler);
                if (Command != null)
                    Command.CanExecuteChanged -= OnCanExecuteChanged;
            }
            base.Dispose(isDisposing);
        }
    }

    internal sealed class MvxViewClickBinding : MvxEventNameTargetBinding
    {
        public MvxViewClickBinding(Android.Views.View view, EventInfo click) : base(view, click) { }

        protected override void RefreshEnabled(bool canExecute)
        {
            if (Target is Android.Views.View view)
                view.Enabled = canExecute;
        }
    }
}

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public interface IMvxTargetBindingFactoryRegistry
    {
        void RegisterPropertyInfoBindingFactory(Type bindingType, Type targetType, string targetName);
        void RegisterCustomBindingFactory<TView>(string customName, Func<TView, IMvxTargetBinding> creator) where TView : class;
    }

    public class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        static readonly List<(Type TargetType, string Name, Func<object, IMvxTargetBinding> Create)> factories = new List<(Type, string, Func<object, IMvxTargetBinding>)>();

        internal static void Clear()
        {
            lock (factories)
                factories.Clear();
        }

        public void RegisterPropertyInfoBindingFactory(Type bindingType, Type targetType, string targetName)
        {
            var property = targetType.GetProperty(targetName, BindingFlags.Public | BindingFlags.Instance)
                ?? throw new ArgumentException($"{targetType.Name} has no property {targetName}");
            lock (factories)
                factories.Add((targetType, targetName, target => (IMvxTargetBinding)Activator.CreateInstance(bindingType, target, property)));
        }

        public void RegisterCustomBindingFactory<TView>(string customName, Func<TView, IMvxTargetBinding> creator) where TView : class
        {
            lock (factories)
                factories.Add((typeof(TView), customName, target => creator((TView)target)));
        }

        // Registered factories first, then the built-in kinds. A binding without For takes the view's default
        // property, as in MvvmCross (a compound button's Checked, a button's Click, a text view's Text, an
        // image view's ImageUrl).
        internal static IMvxTargetBinding Create(object target, string name)
        {
            if (string.IsNullOrEmpty(name))
                name = target is Android.Widget.CompoundButton ? "Checked" : target is Android.Widget.Button ? "Click"
                    : target is Android.Widget.TextView ? "Text" : target is MvvmCross.Binding.Droid.Views.MvxImageView ? "ImageUrl" : name;
            lock (factories)
            {
                var match = factories.LastOrDefault(f => f.Name == name && f.TargetType.IsInstanceOfType(target));
                if (match.Create != null)
                    return match.Create(target);
            }
            var type = target.GetType();
            var targetEvent = type.GetEvent(name, BindingFlags.Public | BindingFlags.Instance);
            if (targetEvent != null)
                return name == "Click" && target is Android.Views.View view ? new MvxViewClickBinding(view, targetEvent) : new MvxEventNameTargetBinding(target, targetEvent);
            var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (target is Android.Support.V7.Widget.SearchView && name == "Query")
                return new MvxSearchViewQueryTargetBinding(target);
            if (property == null || property.GetSetMethod() == null)
                return null;
            var known = KnownChangeEvent(target, name);
            if (known != null)
                return new MvxWithEventPropertyInfoTargetBinding(target, property, type.GetEvent(known.Value.Event), known.Value.Mode);
            var changed = type.GetEvent(name + "Changed", BindingFlags.Public | BindingFlags.Instance);
            if (changed != null)
                return new MvxWithEventPropertyInfoTargetBinding(target, property, changed, MvxBindingMode.TwoWay);
            return new MvxPropertyInfoTargetBinding(target, property);
        }

        static (string Event, MvxBindingMode Mode)? KnownChangeEvent(object target, string name)
        {
            switch (target)
            {
                case Android.Widget.TextView text when name == "Text":
                    return ("TextChanged", text is Android.Widget.EditText ? MvxBindingMode.TwoWay : MvxBindingMode.OneWay);
                case Android.Widget.CompoundButton _ when name == "Checked":
                    return ("CheckedChange", MvxBindingMode.TwoWay);
                case Android.Widget.SeekBar _ when name == "Progress":
                    return ("ProgressChanged", MvxBindingMode.TwoWay);
                case Android.Widget.RatingBar _ when name == "Rating":
                    return ("RatingBarChange", MvxBindingMode.TwoWay);
                default:
                    return null;
            }
        }
    }

    internal sealed class MvxSearchViewQueryTargetBinding : MvxConvertingTargetBinding
    {
        public MvxSearchViewQueryTargetBinding(object target) : base(target) { }

        Android.Support.V7.Widget.SearchView View => Target as Android.Support.V7.Widget.SearchView;

        public override Type TargetType => typeof(string);
        public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

        protected override void SetValueImpl(object target, object value) => ((Android.Support.V7.Widget.SearchView)target).SetQuery((string)value, false);

        public override void SubscribeToEvents()
        {
            if (View != null)
                View.QueryTextChange += OnQueryTextChange;
        }

        void OnQueryTextChange(object sender, Android.Support.V7.Widget.SearchView.QueryTextChangeEventArgs e) => FireValueChanged(e.NewText);

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && View != null)
                View.QueryTextChange -= OnQueryTextChange;
            base.Dispose(isDisposing);
        }
    }
}

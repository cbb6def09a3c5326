// Stand-in for MvvmCross 5.5 "Platform" (MvvmCross.Platform, .IoC, .Core, .Converters): the Mvx static
// IoC entry point with constructor injection, the CreatableTypes/EndingWith/AsInterfaces/RegisterAsLazySingleton
// type helpers, MvxValueEventArgs and IMvxValueConverter. Only the members the app calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using MvvmCross.Platform.IoC;

namespace MvvmCross.Platform
{
    /// <summary>
    /// Static access to the IoC container and to the trace output. The container is replaced by
    /// MvvmCross.Core.MvxSimpleSetup.Initialize.
    /// </summary>
    public static class Mvx
    {
        public static MvxSimpleIoCContainer IoCProvider { get; set; } = new MvxSimpleIoCContainer();

        public static T Resolve<T>() where T : class => (T)IoCProvider.Resolve(typeof(T));
        public static object Resolve(Type type) => IoCProvider.Resolve(type);
        public static bool CanResolve<T>() where T : class => IoCProvider.CanResolve(typeof(T));
        public static bool CanResolve(Type type) => IoCProvider.CanResolve(type);

        public static void RegisterSingleton<T>(T instance) where T : class => IoCProvider.RegisterSingleton(typeof(T), instance);
        public static void RegisterSingleton<T>(Func<T> constructor) where T : class => IoCProvider.RegisterLazySingleton(typeof(T), () => constructor());
        public static void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom => IoCProvider.RegisterType(typeof(TFrom), typeof(TTo));
        public static void RegisterType<T>(Func<T> constructor) where T : class => IoCProvider.RegisterType(typeof(T), () => constructor());

        public static T IocConstruct<T>() where T : class => (T)IoCProvider.IocConstruct(typeof(T));
        public static object IocConstruct(Type type) => IoCProvider.IocConstruct(type);

        public static void Trace(string format, params object[] args) => Write("Trace", format, args);
        public static void Warning(string format, params object[] args) => Write("Warning", format, args);
        public static void Error(string format, params object[] args) => Write("Error", format, args);

        /// <summary>
        /// Formats only when arguments are given and prints to the console with an "mvx:" and level
        /// prefix. MvvmCross instead routes trace output through the trace service that the
        /// platform setup registers.
        /// </summary>
        static void Write(string level, string format, object[] args)
        {
            var text = args == null || args.Length == 0 ? format : string.Format(format, args);
            Console.WriteLine("mvx:" + level + ": " + text);
        }
    }
}

namespace MvvmCross.Platform.IoC
{
    /// <summary>
    /// Type to factory map. Singletons are shared; lazy singletons and types are built on resolve,
    /// by the public constructor with the most parameters that can all be resolved.
    /// </summary>
    public class MvxSimpleIoCContainer
    {
        readonly object sync = new object();
        readonly Dictionary<Type, Func<object>> factories = new Dictionary<Type, Func<object>>();

        public void RegisterSingleton(Type type, object instance)
        {
            lock (sync) factories[type] = () => instance;
        }

        public void RegisterLazySingleton(Type type, Func<object> constructor)
        {
            RegisterType(type, Once(constructor));
        }

        /// <summary>Builds on the first call and then keeps the instance; a failed build is tried again next time.</summary>
        public static Func<object> Once(Func<object> constructor)
        {
            object instance = null;
            var gate = new object();
            return () =>
            {
                lock (gate)
                {
                    if (instance == null)
                        instance = constructor();
                    return instance;
                }
            };
        }

        public void RegisterType(Type type, Func<object> constructor)
        {
            lock (sync) factories[type] = constructor;
        }

        public void RegisterType(Type type, Type implementation)
        {
            RegisterType(type, () => IocConstruct(implementation));
        }

        public bool CanResolve(Type type)
        {
            lock (sync) return factories.ContainsKey(type);
        }

        public object Resolve(Type type)
        {
            Func<object> factory;
            lock (sync)
            {
                // An unregistered type throws InvalidOperationException in this stub, whereas the
                // MvvmCross container throws its own MvxIoCResolveException.
                if (!factories.TryGetValue(type, out factory))
                    throw new InvalidOperationException("No IoC registration for " + type.FullName);
            }
            return factory();
        }

        public object IocConstruct(Type type)
        {
            var constructors = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length);
            foreach (var constructor in constructors)
            {
                var parameters = constructor.GetParameters();
                if (!parameters.All(p => CanResolve(p.ParameterType) || p.HasDefaultValue))
                    continue;
                var args = parameters.Select(p => CanResolve(p.ParameterType) ? Resolve(p.ParameterType) : p.DefaultValue).ToArray();
                try
                {
                    return constructor.Invoke(args);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    throw new InvalidOperationException("Constructing " + type.FullName + " failed: " + e.InnerException.Message, e.InnerException);
                }
            }
            throw new InvalidOperationException("No constructor of " + type.FullName + " has only resolvable parameters");
        }
    }

    /// <summary>An implementation type and the service types it is registered under.</summary>
    public class ServiceTypeAndImplementationTypePair
    {
        public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
        {
            ServiceTypes = serviceTypes;
            ImplementationType = implementationType;
        }

        public List<Type> ServiceTypes { get; }
        public Type ImplementationType { get; }
    }

    public static class MvxTypeExtensions
    {
        /// <summary>Public, non-abstract, non-generic classes of the assembly that have a public constructor.</summary>
        public static IEnumerable<Type> CreatableTypes(this Assembly assembly)
        {
            return assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && (t.IsPublic || t.IsNestedPublic))
                .Where(t => t.GetConstructors().Any());
        }

        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string endingWith)
        {
            return types.Where(t => t.Name.EndsWith(endingWith, StringComparison.Ordinal));
        }

        public static IEnumerable<ServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types)
        {
            return types.Select(t => new ServiceTypeAndImplementationTypePair(t.GetInterfaces().ToList(), t));
        }

        /// <summary>
        /// One instance per implementation type, built by constructor injection on the first resolve of
        /// any of its service types.
        /// </summary>
        public static void RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            foreach (var pair in pairs)
            {
                var implementation = pair.ImplementationType;
                var instance = MvxSimpleIoCContainer.Once(() => Mvx.IocConstruct(implementation));
                foreach (var serviceType in pair.ServiceTypes)
                    Mvx.IoCProvider.RegisterType(serviceType, instance);
            }
        }
    }
}

namespace MvvmCross.Platform.Core
{
    public class MvxValueEventArgs<T> : EventArgs
    {
        public MvxValueEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}

namespace MvvmCross.Platform.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}

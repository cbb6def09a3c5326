// Stands in for Mono.Android's Android.Runtime (JNIEnv, JValue, JniHandleOwnership, Register, JavaList, ...).
// There is no Java VM here: JNIEnv keeps an in-memory Java object model. A handle names a Java-side value
// (an instance of a class from the small class registry in JavaVM.cs, a string, an array, a class, or a
// managed Java.Lang.Object that is its own Java side); method and field IDs name a member by name and
// signature, and calls run the member the registry implements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Enum, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) : this(name)
        {
            Signature = signature;
            Connector = connector;
        }
        public string Name { get; }
        public string Signature { get; set; }
        public string Connector { get; set; }
        public bool DoNotGenerateAcw { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    [StructLayout(LayoutKind.Explicit)]
    public struct JValue
    {
        [FieldOffset(0)] internal bool z;
        [FieldOffset(0)] internal int i;
        [FieldOffset(0)] internal long j;
        [FieldOffset(0)] internal IntPtr l;

        public JValue(bool value) : this() { z = value; }
        public JValue(int value) : this() { i = value; }
        public JValue(IntPtr value) : this() { l = value; }
        public JValue(IJavaObject value) : this() { l = value == null ? IntPtr.Zero : value.Handle; }
    }

    public static class JNINativeWrapper
    {
        // The callbacks are only handed to the (absent) Java side; they are kept as they are.
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Does nothing here, while Mono.Android's version rewrites the resource id constants of
        /// referenced libraries to the app's own values.
        /// </summary>
        public static void UpdateIdValues() { }
    }

    public static class Extensions
    {
        // The stand-in's Java values are the managed objects themselves, so a cast is a type check.
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            if (instance == null)
                return null;
            return instance as TResult ?? throw new InvalidCastException($"{instance.GetType().FullName} is not a {typeof(TResult).FullName}");
        }
    }

    /// <summary>
    /// Here this is a plain managed List&lt;T&gt; that is not a Java object, while Mono.Android's
    /// JavaList&lt;T&gt; is a Java.Lang.Object backed by a java.util.ArrayList.
    /// </summary>
    public class JavaList<T> : List<T>
    {
        public JavaList() { }
        public JavaList(IEnumerable<T> items) : base(items) { }

        public static IntPtr ToLocalJniHandle(IList<T> items)
            => items == null ? IntPtr.Zero : JNIEnv.NewLocal(new JavaList<T>(items));

        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            var list = JNIEnv.Resolve(handle) as IList<T>;
            JNIEnv.Release(handle, transfer);
            return list;
        }
    }

    public static unsafe class JNIEnv
    {
        static readonly object gate = new object();
        static long next = 0x10000;
        static readonly Dictionary<IntPtr, object> values = new Dictionary<IntPtr, object>();
        static readonly Dictionary<object, IntPtr> handles = new Dictionary<object, IntPtr>(ReferenceComparer.Instance);
        static readonly HashSet<IntPtr> locals = new HashSet<IntPtr>();
        static readonly Dictionary<IntPtr, Java.Lang.Object> peers = new Dictionary<IntPtr, Java.Lang.Object>();
        static readonly Dictionary<IntPtr, Dictionary<string, object>> fields = new Dictionary<IntPtr, Dictionary<string, object>>();
        static readonly Dictionary<IntPtr, JavaMember> members = new Dictionary<IntPtr, JavaMember>();

        sealed class JavaMember
        {
            public JavaClass Class;
            public string Name;
            public string Signature;
        }

        sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();
            public new bool Equals(object x, object y) => ReferenceEquals(x, y);
            public int GetHashCode(object obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
        }

        static IntPtr Allocate(object value, bool local)
        {
            lock (gate)
            {
                var handle = new IntPtr(++next);
                values[handle] = value;
                if (local)
                    locals.Add(handle);
                else
                    handles[value] = handle;
                return handle;
            }
        }

        // The lasting handle of an object (managed peer, Java-side instance or class).
        internal static IntPtr HandleOf(object value)
        {
            if (value == null)
                return IntPtr.Zero;
            lock (gate)
            {
                if (handles.TryGetValue(value, out var handle))
                    return handle;
                handle = Allocate(value, false);
                if (value is Java.Lang.Object peer)
                    peers[handle] = peer;
                return handle;
            }
        }

        // A local handle for a value returned to managed code: strings and arrays get a new one.
        internal static IntPtr NewLocal(object value)
        {
            if (value == null)
                return IntPtr.Zero;
            if (value is string || value is Array || value is IList)
                return Allocate(value, true);
            return HandleOf(value);
        }

        internal static object Resolve(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            lock (gate)
            {
                if (!values.TryGetValue(handle, out var value))
                    throw new ArgumentException($"Invalid JNI handle 0x{handle.ToInt64():x}");
                return value;
            }
        }

        internal static void Release(IntPtr handle, JniHandleOwnership transfer)
        {
            // Only a local reference is dropped here, and TransferGlobalRef releases nothing,
            // while Mono.Android also deletes the global reference in that case.
            if (transfer == JniHandleOwnership.TransferLocalRef)
                DeleteLocalRef(handle);
        }

        internal static void BindPeer(IntPtr handle, Java.Lang.Object peer)
        {
            if (handle == IntPtr.Zero)
                return;
            lock (gate)
                peers[handle] = peer;
        }

        internal static Java.Lang.Object PeerOf(IntPtr handle)
        {
            lock (gate)
                return peers.TryGetValue(handle, out var peer) ? peer : null;
        }

        // Finds the managed peer of a Java-side value, for the Java-side code of the libraries.
        internal static Java.Lang.Object PeerOf(object value)
        {
            if (value is Java.Lang.Object peer)
                return peer;
            lock (gate)
                return handles.TryGetValue(value, out var handle) ? PeerOf(handle) : null;
        }

        internal static Dictionary<string, object> FieldsOf(IntPtr handle)
        {
            lock (gate)
            {
                if (!fields.TryGetValue(handle, out var map))
                    fields[handle] = map = new Dictionary<string, object>();
                return map;
            }
        }

        internal static Dictionary<string, object> FieldsOf(object value) => FieldsOf(HandleOf(value));

        internal static void Forget(IntPtr handle)
        {
            lock (gate)
            {
                if (values.TryGetValue(handle, out var value))
                    handles.Remove(value);
                values.Remove(handle);
                peers.Remove(handle);
                fields.Remove(handle);
            }
        }

        public static void DeleteLocalRef(IntPtr handle)
        {
            lock (gate)
            {
                // Only handles made as locals (strings, arrays and lists) are removed, and a
                // handle of any other object is left as it is, while JNI frees any local reference
                // passed to it.
                if (locals.Remove(handle))
                    values.Remove(handle);
            }
        }

        public static IntPtr FindClass(string classname, ref IntPtr cachedJniClassHandle)
        {
            if (cachedJniClassHandle == IntPtr.Zero)
                cachedJniClassHandle = HandleOf(JavaClass.ForName(classname));
            return cachedJniClassHandle;
        }

        static JavaClass ClassOf(IntPtr jclass) => Resolve(jclass) as JavaClass ?? throw new ArgumentException("Not a class handle");

        static IntPtr MemberId(IntPtr jclass, string name, string signature)
        {
            var member = new JavaMember { Class = ClassOf(jclass), Name = name, Signature = signature };
            lock (gate)
            {
                var id = new IntPtr(++next);
                members[id] = member;
                return id;
            }
        }

        static JavaMember Member(IntPtr id)
        {
            lock (gate)
                return members.TryGetValue(id, out var member) ? member : throw new ArgumentException("Invalid member ID");
        }

        public static IntPtr GetMethodID(IntPtr kls, string name, string signature)
        {
            var cls = ClassOf(kls);
            // Constructors are not looked up here, so any "<init>" signature gets an ID, while JNI
            // throws NoSuchMethodError for a constructor the class lacks.
            if (name != "<init>" && cls.FindMethod(name, signature) == null)
                throw new MissingMethodException($"{cls.Name}.{name}{signature}");
            return MemberId(kls, name, signature);
        }

        /// <summary>
        /// Field IDs are made without checking that the class has the field, so any name gets an
        /// ID; on a device an unknown field throws NoSuchFieldError. Reading a field that was never
        /// set gives null or false.
        /// </summary>
        public static IntPtr GetFieldID(IntPtr jclass, string name, string sig) => MemberId(jclass, name, sig);

        public static IntPtr GetStaticFieldID(IntPtr jclass, string name, string sig) => MemberId(jclass, name, sig);

        // Creates the Java-side instance of the class a managed subclass is registered under.
        public static IntPtr StartCreateInstance(Type type, string jniCtorSignature, params JValue[] constructorParameters)
        {
            var register = type.GetCustomAttributes(typeof(RegisterAttribute), true).OfType<RegisterAttribute>().FirstOrDefault();
            for (var t = type; register == null && t != null; t = t.BaseType)
                register = t.GetCustomAttributes(typeof(RegisterAttribute), false).OfType<RegisterAttribute>().FirstOrDefault();
            var cls = JavaClass.ForName(register?.Name ?? "java/lang/Object");
            return HandleOf(new JavaInstance(cls));
        }

        public static IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters)
            => HandleOf(new JavaInstance(ClassOf(jclass)));

        public static void FinishCreateInstance(IntPtr instance, string jniCtorSignature, params JValue[] constructorParameters)
        {
            if (Resolve(instance) is JavaInstance obj)
                RunConstructor(obj, obj.Class, jniCtorSignature, constructorParameters);
        }

        public static void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters)
        {
            var ctor = Member(constructorId);
            RunConstructor(Resolve(instance), ClassOf(jclass), ctor.Signature, constructorParameters);
        }

        static void RunConstructor(object self, JavaClass cls, string signature, JValue[] args)
        {
            var method = cls.FindMethod("<init>", signature);
            // A constructor missing from the class is skipped silently here and the instance stays
            // as allocated, while JNI fails when a constructor is not found.
            if (method == null)
                return;
            fixed (JValue* p = args)
                method(self, Arguments(signature, p));
        }

        static object[] Arguments(string signature, JValue* args)
        {
            var kinds = ParameterKinds(signature);
            var result = new object[kinds.Count];
            for (int n = 0; n < kinds.Count; n++)
            {
                switch (kinds[n])
                {
                    case 'Z': result[n] = args[n].z; break;
                    case 'J': result[n] = args[n].j; break;
                    case 'L':
                    case '[': result[n] = Resolve(args[n].l); break;
                    default: result[n] = args[n].i; break;
                }
            }
            return result;
        }

        static List<char> ParameterKinds(string signature)
        {
            var kinds = new List<char>();
            for (int n = 1; n < signature.Length && signature[n] != ')'; n++)
            {
                char c = signature[n];
                if (c == '[')
                {
                    while (signature[n] == '[') n++;
                    if (signature[n] == 'L') n = signature.IndexOf(';', n);
                    kinds.Add('[');
                }
                else if (c == 'L')
                {
                    n = signature.IndexOf(';', n);
                    kinds.Add('L');
                }
                else
                    kinds.Add(c);
            }
            return kinds;
        }

        static object Invoke(IntPtr jobject, IntPtr jmethod, JValue* parms, JavaClass nonvirtualClass)
        {
            var member = Member(jmethod);
            var self = Resolve(jobject) ?? throw new NullReferenceException("Java method called on null");
            var cls = nonvirtualClass ?? (self as JavaInstance)?.Class ?? member.Class;
            var method = cls.FindMethod(member.Name, member.Signature) ?? throw new MissingMethodException($"{cls.Name}.{member.Name}{member.Signature}");
            return method(self, Arguments(member.Signature, parms));
        }

        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => NewLocal(Invoke(jobject, jmethod, null, null));
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => NewLocal(Invoke(jobject, jmethod, parms, null));
        public static IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => NewLocal(Invoke(jobject, jmethod, null, ClassOf(jclass)));
        public static IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => NewLocal(Invoke(jobject, jmethod, parms, ClassOf(jclass)));

        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod) => (bool)Invoke(jobject, jmethod, null, null);
        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => (bool)Invoke(jobject, jmethod, parms, null);
        public static bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => (bool)Invoke(jobject, jmethod, null, ClassOf(jclass));
        public static bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => (bool)Invoke(jobject, jmethod, parms, ClassOf(jclass));

        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod) => (int)Invoke(jobject, jmethod, null, null);
        public static int CallNonvirtualIntMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => (int)Invoke(jobject, jmethod, null, ClassOf(jclass));

        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => Invoke(jobject, jmethod, parms, null);
        public static void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => Invoke(jobject, jmethod, parms, ClassOf(jclass));

        static object FieldValue(IntPtr jobject, IntPtr jfieldID)
        {
            var name = Member(jfieldID).Name;
            return FieldsOf(jobject).TryGetValue(name, out var value) ? value : null;
        }

        public static IntPtr GetObjectField(IntPtr jobject, IntPtr jfieldID) => NewLocal(FieldValue(jobject, jfieldID));
        public static bool GetBooleanField(IntPtr jobject, IntPtr jfieldID) => FieldValue(jobject, jfieldID) is bool b && b;
        public static void SetField(IntPtr jobject, IntPtr jfieldID, IntPtr val) => FieldsOf(jobject)[Member(jfieldID).Name] = Resolve(val);
        public static void SetField(IntPtr jobject, IntPtr jfieldID, bool val) => FieldsOf(jobject)[Member(jfieldID).Name] = val;

        public static IntPtr GetStaticObjectField(IntPtr jclass, IntPtr jfieldID)
        {
            var member = Member(jfieldID);
            return NewLocal(ClassOf(jclass).StaticField(member.Name));
        }

        public static IntPtr NewString(string text) => text == null ? IntPtr.Zero : Allocate(text, true);

        public static string GetString(IntPtr value, JniHandleOwnership transfer)
        {
            var text = (string)Resolve(value);
            Release(value, transfer);
            return text;
        }

        public static IntPtr NewArray(string[] array) => array == null ? IntPtr.Zero : Allocate(array.ToArray(), true);

        public static void CopyArray(IntPtr src, string[] dest)
        {
            if (dest != null && Resolve(src) is string[] source)
                Array.Copy(source, dest, Math.Min(source.Length, dest.Length));
        }

        public static void CopyArray(string[] src, IntPtr dest)
        {
            if (src != null && Resolve(dest) is string[] target)
                Array.Copy(src, target, Math.Min(src.Length, target.Length));
        }

        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
        {
            var source = Resolve(array_ptr) as Array;
            Release(array_ptr, transfer);
            if (source == null)
                return null;
            var copy = Array.CreateInstance(element_type, source.Length);
            Array.Copy(source, copy, source.Length);
            return copy;
        }

        /// <summary>
        /// The object's own handle is returned here, while Mono.Android makes a new local reference
        /// that the caller must delete. DeleteLocalRef on this handle does nothing, because it was
        /// not made as a local.
        /// </summary>
        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;
    }
}

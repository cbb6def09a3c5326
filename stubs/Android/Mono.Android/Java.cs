// Stands in for Mono.Android's Java.Lang, Java.Lang.Reflect, Java.IO and Java.Interop types the code uses.
// A Java.Lang.Object made in managed code is its own Java side; one made by a binding (handle constructor)
// wraps the Java-side instance its handle names (see Android.Runtime.cs).
using System;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Object", DoNotGenerateAcw = true)]
    public class Object : IJavaObject
    {
        IntPtr handle;
        readonly bool ownJavaSide;

        public Object() { ownJavaSide = true; }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle != IntPtr.Zero)
                SetHandle(handle, transfer);
        }

        public IntPtr Handle
        {
            get
            {
                if (handle == IntPtr.Zero && ownJavaSide)
                    handle = JNIEnv.HandleOf(this);
                return handle;
            }
        }

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        protected virtual System.Type ThresholdType => typeof(Object);

        public Class Class => Class.FromType(GetType());

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            handle = value;
            JNIEnv.BindPeer(value, this);
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
            => GetObject<T>(handle, transfer);

        // The managed peer of a handle: the object itself, its bound wrapper, or a new wrapper made with the
        // type's (IntPtr, JniHandleOwnership) constructor.
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            if (handle == IntPtr.Zero)
                return null;
            var value = JNIEnv.Resolve(handle);
            var peer = value as T ?? JNIEnv.PeerOf(handle) as T;
            if (peer == null)
            {
                if (typeof(T).IsInterface || typeof(T).IsAbstract)
                    throw new InvalidCastException($"No {typeof(T).FullName} peer for this handle");
                peer = (T)Activator.CreateInstance(typeof(T), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
                    null, new object[] { handle, JniHandleOwnership.DoNotTransfer }, null);
            }
            return peer;
        }

        /// <summary>
        /// Dispose does nothing in this stub, whereas Mono.Android's Java.Lang.Object.Dispose
        /// releases the object's JNI reference and drops its peer.
        /// </summary>
        public virtual void Dispose() { }

        // Boxing as Java does for numbers handed to Java-side APIs (java.lang.Integer, java.lang.Float).
        public static implicit operator Object(int value) => new Integer(value);
        public static implicit operator Object(float value) => new Float(value);
        public static explicit operator int(Object value) => ((Number)value).IntValue();
        public static explicit operator float(Object value) => ((Number)value).FloatValue();
    }

    public interface ICharSequence : IJavaObject { }

    public abstract class Number : Object
    {
        public abstract int IntValue();
        public abstract float FloatValue();
    }

    public class Throwable : System.Exception, IJavaObject, Java.IO.ISerializable
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public IntPtr Handle => JNIEnv.HandleOf(this);
        public void Dispose() { }
    }

    [Register("java/lang/Exception", DoNotGenerateAcw = true)]
    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public sealed class Class : Object
    {
        Class(System.Type type) { Type = type; }

        internal System.Type Type { get; }

        public static Class FromType(System.Type type) => new Class(type);

        // The stand-in's Java classes declare no fields that reflection can reach.
        public Reflect.Field GetDeclaredField(string name)
            => throw new Exception($"java.lang.NoSuchFieldException: {name}");
    }

    public sealed class Integer : Number
    {
        readonly int value;
        public Integer(int value) { this.value = value; }
        public override int IntValue() => value;
        public override float FloatValue() => value;
        public override string ToString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public static string ToHexString(int i) => ((uint)i).ToString("x");
    }

    public sealed class Boolean : Object
    {
        readonly bool value;
        public Boolean(bool value) { this.value = value; }
        public bool BooleanValue() => value;
        public override string ToString() => value ? "true" : "false";
    }

    public sealed class Float : Number
    {
        readonly float value;
        public Float(float value) { this.value = value; }
        public override int IntValue() => (int)value;
        public override float FloatValue() => value;
        /// <summary>
        /// Whole numbers print without a fraction here (1f gives "1"), whereas Java's
        /// Float.toString gives "1.0".
        /// </summary>
        public override string ToString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}

namespace Java.Lang.Reflect
{
    public sealed class Field : Java.Lang.Object
    {
        internal Field(string name) { Name = name; }
        internal string Name { get; }
        public bool Accessible { get; set; }
        /// <summary>
        /// Accessible is never checked in this stub, whereas Java's Field.get throws
        /// IllegalAccessException for an inaccessible field that was not made accessible.
        /// </summary>
        public Java.Lang.Object Get(Java.Lang.Object obj) => JNIEnv.FieldsOf(obj).TryGetValue(Name, out var v) ? v as Java.Lang.Object : null;
        /// <summary>
        /// A field that does not hold an int gives 0 in this stub, whereas Java's Field.getInt
        /// throws IllegalArgumentException when the field's value is not an int.
        /// </summary>
        public int GetInt(Java.Lang.Object obj) => JNIEnv.FieldsOf(obj).TryGetValue(Name, out var v) && v is int i ? i : 0;
        public void Set(Java.Lang.Object obj, object value) => JNIEnv.FieldsOf(obj)[Name] = value;
    }
}

namespace Java.IO
{
    public interface ISerializable : IJavaObject { }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute() { }
        public ExportAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}

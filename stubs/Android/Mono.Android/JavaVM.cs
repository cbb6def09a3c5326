// Stands in for the Java VM behind Mono.Android: the classes the Java-side libraries bring (only those the
// code reaches through JNIEnv), their instances and their members, kept in memory. A library stand-in
// declares its Java class here (see Braintree/DropInRequestJava.cs); any other class name is an empty class
// whose default constructor does nothing.
using System.Collections.Generic;

namespace Android.Runtime
{
    // A Java method body: self is the Java-side value, args the arguments already taken from their handles.
    internal delegate object JavaMethod(object self, object[] args);

    internal sealed class JavaInstance
    {
        public JavaInstance(JavaClass cls) { Class = cls; }
        public JavaClass Class { get; }
        public Dictionary<string, object> Fields => JNIEnv.FieldsOf(this);
    }

    internal sealed class JavaClass
    {
        static readonly object gate = new object();
        static readonly Dictionary<string, JavaClass> classes = new Dictionary<string, JavaClass>();
        static bool librariesLoaded;

        readonly Dictionary<string, JavaMethod> methods = new Dictionary<string, JavaMethod>();
        readonly Dictionary<string, object> statics = new Dictionary<string, object>();

        JavaClass(string name, JavaClass super) { Name = name; Super = super; }

        public string Name { get; }
        public JavaClass Super { get; }

        public static JavaClass ForName(string name)
        {
            lock (gate)
            {
                if (!librariesLoaded)
                {
                    librariesLoaded = true;
                    Com.Braintreepayments.Api.Dropin.DropInRequestJava.Define();
                }
                if (!classes.TryGetValue(name, out var cls))
                {
                    var super = name == "java/lang/Object" ? null : ForName("java/lang/Object");
                    classes[name] = cls = new JavaClass(name, super);
                }
                return cls;
            }
        }

        public JavaClass Method(string name, string signature, JavaMethod body)
        {
            methods[name + signature] = body;
            return this;
        }

        public JavaClass Static(string name, object value)
        {
            statics[name] = value;
            return this;
        }

        public JavaMethod FindMethod(string name, string signature)
        {
            for (var cls = this; cls != null; cls = cls.Super)
                if (cls.methods.TryGetValue(name + signature, out var method))
                    return method;
            return null;
        }

        public object StaticField(string name) => statics.TryGetValue(name, out var value) ? value : null;
    }
}

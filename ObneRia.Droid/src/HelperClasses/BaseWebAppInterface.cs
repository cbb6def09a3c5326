/*
 * Bridges JavaScript in a WebView to C#. Calls to postMessage from the page arrive as a JSON
 * string, are parsed into a JObject and handed to the subclass's MethodCaller. ValueCallBack
 * adapts a two-argument delegate to Android's IValueCallback.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Java.Interop;
using Android.Webkit;
using JavaObject = Java.Lang.Object;

namespace ObneRia.Droid.HelperClasses
{
    public abstract class BaseWebAppInterface : JavaObject
    {

        public abstract void MethodCaller(JObject data);

        [Export("postMessage")]
        [JavascriptInterface]
        public void DidReceiveScriptMessage(String jsonData)
        {
            var json = JsonConvert.DeserializeObject<JObject>(jsonData);
            MethodCaller(json);
        }
    }

    class ValueCallBack : JavaObject, IValueCallback
    {
        public ValueCallBack(Action<JavaObject, JavaObject> onReceiveValueEvent) => OnReceiveValueEvent = onReceiveValueEvent;
        private System.Action<global::Java.Lang.Object, global::Java.Lang.Object> OnReceiveValueEvent { get; set; }

        /// <summary>
        /// The received value is passed as both delegate arguments.
        /// </summary>
        public void OnReceiveValue(JavaObject value) => OnReceiveValueEvent?.Invoke(value, value);
    }
}

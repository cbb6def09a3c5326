// Stands in for the Java side of the Braintree Drop-in's DropInRequest (com.braintreepayments.api.dropin),
// which the ComBraintreepaymentsApiDropin binding calls through JNIEnv: the request keeps its settings in its fields and getIntent
// gives the Intent that starts the Drop-in activity with the request under EXTRA_CHECKOUT_REQUEST.
// Only the methods the app calls are here.
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Com.Braintreepayments.Api.Dropin
{
    internal static class DropInRequestJava
    {
        internal const string ExtraCheckoutRequest = "com.braintreepayments.api.EXTRA_CHECKOUT_REQUEST";
        const string Self = "Lcom/braintreepayments/api/dropin/DropInRequest;";

        internal static void Define()
        {
            JavaClass.ForName("com/braintreepayments/api/dropin/DropInRequest")
                .Method("<init>", "()V", (self, args) =>
                {
                    var fields = ((JavaInstance)self).Fields;
                    fields["mPayPalEnabled"] = true;
                    fields["mVenmoEnabled"] = true;
                    return null;
                })
                .Method("clientToken", "(Ljava/lang/String;)" + Self, (self, args) => Set(self, "mAuthorization", args[0]))
                .Method("disablePayPal", "()" + Self, (self, args) => Set(self, "mPayPalEnabled", false))
                .Method("disableVenmo", "()" + Self, (self, args) => Set(self, "mVenmoEnabled", false))
                .Method("googlePaymentRequest", "(Lcom/braintreepayments/api/models/GooglePaymentRequest;)" + Self, (self, args) => Set(self, "mGooglePaymentRequest", args[0]))
                .Method("getIntent", "(Landroid/content/Context;)Landroid/content/Intent;", (self, args) =>
                    new Intent((Context)args[0], typeof(DropInActivity)).PutExtra(ExtraCheckoutRequest, (IParcelable)JNIEnv.PeerOf(self)));
        }

        static object Set(object self, string field, object value)
        {
            ((JavaInstance)self).Fields[field] = value;
            return self;
        }

        // The client token the request carries (read by the Drop-in activity).
        internal static string ClientTokenOf(Java.Lang.Object request)
        {
            if (request == null || !(JNIEnv.Resolve(request.Handle) is JavaInstance instance))
                return null;
            return instance.Fields.TryGetValue("mAuthorization", out var token) ? token as string : null;
        }
    }
}

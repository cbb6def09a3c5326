/*
 * Exposes two Java classes of the Drop-in package to managed code through JNI: an activity base
 * class whose protected fields and methods can be read, written, called and overridden from C#,
 * and a sealed class of build constants. Each member looks up its Java class, field ID or method
 * ID once, keeps it in a static IntPtr, and reuses it on later calls. Calls from C# into Java go
 * through these cached IDs. Java calls to overridable methods arrive at static n_ callbacks, which
 * find the managed wrapper for the Java object and forward to the virtual C# member. Local JNI
 * references created for arguments are released in finally blocks, and returned references are
 * handed to the wrapper that takes them over.
 */
using System;
using Android.Runtime;

namespace Com.Braintreepayments.Api.Dropin {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='BaseActivity']"
	[global::Android.Runtime.Register ("com/braintreepayments/api/dropin/BaseActivity", DoNotGenerateAcw=true)]
	public class BaseActivity : global::Android.Support.V7.App.AppCompatActivity {
		/// <summary>
		/// Holds the Java class reference used by class_ref; it starts as zero and FindClass
		/// receives it by ref, so the first lookup's result is kept for later ones.
		/// </summary>
		internal static new IntPtr java_class_handle;
		/// <summary>
		/// Every field ID, method ID and the constructor resolve against this class, so it must
		/// stay the Java BaseActivity class and not that of a subclass.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/braintreepayments/api/dropin/BaseActivity", ref java_class_handle);
			}
		}

		/// <summary>
		/// Names the Java class whose implementation runs when a managed subclass calls a base
		/// method; the methods below compare GetType() with ThresholdType to choose between a
		/// virtual and a nonvirtual JNI call.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Only an instance whose runtime type is exactly BaseActivity passes the equality test in
		/// the methods below; any subclass fails it.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (BaseActivity); }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer tells the base class whether it takes over the
		/// given reference or leaves it to the caller.
		/// </summary>
		protected BaseActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Field ID for mBraintreeFragment, zero until the first access resolves it; the getter and
		/// setter share it.
		/// </summary>
		static IntPtr mBraintreeFragment_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='BaseActivity']/field[@name='mBraintreeFragment']"
		[global::Android.Runtime.Register ("mBraintreeFragment")]
		protected global::Com.Braintreepayments.Api.BraintreeFragment MBraintreeFragment {
			get {
				// Lazy lookup; the descriptor must match the Java field type exactly, or
				// GetFieldID fails.
				if (mBraintreeFragment_jfieldId == IntPtr.Zero)
					mBraintreeFragment_jfieldId = JNIEnv.GetFieldID (class_ref, "mBraintreeFragment", "Lcom/braintreepayments/api/BraintreeFragment;");
				// GetObjectField returns a new local reference, and TransferLocalRef gives it to
				// the returned wrapper, so nothing else has to release it.
				return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.BraintreeFragment> (JNIEnv.GetObjectField (Handle, mBraintreeFragment_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mBraintreeFragment_jfieldId == IntPtr.Zero)
					mBraintreeFragment_jfieldId = JNIEnv.GetFieldID (class_ref, "mBraintreeFragment", "Lcom/braintreepayments/api/BraintreeFragment;");

				// The value becomes a local reference only for the SetField call; once set, the
				// Java field refers to the object itself.
				IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mBraintreeFragment_jfieldId, local_value);
				} finally {
					// Deleting in finally releases the local reference even when SetField throws,
					// so repeated sets do not pile up local references.
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		/// <summary>
		/// Cached field ID for the Java boolean mClientTokenPresent; "Z" is the JNI descriptor for
		/// boolean.
		/// </summary>
		static IntPtr mClientTokenPresent_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='BaseActivity']/field[@name='mClientTokenPresent']"
		[global::Android.Runtime.Register ("mClientTokenPresent")]
		protected bool MClientTokenPresent {
			get {
				if (mClientTokenPresent_jfieldId == IntPtr.Zero)
					mClientTokenPresent_jfieldId = JNIEnv.GetFieldID (class_ref, "mClientTokenPresent", "Z");
				// Primitive fields need no reference handling: the boolean comes back by value,
				// and the setter writes it directly.
				return JNIEnv.GetBooleanField (Handle, mClientTokenPresent_jfieldId);
			}
			set {
				if (mClientTokenPresent_jfieldId == IntPtr.Zero)
					mClientTokenPresent_jfieldId = JNIEnv.GetFieldID (class_ref, "mClientTokenPresent", "Z");
				JNIEnv.SetField (Handle, mClientTokenPresent_jfieldId, value);
			}
		}

		/// <summary>
		/// Cached field ID for mConfiguration, resolved on first use by either accessor.
		/// </summary>
		static IntPtr mConfiguration_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='BaseActivity']/field[@name='mConfiguration']"
		[global::Android.Runtime.Register ("mConfiguration")]
		protected global::Com.Braintreepayments.Api.Models.Configuration MConfiguration {
			get {
				if (mConfiguration_jfieldId == IntPtr.Zero)
					mConfiguration_jfieldId = JNIEnv.GetFieldID (class_ref, "mConfiguration", "Lcom/braintreepayments/api/models/Configuration;");
				// Same ownership rule as MBraintreeFragment: the wrapper takes over the local
				// reference returned for the Configuration object.
				return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Models.Configuration> (JNIEnv.GetObjectField (Handle, mConfiguration_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mConfiguration_jfieldId == IntPtr.Zero)
					mConfiguration_jfieldId = JNIEnv.GetFieldID (class_ref, "mConfiguration", "Lcom/braintreepayments/api/models/Configuration;");

				// The temporary reference exists only to pass the Configuration to SetField and is
				// dropped in finally.
				IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mConfiguration_jfieldId, local_value);
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		/// <summary>
		/// Cached field ID for mDropInRequest; its descriptor names DropInRequest from this same
		/// package.
		/// </summary>
		static IntPtr mDropInRequest_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='BaseActivity']/field[@name='mDropInRequest']"
		[global::Android.Runtime.Register ("mDropInRequest")]
		protected global::Com.Braintreepayments.Api.Dropin.DropInRequest MDropInRequest {
			get {
				if (mDropInRequest_jfieldId == IntPtr.Zero)
					mDropInRequest_jfieldId = JNIEnv.GetFieldID (class_ref, "mDropInRequest", "Lcom/braintreepayments/api/dropin/DropInRequest;");
				return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.GetObjectField (Handle, mDropInRequest_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mDropInRequest_jfieldId == IntPtr.Zero)
					mDropInRequest_jfieldId = JNIEnv.GetFieldID (class_ref, "mDropInRequest", "Lcom/braintreepayments/api/dropin/DropInRequest;");

				// Same pattern as the other object setters: create a local reference, store it,
				// and release it whether or not SetField succeeds.
				IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mDropInRequest_jfieldId, local_value);
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		/// <summary>
		/// Method ID of the Java no-argument constructor, used only when the object being built is
		/// exactly BaseActivity.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='BaseActivity']/constructor[@name='BaseActivity' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe BaseActivity () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java object already exists for this wrapper, so no second
			// Java instance is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// For a managed subclass, the Java object must be an instance of that subclass's
				// own Java type, so creation uses GetType() and the "()V" signature instead of the
				// cached BaseActivity constructor.
				if (GetType () != typeof (BaseActivity)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// For example, the first new BaseActivity() resolves id_ctor, and both
				// StartCreateInstance and FinishCreateInstance use it; later constructions skip
				// GetMethodID.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				// StartCreateInstance returns a local reference that SetHandle takes over before
				// FinishCreateInstance runs the Java constructor on it.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cached by GetGetBraintreeFragmentHandler, so every request for the handler
		/// returns the same callback object.
		/// </summary>
		static Delegate cb_getBraintreeFragment;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on the BraintreeFragment getter; it supplies the native
		/// callback that lets Java calls to getBraintreeFragment reach a managed override.
		/// </summary>
		static Delegate GetGetBraintreeFragmentHandler ()
		{
			if (cb_getBraintreeFragment == null)
				cb_getBraintreeFragment = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBraintreeFragment);
			return cb_getBraintreeFragment;
		}

		/// <summary>
		/// Entry point when Java calls getBraintreeFragment. It finds the managed wrapper for
		/// native__this without taking that reference, reads the virtual property, and returns a
		/// new local reference to the Java caller.
		/// </summary>
		static IntPtr n_GetBraintreeFragment (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Braintreepayments.Api.Dropin.BaseActivity __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.BaseActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.BraintreeFragment);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID of getBraintreeFragment, cached on the first read of the property.
		/// </summary>
		static IntPtr id_getBraintreeFragment;
		protected virtual global::Com.Braintreepayments.Api.BraintreeFragment BraintreeFragment {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='BaseActivity']/method[@name='getBraintreeFragment' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getBraintreeFragment", "()Lcom/braintreepayments/api/BraintreeFragment;", "GetGetBraintreeFragmentHandler")]
			get {
				if (id_getBraintreeFragment == IntPtr.Zero)
					id_getBraintreeFragment = JNIEnv.GetMethodID (class_ref, "getBraintreeFragment", "()Lcom/braintreepayments/api/BraintreeFragment;");
				try {

					// When the wrapper is exactly BaseActivity, a virtual call is enough. For a
					// subclass, a virtual call could dispatch back into the managed override and
					// recurse, so the Java base implementation is called nonvirtually on
					// ThresholdClass.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.BraintreeFragment> (JNIEnv.CallObjectMethod (Handle, id_getBraintreeFragment), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.BraintreeFragment> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBraintreeFragment", "()Lcom/braintreepayments/api/BraintreeFragment;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached callback delegate for the two-argument finish overload.
		/// </summary>
		static Delegate cb_finish_Lcom_braintreepayments_api_models_PaymentMethodNonce_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Handler named in the Register attribute of Finish(PaymentMethodNonce, string).
		/// </summary>
		static Delegate GetFinish_Lcom_braintreepayments_api_models_PaymentMethodNonce_Ljava_lang_String_Handler ()
		{
			if (cb_finish_Lcom_braintreepayments_api_models_PaymentMethodNonce_Ljava_lang_String_ == null)
				cb_finish_Lcom_braintreepayments_api_models_PaymentMethodNonce_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Finish_Lcom_braintreepayments_api_models_PaymentMethodNonce_Ljava_lang_String_);
			return cb_finish_Lcom_braintreepayments_api_models_PaymentMethodNonce_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed path of finish(nonce, message): both arguments are wrapped with
		/// DoNotTransfer because the Java caller keeps ownership, then the virtual Finish runs so a
		/// C# override is honoured.
		/// </summary>
		static void n_Finish_Lcom_braintreepayments_api_models_PaymentMethodNonce_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Braintreepayments.Api.Dropin.BaseActivity __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.BaseActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Braintreepayments.Api.Models.PaymentMethodNonce p0 = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Models.PaymentMethodNonce> (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Finish (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for finish(PaymentMethodNonce, String), cached on the first call.
		/// </summary>
		static IntPtr id_finish_Lcom_braintreepayments_api_models_PaymentMethodNonce_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='BaseActivity']/method[@name='finish' and count(parameter)=2 and parameter[1][@type='com.braintreepayments.api.models.PaymentMethodNonce'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("finish", "(Lcom/braintreepayments/api/models/PaymentMethodNonce;Ljava/lang/String;)V", "GetFinish_Lcom_braintreepayments_api_models_PaymentMethodNonce_Ljava_lang_String_Handler")]
		protected virtual unsafe void Finish (global::Com.Braintreepayments.Api.Models.PaymentMethodNonce p0, string p1)
		{
			if (id_finish_Lcom_braintreepayments_api_models_PaymentMethodNonce_Ljava_lang_String_ == IntPtr.Zero)
				id_finish_Lcom_braintreepayments_api_models_PaymentMethodNonce_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "finish", "(Lcom/braintreepayments/api/models/PaymentMethodNonce;Ljava/lang/String;)V");
			// A Java string is created from p1 as a local reference; it must stay alive until the
			// call returns and is released in the finally block.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				// Two JValue slots on the stack hold the arguments in the order of the Java
				// signature: the nonce first, then the string.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);

				// Same threshold check as the BraintreeFragment getter; the nonvirtual branch
				// looks up the method ID on ThresholdClass on each call.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_finish_Lcom_braintreepayments_api_models_PaymentMethodNonce_Ljava_lang_String_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "finish", "(Lcom/braintreepayments/api/models/PaymentMethodNonce;Ljava/lang/String;)V"), __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Cached delegate for the exception overload of finish.
		/// </summary>
		static Delegate cb_finish_Ljava_lang_Exception_;
#pragma warning disable 0169
		static Delegate GetFinish_Ljava_lang_Exception_Handler ()
		{
			if (cb_finish_Ljava_lang_Exception_ == null)
				cb_finish_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Finish_Ljava_lang_Exception_);
			return cb_finish_Ljava_lang_Exception_;
		}

		/// <summary>
		/// Forwards a Java call of finish(Exception) to the virtual managed Finish, wrapping the
		/// exception without taking its reference.
		/// </summary>
		static void n_Finish_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Braintreepayments.Api.Dropin.BaseActivity __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.BaseActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Exception p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Exception> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Finish (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for finish(Exception), filled on first use.
		/// </summary>
		static IntPtr id_finish_Ljava_lang_Exception_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='BaseActivity']/method[@name='finish' and count(parameter)=1 and parameter[1][@type='java.lang.Exception']]"
		[global::Android.Runtime.Register ("finish", "(Ljava/lang/Exception;)V", "GetFinish_Ljava_lang_Exception_Handler")]
		protected virtual unsafe void Finish (global::Java.Lang.Exception p0)
		{
			if (id_finish_Ljava_lang_Exception_ == IntPtr.Zero)
				id_finish_Ljava_lang_Exception_ = JNIEnv.GetMethodID (class_ref, "finish", "(Ljava/lang/Exception;)V");
			// Only p0 is passed, and it is already a Java object, so unlike the two-argument
			// overload no local reference is created here and nothing needs releasing.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_finish_Ljava_lang_Exception_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "finish", "(Ljava/lang/Exception;)V"), __args);
		}

		/// <summary>
		/// Cached delegate for the shouldRequestThreeDSecureVerification callback.
		/// </summary>
		static Delegate cb_shouldRequestThreeDSecureVerification;
#pragma warning disable 0169
		static Delegate GetShouldRequestThreeDSecureVerificationHandler ()
		{
			if (cb_shouldRequestThreeDSecureVerification == null)
				cb_shouldRequestThreeDSecureVerification = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_ShouldRequestThreeDSecureVerification);
			return cb_shouldRequestThreeDSecureVerification;
		}

		/// <summary>
		/// Called from Java; it returns the managed override's boolean straight back, since a bool
		/// needs no reference conversion.
		/// </summary>
		static bool n_ShouldRequestThreeDSecureVerification (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Braintreepayments.Api.Dropin.BaseActivity __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.BaseActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ShouldRequestThreeDSecureVerification ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the no-argument boolean method; "()Z" means no parameters and a boolean
		/// result.
		/// </summary>
		static IntPtr id_shouldRequestThreeDSecureVerification;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='BaseActivity']/method[@name='shouldRequestThreeDSecureVerification' and count(parameter)=0]"
		[global::Android.Runtime.Register ("shouldRequestThreeDSecureVerification", "()Z", "GetShouldRequestThreeDSecureVerificationHandler")]
		protected virtual unsafe bool ShouldRequestThreeDSecureVerification ()
		{
			if (id_shouldRequestThreeDSecureVerification == IntPtr.Zero)
				id_shouldRequestThreeDSecureVerification = JNIEnv.GetMethodID (class_ref, "shouldRequestThreeDSecureVerification", "()Z");
			try {

				// Exact BaseActivity instances call virtually; subclasses call the Java base
				// implementation nonvirtually so they do not re-enter their own override.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_shouldRequestThreeDSecureVerification);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "shouldRequestThreeDSecureVerification", "()Z"));
			} finally {
			}
		}

	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='BuildConfig']"
	[global::Android.Runtime.Register ("com/braintreepayments/api/dropin/BuildConfig", DoNotGenerateAcw=true)]
	public sealed class BuildConfig : global::Java.Lang.Object {
		/// <summary>
		/// Class reference for BuildConfig, filled by the first read of class_ref.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/braintreepayments/api/dropin/BuildConfig", ref java_class_handle);
			}
		}

		/// <summary>
		/// Because BuildConfig is sealed, any instance's runtime type always equals ThresholdType.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (BuildConfig); }
		}

		/// <summary>
		/// Internal, so code outside this assembly cannot wrap an existing Java reference with this
		/// constructor.
		/// </summary>
		internal BuildConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='BuildConfig']/field[@name='APPLICATION_ID']"
		[global::Android.Runtime.Register ("APPLICATION_ID")]
		public const string ApplicationId = "com.braintreepayments.api.dropin";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='BuildConfig']/field[@name='BUILD_TYPE']"
		[global::Android.Runtime.Register ("BUILD_TYPE")]
		public const string BuildType = "release";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='BuildConfig']/field[@name='DEBUG']"
		[global::Android.Runtime.Register ("DEBUG")]
		public const bool Debug = (bool) false;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='BuildConfig']/field[@name='FLAVOR']"
		[global::Android.Runtime.Register ("FLAVOR")]
		public const string Flavor = "";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='BuildConfig']/field[@name='VERSION_CODE']"
		[global::Android.Runtime.Register ("VERSION_CODE")]
		public const int VersionCode = (int) 65;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='BuildConfig']/field[@name='VERSION_NAME']"
		[global::Android.Runtime.Register ("VERSION_NAME")]
		public const string VersionName = "3.2.1";

		/// <summary>
		/// Cached method ID of the Java no-argument BuildConfig constructor.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='BuildConfig']/constructor[@name='BuildConfig' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe BuildConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same sequence as the BaseActivity constructor: return if a Java object already
			// exists, otherwise create one and attach it through SetHandle.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Because the class is sealed, GetType() can only be BuildConfig here, so the
				// cached-constructor path below is the one that runs.
				if (GetType () != typeof (BuildConfig)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				// FinishCreateInstance runs the Java constructor on the allocated object;
				// SetHandle must already have attached it just before.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

	}
}

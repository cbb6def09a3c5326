/*
 * Wraps the Java DropInRequest class so C# code can create one, read its enabled flags and set its
 * options, each by calling across JNI. Every member follows one pattern: look up and cache a Java
 * method ID on first use, pack the arguments into JValues, call the Java method, and wrap any
 * returned object reference in a managed peer. Calls are made virtually when the instance is
 * exactly DropInRequest, and nonvirtually on the Java class when it is a managed subclass. Each
 * overridable member also has a static handler and an n_ callback that let Java calls reach a
 * managed override. The class also implements IParcelable, so an instance can be written to and
 * rebuilt from a Parcel, and Creator exposes the Java CREATOR field.
 */
using System;
using Android.Runtime;

#pragma warning disable 1591

namespace Com.Braintreepayments.Api.Dropin {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='DropInRequest']"
	[global::Android.Runtime.Register ("com/braintreepayments/api/dropin/DropInRequest", DoNotGenerateAcw=true)]
	public class DropInRequest : global::Java.Lang.Object, global::Android.OS.IParcelable {
		/// <summary>
		/// Cached JNI field ID of the static Java CREATOR field; it stays IntPtr.Zero until the
		/// Creator getter first looks it up, and then holds that ID.
		/// </summary>
		static IntPtr CREATOR_jfieldId;

		/// <summary>
		/// The Register attribute binds this constant to the Java static field
		/// EXTRA_CHECKOUT_REQUEST, so C# code can use the same string the Java side uses as an
		/// Intent extra key.
		/// </summary>
		[global::Android.Runtime.Register ("EXTRA_CHECKOUT_REQUEST")]
		public const string ExtraCheckoutRequest = (string) "com.braintreepayments.api.EXTRA_CHECKOUT_REQUEST";
		/// <summary>
		/// Holds the global reference to the Java class once JNIEnv.FindClass has resolved it;
		/// class_ref passes it by ref so the lookup fills it on the first access.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Resolves the Java class named by its JNI path. After the first call, java_class_handle
		/// is no longer zero, so later calls get the stored handle back and skip the search.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/braintreepayments/api/dropin/DropInRequest", ref java_class_handle);
			}
		}

		/// <summary>
		/// The Java class that nonvirtual calls target when the managed instance is a subclass, so
		/// those calls reach the Java implementation declared on DropInRequest.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Compared with GetType() in every member: when the two are equal the object is a plain
		/// DropInRequest and a normal virtual JNI call is used.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (DropInRequest); }
		}

		/// <summary>
		/// Builds a managed peer around an existing Java reference; transfer says whether the
		/// wrapper takes ownership of that reference or leaves it with the caller.
		/// </summary>
		protected DropInRequest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		/// <java-name>
		/// com.braintreepayments.api.dropin.DropInRequest
		/// </java-name>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public DropInRequest () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java object already backs this instance, for example when
			// the Java side created the object and asked for a managed peer, so no second Java
			// object is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// For a managed subclass, the Java object is created from the subclass's own type
				// so that the Java peer matches it; the cached constructor ID for DropInRequest is
				// not used on this path.
				if (GetType () != typeof (DropInRequest)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "()V"),
						JniHandleOwnership.TransferLocalRef);
					// The instance is created in two steps: StartCreateInstance allocates it, and
					// after SetHandle has bound it to this wrapper, FinishCreateInstance runs the
					// no-argument constructor. Java callbacks made during construction can
					// therefore find the managed object.
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// The constructor method ID is looked up once and reused by every later plain
				// DropInRequest construction.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				// TransferLocalRef hands the new local reference to the wrapper, which keeps its
				// own reference to it.
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor),
					JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <java-name>
		/// android/os/Parcel
		/// </java-name>
		[global::Android.Runtime.Register (".ctor", "(Landroid/os/Parcel;)V", "")]
		protected DropInRequest (global::Android.OS.Parcel p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early return as the no-argument constructor: an existing Java peer means the
			// object is already built.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// The argument array is allocated on the heap instead of with stackalloc because
				// it is passed to the array-taking StartCreateInstance and FinishCreateInstance
				// overloads.
				var __args = new JValue [1];
				__args [0] = new JValue (p0);
				// Subclass path: creates the Java object from the subclass type with the Parcel
				// constructor signature, and passes the same argument to both creation steps.
				if (GetType () != typeof (DropInRequest)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/os/Parcel;)V", __args),
						JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Landroid/os/Parcel;)V", __args);
					return;
				}

				// Caches the ID of the constructor that takes a Parcel, kept apart from id_ctor
				// because the two constructors have different signatures.
				if (id_ctor_Landroid_os_Parcel_ == IntPtr.Zero)
					id_ctor_Landroid_os_Parcel_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/os/Parcel;)V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_os_Parcel_, __args),
					JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_os_Parcel_, __args);
			} finally {
			}
		}

		/// <summary>
		/// <para>@return - an instantiated {@link GooglePaymentRequest} which represents the original Google payment request</para>
		/// </summary>
		/// <java-name>
		/// getGooglePaymentRequest
		/// </java-name>
		public virtual unsafe global::Com.Braintreepayments.Api.Models.GooglePaymentRequest GooglePaymentRequest {
			// The third Register argument names the static method that supplies the callback used
			// when a managed subclass overrides this getter.
			[global::Android.Runtime.Register ("getGooglePaymentRequest", "()Lcom/braintreepayments/api/models/GooglePaymentRequest;", "GetGetGooglePaymentRequestHandler")]
			get {
				const string __id = "getGooglePaymentRequest.()Lcom/braintreepayments/api/models/GooglePaymentRequest;";
				try {
					// The method ID is fetched once per process and stored in a static field;
					// every later call on a plain DropInRequest reuses it.
					if (id_getGooglePaymentRequest == IntPtr.Zero)
						id_getGooglePaymentRequest = JNIEnv.GetMethodID (class_ref, "getGooglePaymentRequest", "()Lcom/braintreepayments/api/models/GooglePaymentRequest;");

					// A plain DropInRequest calls getGooglePaymentRequest virtually. For a
					// subclass the call is nonvirtual on ThresholdClass, so it runs the Java
					// DropInRequest implementation. A virtual call there would dispatch back to
					// the managed override and could recurse. The nonvirtual ID is looked up again
					// on each call and is not cached.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Models.GooglePaymentRequest> (JNIEnv.CallObjectMethod (Handle, id_getGooglePaymentRequest), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Models.GooglePaymentRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getGooglePaymentRequest", "()Lcom/braintreepayments/api/models/GooglePaymentRequest;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Holds the delegate built by GetGetGooglePaymentRequestHandler, so the delegate is only
		/// made once.
		/// </summary>
		static Delegate cb_getGooglePaymentRequest;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute above; it builds the JNI callback delegate around
		/// n_GetGooglePaymentRequest when first asked, and returns the stored one afterwards.
		/// </summary>
		static Delegate GetGetGooglePaymentRequestHandler ()
		{
			if (cb_getGooglePaymentRequest == null)
				cb_getGooglePaymentRequest = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetGooglePaymentRequest);
			return cb_getGooglePaymentRequest;
		}

		/// <summary>
		/// Entry point when Java calls getGooglePaymentRequest on an object whose managed type
		/// overrides the property. It finds the managed peer and forwards to the virtual getter.
		/// </summary>
		static IntPtr n_GetGooglePaymentRequest (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer: the jnienv-supplied reference belongs to the Java caller, so the
			// wrapper must not take ownership of it.
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed result is turned back into a new local JNI reference, which is what the
			// Java caller receives as the return value.
			return JNIEnv.ToLocalJniHandle (__this.GooglePaymentRequest);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for getGooglePaymentRequest; zero until the getter's first call.
		/// </summary>
		static IntPtr id_getGooglePaymentRequest;
		/// <summary>
		/// <para>@return - true if Android Pay flow has been enabled.</para>
		/// </summary>
		/// <java-name>
		/// isAndroidPayEnabled
		/// </java-name>
		public virtual unsafe bool IsAndroidPayEnabled {
			[global::Android.Runtime.Register ("isAndroidPayEnabled", "()Z", "GetIsAndroidPayEnabledHandler")]
			get {
				const string __id = "isAndroidPayEnabled.()Z";
				try {
					// Same one-time lookup as the other members; the Java method takes no
					// arguments and returns a boolean, as the signature "()Z" shows.
					if (id_isAndroidPayEnabled == IntPtr.Zero)
						id_isAndroidPayEnabled = JNIEnv.GetMethodID (class_ref, "isAndroidPayEnabled", "()Z");

					// Virtual call for a plain instance, nonvirtual on the Java base class for a
					// subclass, and the Java boolean comes back directly as a C# bool.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod (Handle, id_isAndroidPayEnabled);
					else
						return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isAndroidPayEnabled", "()Z"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Stores the delegate for the IsAndroidPayEnabled callback once it has been created.
		/// </summary>
		static Delegate cb_isAndroidPayEnabled;
#pragma warning disable 0169
		/// <summary>
		/// Creates the callback delegate on first request; the Func type matches the JNI shape:
		/// environment pointer and object reference in, bool out.
		/// </summary>
		static Delegate GetIsAndroidPayEnabledHandler ()
		{
			if (cb_isAndroidPayEnabled == null)
				cb_isAndroidPayEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsAndroidPayEnabled);
			return cb_isAndroidPayEnabled;
		}

		/// <summary>
		/// Called from Java for overriding subclasses; no reference conversion is needed on return
		/// because the result is a primitive.
		/// </summary>
		static bool n_IsAndroidPayEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsAndroidPayEnabled;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for isAndroidPayEnabled.
		/// </summary>
		static IntPtr id_isAndroidPayEnabled;
		/// <summary>
		/// <para>@return - true if Google Payment flow has been enabled.</para>
		/// </summary>
		/// <java-name>
		/// isGooglePaymentEnabled
		/// </java-name>
		public virtual unsafe bool IsGooglePaymentEnabled {
			[global::Android.Runtime.Register ("isGooglePaymentEnabled", "()Z", "GetIsGooglePaymentEnabledHandler")]
			get {
				const string __id = "isGooglePaymentEnabled.()Z";
				try {
					// Looks up the method ID for isGooglePaymentEnabled on the first call and
					// caches it for later calls.
					if (id_isGooglePaymentEnabled == IntPtr.Zero)
						id_isGooglePaymentEnabled = JNIEnv.GetMethodID (class_ref, "isGooglePaymentEnabled", "()Z");

					// Same dispatch choice as the other getters, so a subclass override of this
					// property does not re-enter itself through Java.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod (Handle, id_isGooglePaymentEnabled);
					else
						return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isGooglePaymentEnabled", "()Z"));
				} finally {
				}
			}
		}

		static Delegate cb_isGooglePaymentEnabled;
#pragma warning disable 0169
		/// <summary>
		/// Builds the Java-to-managed delegate for isGooglePaymentEnabled when first needed and
		/// returns the stored one afterwards.
		/// </summary>
		static Delegate GetIsGooglePaymentEnabledHandler ()
		{
			if (cb_isGooglePaymentEnabled == null)
				cb_isGooglePaymentEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsGooglePaymentEnabled);
			return cb_isGooglePaymentEnabled;
		}

		/// <summary>
		/// Forwards a Java call to the managed IsGooglePaymentEnabled property of the peer, which
		/// may be overridden.
		/// </summary>
		static bool n_IsGooglePaymentEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsGooglePaymentEnabled;
		}
#pragma warning restore 0169

		static IntPtr id_isGooglePaymentEnabled;
		/// <summary>
		/// <para>@return - true if PayPal flow has been enabled.</para>
		/// </summary>
		/// <java-name>
		/// isPayPalEnabled
		/// </java-name>
		public virtual unsafe bool IsPayPalEnabled {
			[global::Android.Runtime.Register ("isPayPalEnabled", "()Z", "GetIsPayPalEnabledHandler")]
			get {
				const string __id = "isPayPalEnabled.()Z";
				try {
					// One-time lookup of isPayPalEnabled, reused on later calls through plain
					// instances.
					if (id_isPayPalEnabled == IntPtr.Zero)
						id_isPayPalEnabled = JNIEnv.GetMethodID (class_ref, "isPayPalEnabled", "()Z");

					// Chooses between a virtual and a nonvirtual boolean call, with the same rule
					// as IsAndroidPayEnabled.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod (Handle, id_isPayPalEnabled);
					else
						return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isPayPalEnabled", "()Z"));
				} finally {
				}
			}
		}

		static Delegate cb_isPayPalEnabled;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates and caches the delegate that Java uses to reach n_IsPayPalEnabled.
		/// </summary>
		static Delegate GetIsPayPalEnabledHandler ()
		{
			if (cb_isPayPalEnabled == null)
				cb_isPayPalEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsPayPalEnabled);
			return cb_isPayPalEnabled;
		}

		/// <summary>
		/// Java-to-managed bridge for isPayPalEnabled; the Java caller keeps ownership of
		/// native__this.
		/// </summary>
		static bool n_IsPayPalEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsPayPalEnabled;
		}
#pragma warning restore 0169

		static IntPtr id_isPayPalEnabled;
		/// <summary>
		/// <para>@return - true if venmo flow has been enabled.</para>
		/// </summary>
		/// <java-name>
		/// isVenmoEnabled
		/// </java-name>
		public virtual unsafe bool IsVenmoEnabled {
			[global::Android.Runtime.Register ("isVenmoEnabled", "()Z", "GetIsVenmoEnabledHandler")]
			get {
				const string __id = "isVenmoEnabled.()Z";
				try {
					// Caches the isVenmoEnabled method ID after the first lookup.
					if (id_isVenmoEnabled == IntPtr.Zero)
						id_isVenmoEnabled = JNIEnv.GetMethodID (class_ref, "isVenmoEnabled", "()Z");

					// For a subclass the nonvirtual call reaches the Java implementation instead
					// of the managed override.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod (Handle, id_isVenmoEnabled);
					else
						return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isVenmoEnabled", "()Z"));
				} finally {
				}
			}
		}

		static Delegate cb_isVenmoEnabled;
#pragma warning disable 0169
		/// <summary>
		/// Creates the callback delegate once and hands the same instance back on every later
		/// request.
		/// </summary>
		static Delegate GetIsVenmoEnabledHandler ()
		{
			if (cb_isVenmoEnabled == null)
				cb_isVenmoEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsVenmoEnabled);
			return cb_isVenmoEnabled;
		}

		/// <summary>
		/// Bridges a Java isVenmoEnabled call to the managed property of the peer.
		/// </summary>
		static bool n_IsVenmoEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsVenmoEnabled;
		}
#pragma warning restore 0169

		static IntPtr id_isVenmoEnabled;
		/// <summary>
		/// <para>Sets the amount to be charged.</para>
		/// </summary>
		/// <java-name>
		/// amount
		/// </java-name>
		[global::Android.Runtime.Register ("amount", "(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetAmount_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest Amount (string p0)
		{
			const string __id = "amount.(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;";
			// The managed string is copied into a new Java string held as a local reference; the
			// finally block deletes it, so it is released whether the call returns or throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				// One argument slot is allocated on the stack, which is why the method is declared
				// unsafe.
				var __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				if (id_amount_Ljava_lang_String_ == IntPtr.Zero)
					id_amount_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "amount", "(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;");

				// The Java method returns a DropInRequest, which is wrapped with TransferLocalRef
				// so the wrapper takes over the returned local reference.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallObjectMethod (Handle, id_amount_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "amount", "(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;"), __args), JniHandleOwnership.TransferLocalRef);
			} finally {
				// Releases the Java string created before the call, so each call to Amount leaves
				// no extra local reference behind.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Stores the delegate for Java calls to amount that land on a managed override.
		/// </summary>
		static Delegate cb_amount_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate on first use; its Func shape takes three pointers (environment,
		/// object, string) and returns a reference.
		/// </summary>
		static Delegate GetAmount_Ljava_lang_String_Handler ()
		{
			if (cb_amount_Ljava_lang_String_ == null)
				cb_amount_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Amount_Ljava_lang_String_);
			return cb_amount_Ljava_lang_String_;
		}

		static IntPtr n_Amount_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java string into a managed string without taking ownership of the Java
			// reference, which the caller still owns.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// The returned DropInRequest is handed back to Java as a fresh local reference.
			return JNIEnv.ToLocalJniHandle (__this.Amount (p0));
		}
#pragma warning restore 0169

		static IntPtr id_amount_Ljava_lang_String_;
		/// <summary>
		/// <para>The list of countries allowed for shipping through Android Pay.</para>
		/// </summary>
		/// <java-name>
		/// androidPayAllowedCountriesForShipping
		/// </java-name>
		[global::Android.Runtime.Register ("androidPayAllowedCountriesForShipping", "([Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetAndroidPayAllowedCountriesForShipping_arrayLjava_lang_String_Handler")]
		[Obsolete (@"deprecated")]
		public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest AndroidPayAllowedCountriesForShipping (params string[] p0)
		{
			const string __id = "androidPayAllowedCountriesForShipping.([Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;";
			// Copies the managed string array into a new Java String[] local reference; the params
			// signature lets callers pass country codes as separate arguments.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				var __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				if (id_androidPayAllowedCountriesForShipping_arrayLjava_lang_String_ == IntPtr.Zero)
					id_androidPayAllowedCountriesForShipping_arrayLjava_lang_String_ = JNIEnv.GetMethodID (class_ref, "androidPayAllowedCountriesForShipping", "([Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;");

				// Dispatch follows the same virtual/nonvirtual rule; this method is marked
				// Obsolete, but the call path is the same as the others.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallObjectMethod (Handle, id_androidPayAllowedCountriesForShipping_arrayLjava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "androidPayAllowedCountriesForShipping", "([Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;"), __args), JniHandleOwnership.TransferLocalRef);
			} finally {
				// Only a non-null input produced a Java array to copy back and delete, so a null
				// p0 skips both steps.
				if (p0 != null) {
					// Copies the Java array's contents back into the caller's managed array, so
					// any change the Java method made to the elements shows up in p0.
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		static Delegate cb_androidPayAllowedCountriesForShipping_arrayLjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetAndroidPayAllowedCountriesForShipping_arrayLjava_lang_String_Handler ()
		{
			if (cb_androidPayAllowedCountriesForShipping_arrayLjava_lang_String_ == null)
				cb_androidPayAllowedCountriesForShipping_arrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_AndroidPayAllowedCountriesForShipping_arrayLjava_lang_String_);
			return cb_androidPayAllowedCountriesForShipping_arrayLjava_lang_String_;
		}

		static IntPtr n_AndroidPayAllowedCountriesForShipping_arrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the incoming Java String[] into a managed string array without taking
			// ownership of the Java reference.
			string[] p0 = (string[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (string));
			var __ret = JNIEnv.ToLocalJniHandle (__this.AndroidPayAllowedCountriesForShipping (p0));
			// After the managed override runs, changes it made to the managed array are written
			// back into the Java array the caller passed in.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for androidPayAllowedCountriesForShipping.
		/// </summary>
		static IntPtr id_androidPayAllowedCountriesForShipping_arrayLjava_lang_String_;
		/// <summary>
		/// <para>The pre-built {@link Cart} to be used.</para>
		/// </summary>
		/// <java-name>
		/// androidPayCart
		/// </java-name>
		[global::Android.Runtime.Register ("androidPayCart", "(Lcom/google/android/gms/wallet/Cart;)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetAndroidPayCart_Lcom_google_android_gms_wallet_Cart_Handler")]
		[Obsolete (@"deprecated")]
		public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest AndroidPayCart (global::Android.Gms.Wallet.Cart p0)
		{
			const string __id = "androidPayCart.(Lcom/google/android/gms/wallet/Cart;)Lcom/braintreepayments/api/dropin/DropInRequest;";
			try {
				var __args = stackalloc JValue [1];
				// A Java object argument is wrapped in a JValue from its existing handle; no new
				// reference is created, so the finally block has nothing to release.
				__args [0] = new JValue (p0);
				if (id_androidPayCart_Lcom_google_android_gms_wallet_Cart_ == IntPtr.Zero)
					id_androidPayCart_Lcom_google_android_gms_wallet_Cart_ = JNIEnv.GetMethodID (class_ref, "androidPayCart", "(Lcom/google/android/gms/wallet/Cart;)Lcom/braintreepayments/api/dropin/DropInRequest;");

				// Virtual call for a plain instance, nonvirtual for a subclass; the result is
				// wrapped as a DropInRequest.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallObjectMethod (Handle, id_androidPayCart_Lcom_google_android_gms_wallet_Cart_, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "androidPayCart", "(Lcom/google/android/gms/wallet/Cart;)Lcom/braintreepayments/api/dropin/DropInRequest;"), __args), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_androidPayCart_Lcom_google_android_gms_wallet_Cart_;
#pragma warning disable 0169
		static Delegate GetAndroidPayCart_Lcom_google_android_gms_wallet_Cart_Handler ()
		{
			// Creates the callback delegate for the deprecated androidPayCart once and reuses it.
			if (cb_androidPayCart_Lcom_google_android_gms_wallet_Cart_ == null)
				cb_androidPayCart_Lcom_google_android_gms_wallet_Cart_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_AndroidPayCart_Lcom_google_android_gms_wallet_Cart_);
			return cb_androidPayCart_Lcom_google_android_gms_wallet_Cart_;
		}

		static IntPtr n_AndroidPayCart_Lcom_google_android_gms_wallet_Cart_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the incoming Java Cart reference in its managed type without taking ownership,
			// so the override gets a usable object.
			global::Android.Gms.Wallet.Cart p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Wallet.Cart> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.AndroidPayCart (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for androidPayCart.
		/// </summary>
		static IntPtr id_androidPayCart_Lcom_google_android_gms_wallet_Cart_;
		/// <summary>
		/// <para>Specify if phone number is required to complete the Android Pay transaction.</para>
		/// </summary>
		/// <java-name>
		/// androidPayPhoneNumberRequired
		/// </java-name>
		[global::Android.Runtime.Register ("androidPayPhoneNumberRequired", "(Z)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetAndroidPayPhoneNumberRequired_ZHandler")]
		[Obsolete (@"deprecated")]
		public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest AndroidPayPhoneNumberRequired (bool p0)
		{
			const string __id = "androidPayPhoneNumberRequired.(Z)Lcom/braintreepayments/api/dropin/DropInRequest;";
			try {
				var __args = stackalloc JValue [1];
				// The bool is passed as a primitive JValue, so there is no JNI reference to create
				// or free.
				__args [0] = new JValue (p0);
				if (id_androidPayPhoneNumberRequired_Z == IntPtr.Zero)
					id_androidPayPhoneNumberRequired_Z = JNIEnv.GetMethodID (class_ref, "androidPayPhoneNumberRequired", "(Z)Lcom/braintreepayments/api/dropin/DropInRequest;");

				// Same dispatch rule as the other setters; the returned Java reference is wrapped
				// as a DropInRequest.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallObjectMethod (Handle, id_androidPayPhoneNumberRequired_Z, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "androidPayPhoneNumberRequired", "(Z)Lcom/braintreepayments/api/dropin/DropInRequest;"), __args), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_androidPayPhoneNumberRequired_Z;
#pragma warning disable 0169
		static Delegate GetAndroidPayPhoneNumberRequired_ZHandler ()
		{
			// Builds the delegate whose Func type carries the bool argument through to
			// n_AndroidPayPhoneNumberRequired_Z.
			if (cb_androidPayPhoneNumberRequired_Z == null)
				cb_androidPayPhoneNumberRequired_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_AndroidPayPhoneNumberRequired_Z);
			return cb_androidPayPhoneNumberRequired_Z;
		}

		/// <summary>
		/// The boolean arrives from Java already converted, so only the object reference and the
		/// return value need converting.
		/// </summary>
		static IntPtr n_AndroidPayPhoneNumberRequired_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.AndroidPayPhoneNumberRequired (p0));
		}
#pragma warning restore 0169

		static IntPtr id_androidPayPhoneNumberRequired_Z;
		/// <summary>
		/// <para>Specify if shipping address is required to complete the Android Pay transaction.</para>
		/// </summary>
		/// <java-name>
		/// androidPayShippingAddressRequired
		/// </java-name>
		[global::Android.Runtime.Register ("androidPayShippingAddressRequired", "(Z)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetAndroidPayShippingAddressRequired_ZHandler")]
		[Obsolete (@"deprecated")]
		public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest AndroidPayShippingAddressRequired (bool p0)
		{
			const string __id = "androidPayShippingAddressRequired.(Z)Lcom/braintreepayments/api/dropin/DropInRequest;";
			try {
				var __args = stackalloc JValue [1];
				// The flag is passed as a JValue boolean; the Java setter signature "(Z)" returns
				// a DropInRequest.
				__args [0] = new JValue (p0);
				if (id_androidPayShippingAddressRequired_Z == IntPtr.Zero)
					id_androidPayShippingAddressRequired_Z = JNIEnv.GetMethodID (class_ref, "androidPayShippingAddressRequired", "(Z)Lcom/braintreepayments/api/dropin/DropInRequest;");

				// Same dispatch rule as the other setters, so a subclass override is not
				// re-entered through Java.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallObjectMethod (Handle, id_androidPayShippingAddressRequired_Z, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "androidPayShippingAddressRequired", "(Z)Lcom/braintreepayments/api/dropin/DropInRequest;"), __args), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_androidPayShippingAddressRequired_Z;
#pragma warning disable 0169
		static Delegate GetAndroidPayShippingAddressRequired_ZHandler ()
		{
			// Lazily creates the callback delegate for androidPayShippingAddressRequired.
			if (cb_androidPayShippingAddressRequired_Z == null)
				cb_androidPayShippingAddressRequired_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_AndroidPayShippingAddressRequired_Z);
			return cb_androidPayShippingAddressRequired_Z;
		}

		/// <summary>
		/// Java-to-managed bridge; the result of the managed override is returned as a local
		/// reference.
		/// </summary>
		static IntPtr n_AndroidPayShippingAddressRequired_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.AndroidPayShippingAddressRequired (p0));
		}
#pragma warning restore 0169

		static IntPtr id_androidPayShippingAddressRequired_Z;
		/// <summary>
		/// <para>Required if the DropInRequest is going to be used to setup payment or purchase on the Braintree gateway.</para>
		/// </summary>
		/// <java-name>
		/// clientToken
		/// </java-name>
		[global::Android.Runtime.Register ("clientToken", "(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetClientToken_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest ClientToken (string p0)
		{
			const string __id = "clientToken.(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;";
			// The token string becomes a Java local reference that exists only for the length of
			// this call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				var __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				if (id_clientToken_Ljava_lang_String_ == IntPtr.Zero)
					id_clientToken_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "clientToken", "(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;");

				// Calls clientToken virtually or nonvirtually according to the instance's runtime
				// type.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallObjectMethod (Handle, id_clientToken_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "clientToken", "(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;"), __args), JniHandleOwnership.TransferLocalRef);
			} finally {
				// Deletes the Java copy of the token; this happens on every path out of the
				// method, including when the call throws.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static Delegate cb_clientToken_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetClientToken_Ljava_lang_String_Handler ()
		{
			// Creates the callback delegate for clientToken on its first request and reuses it.
			if (cb_clientToken_Ljava_lang_String_ == null)
				cb_clientToken_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ClientToken_Ljava_lang_String_);
			return cb_clientToken_Ljava_lang_String_;
		}

		static IntPtr n_ClientToken_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the token from the Java string without taking ownership of the caller's
			// reference.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ClientToken (p0));
		}
#pragma warning restore 0169

		static IntPtr id_clientToken_Ljava_lang_String_;
		/// <summary>
		/// <para>Whether or not to collect device data for fraud detection.</para>
		/// </summary>
		/// <java-name>
		/// collectDeviceData
		/// </java-name>
		[global::Android.Runtime.Register ("collectDeviceData", "(Z)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetCollectDeviceData_ZHandler")]
		public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest CollectDeviceData (bool p0)
		{
			const string __id = "collectDeviceData.(Z)Lcom/braintreepayments/api/dropin/DropInRequest;";
			try {
				var __args = stackalloc JValue [1];
				// The boolean argument needs no cleanup, so the finally block is empty.
				__args [0] = new JValue (p0);
				if (id_collectDeviceData_Z == IntPtr.Zero)
					id_collectDeviceData_Z = JNIEnv.GetMethodID (class_ref, "collectDeviceData", "(Z)Lcom/braintreepayments/api/dropin/DropInRequest;");

				// Same dispatch rule; the DropInRequest the Java method returns comes back as a
				// managed wrapper.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallObjectMethod (Handle, id_collectDeviceData_Z, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "collectDeviceData", "(Z)Lcom/braintreepayments/api/dropin/DropInRequest;"), __args), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_collectDeviceData_Z;
#pragma warning disable 0169
		static Delegate GetCollectDeviceData_ZHandler ()
		{
			// Creates and caches the delegate used for Java calls to collectDeviceData.
			if (cb_collectDeviceData_Z == null)
				cb_collectDeviceData_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_CollectDeviceData_Z);
			return cb_collectDeviceData_Z;
		}

		/// <summary>
		/// Forwards the Java call with its boolean argument to the managed CollectDeviceData.
		/// </summary>
		static IntPtr n_CollectDeviceData_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CollectDeviceData (p0));
		}
#pragma warning restore 0169

		static IntPtr id_collectDeviceData_Z;
		/// <summary>
		/// <para>Possible values are 0 or {@link android.os.Parcelable#CONTENTS_FILE_DESCRIPTOR}.</para>
		/// </summary>
		/// <java-name>
		/// describeContents
		/// </java-name>
		[global::Android.Runtime.Register ("describeContents", "()I", "GetDescribeContentsHandler")]
		public virtual unsafe int DescribeContents ()
		{
			const string __id = "describeContents.()I";
			try {
				// Looks up the describeContents method ID once; the signature "()I" means the Java
				// method returns an int.
				if (id_describeContents == IntPtr.Zero)
					id_describeContents = JNIEnv.GetMethodID (class_ref, "describeContents", "()I");

				// Returns the Java int straight through; for a subclass the Java base
				// implementation is called nonvirtually.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_describeContents);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "describeContents", "()I"));
			} finally {
			}
		}

		static Delegate cb_describeContents;
#pragma warning disable 0169
		static Delegate GetDescribeContentsHandler ()
		{
			// The delegate type returns an int, matching the Java int result.
			if (cb_describeContents == null)
				cb_describeContents = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_DescribeContents);
			return cb_describeContents;
		}

		/// <summary>
		/// Bridge for Java calls to describeContents on a managed subclass peer; the int result
		/// passes back unchanged.
		/// </summary>
		static int n_DescribeContents (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DescribeContents ();
		}
#pragma warning restore 0169

		static IntPtr id_describeContents;
		/// <java-name>
		/// disableAndroidPay
		/// </java-name>
		[global::Android.Runtime.Register ("disableAndroidPay", "()Lcom/braintreepayments/api/dropin/DropInRequest;", "GetDisableAndroidPayHandler")]
		public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest DisableAndroidPay ()
		{
			const string __id = "disableAndroidPay.()Lcom/braintreepayments/api/dropin/DropInRequest;";
			try {
				// Caches the method ID for the no-argument disableAndroidPay.
				if (id_disableAndroidPay == IntPtr.Zero)
					id_disableAndroidPay = JNIEnv.GetMethodID (class_ref, "disableAndroidPay", "()Lcom/braintreepayments/api/dropin/DropInRequest;");

				// No arguments are packed; the DropInRequest the Java method returns is wrapped
				// for the caller.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallObjectMethod (Handle, id_disableAndroidPay), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "disableAndroidPay", "()Lcom/braintreepayments/api/dropin/DropInRequest;")), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_disableAndroidPay;
#pragma warning disable 0169
		static Delegate GetDisableAndroidPayHandler ()
		{
			// Builds the delegate for disableAndroidPay once and returns it afterwards.
			if (cb_disableAndroidPay == null)
				cb_disableAndroidPay = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_DisableAndroidPay);
			return cb_disableAndroidPay;
		}

		/// <summary>
		/// Reaches the managed DisableAndroidPay from Java and returns its result as a new local
		/// reference.
		/// </summary>
		static IntPtr n_DisableAndroidPay (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DisableAndroidPay ());
		}
#pragma warning restore 0169

		static IntPtr id_disableAndroidPay;
		/// <java-name>
		/// disableGooglePayment
		/// </java-name>
		[global::Android.Runtime.Register ("disableGooglePayment", "()Lcom/braintreepayments/api/dropin/DropInRequest;", "GetDisableGooglePaymentHandler")]
		public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest DisableGooglePayment ()
		{
			const string __id = "disableGooglePayment.()Lcom/braintreepayments/api/dropin/DropInRequest;";
			try {
				// One-time lookup of disableGooglePayment, which takes no arguments and returns a
				// DropInRequest.
				if (id_disableGooglePayment == IntPtr.Zero)
					id_disableGooglePayment = JNIEnv.GetMethodID (class_ref, "disableGooglePayment", "()Lcom/braintreepayments/api/dropin/DropInRequest;");

				// Same virtual or nonvirtual choice as every other member, based on the runtime
				// type.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallObjectMethod (Handle, id_disableGooglePayment), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "disableGooglePayment", "()Lcom/braintreepayments/api/dropin/DropInRequest;")), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_disableGooglePayment;
#pragma warning disable 0169
		static Delegate GetDisableGooglePaymentHandler ()
		{
			// Lazily creates the callback delegate for disableGooglePayment.
			if (cb_disableGooglePayment == null)
				cb_disableGooglePayment = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_DisableGooglePayment);
			return cb_disableGooglePayment;
		}

		/// <summary>
		/// Bridge for Java calls to disableGooglePayment on a managed subclass peer.
		/// </summary>
		static IntPtr n_DisableGooglePayment (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DisableGooglePayment ());
		}
#pragma warning restore 0169

		static IntPtr id_disableGooglePayment;
		/// <java-name>
		/// disablePayPal
		/// </java-name>
		[global::Android.Runtime.Register ("disablePayPal", "()Lcom/braintreepayments/api/dropin/DropInRequest;", "GetDisablePayPalHandler")]
		public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest DisablePayPal ()
		{
			const string __id = "disablePayPal.()Lcom/braintreepayments/api/dropin/DropInRequest;";
			try {
				// One-time lookup of disablePayPal, cached for later calls.
				if (id_disablePayPal == IntPtr.Zero)
					id_disablePayPal = JNIEnv.GetMethodID (class_ref, "disablePayPal", "()Lcom/braintreepayments/api/dropin/DropInRequest;");

				// A plain instance calls disablePayPal virtually and a subclass calls the Java
				// implementation directly; either way the returned reference is wrapped.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallObjectMethod (Handle, id_disablePayPal), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "disablePayPal", "()Lcom/braintreepayments/api/dropin/DropInRequest;")), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_disablePayPal;
#pragma warning disable 0169
		static Delegate GetDisablePayPalHandler ()
		{
			// Builds and caches the delegate for disablePayPal callbacks.
			if (cb_disablePayPal == null)
				cb_disablePayPal = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_DisablePayPal);
			return cb_disablePayPal;
		}

		/// <summary>
		/// Forwards a Java disablePayPal call to the managed method and converts the result back to
		/// a JNI reference.
		/// </summary>
		static IntPtr n_DisablePayPal (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DisablePayPal ());
		}
#pragma warning restore 0169

		static IntPtr id_disablePayPal;
		/// <java-name>
		/// disableVenmo
		/// </java-name>
		[global::Android.Runtime.Register ("disableVenmo", "()Lcom/braintreepayments/api/dropin/DropInRequest;", "GetDisableVenmoHandler")]
		public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest DisableVenmo ()
		{
			const string __id = "disableVenmo.()Lcom/braintreepayments/api/dropin/DropInRequest;";
			try {
				// Looks up disableVenmo once and reuses the cached ID.
				if (id_disableVenmo == IntPtr.Zero)
					id_disableVenmo = JNIEnv.GetMethodID (class_ref, "disableVenmo", "()Lcom/braintreepayments/api/dropin/DropInRequest;");

				// Same dispatch rule as the other disable methods; the result is wrapped as a
				// DropInRequest.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallObjectMethod (Handle, id_disableVenmo), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "disableVenmo", "()Lcom/braintreepayments/api/dropin/DropInRequest;")), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_disableVenmo;
#pragma warning disable 0169
		static Delegate GetDisableVenmoHandler ()
		{
			// Creates the disableVenmo callback delegate once per process.
			if (cb_disableVenmo == null)
				cb_disableVenmo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_DisableVenmo);
			return cb_disableVenmo;
		}

		/// <summary>
		/// Java-to-managed bridge for disableVenmo.
		/// </summary>
		static IntPtr n_DisableVenmo (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DisableVenmo ());
		}
#pragma warning restore 0169

		static IntPtr id_disableVenmo;
		/// <summary>
		/// <para>Generates an Intent that will send the DropInRequest to {@link com.braintreepayments.api.dropin.DropInActivity}. </para>
		/// </summary>
		/// <java-name>
		/// getIntent
		/// </java-name>
		[global::Android.Runtime.Register ("getIntent", "(Landroid/content/Context;)Landroid/content/Intent;", "GetGetIntent_Landroid_content_Context_Handler")]
		public virtual unsafe global::Android.Content.Intent GetIntent (global::Android.Content.Context p0)
		{
			const string __id = "getIntent.(Landroid/content/Context;)Landroid/content/Intent;";
			try {
				var __args = stackalloc JValue [1];
				// The Context is passed by its existing JNI handle; the Java method builds an
				// Intent from it.
				__args [0] = new JValue (p0);
				if (id_getIntent_Landroid_content_Context_ == IntPtr.Zero)
					id_getIntent_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "getIntent", "(Landroid/content/Context;)Landroid/content/Intent;");

				// The returned Java Intent is wrapped as an Android.Content.Intent, and the
				// wrapper takes over the local reference.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Android.Content.Intent> (JNIEnv.CallObjectMethod (Handle, id_getIntent_Landroid_content_Context_, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Android.Content.Intent> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getIntent", "(Landroid/content/Context;)Landroid/content/Intent;"), __args), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_getIntent_Landroid_content_Context_;
#pragma warning disable 0169
		static Delegate GetGetIntent_Landroid_content_Context_Handler ()
		{
			// Creates and caches the delegate for getIntent callbacks from Java.
			if (cb_getIntent_Landroid_content_Context_ == null)
				cb_getIntent_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetIntent_Landroid_content_Context_);
			return cb_getIntent_Landroid_content_Context_;
		}

		static IntPtr n_GetIntent_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the caller's Context without taking ownership before handing it to the managed
			// GetIntent.
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetIntent (p0));
		}
#pragma warning restore 0169

		static IntPtr id_getIntent_Landroid_content_Context_;
		/// <java-name>
		/// googlePaymentRequest
		/// </java-name>
		[global::Android.Runtime.Register ("googlePaymentRequest", "(Lcom/braintreepayments/api/models/GooglePaymentRequest;)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetInvokeGooglePaymentRequest_Lcom_braintreepayments_api_models_GooglePaymentRequest_Handler")]
		public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest InvokeGooglePaymentRequest (global::Com.Braintreepayments.Api.Models.GooglePaymentRequest p0)
		{
			// It calls Java googlePaymentRequest; a C# class cannot also declare a method with the
			// same name as its GooglePaymentRequest property, so the method is named
			// InvokeGooglePaymentRequest.
			const string __id = "googlePaymentRequest.(Lcom/braintreepayments/api/models/GooglePaymentRequest;)Lcom/braintreepayments/api/dropin/DropInRequest;";
			try {
				var __args = stackalloc JValue [1];
				// The GooglePaymentRequest argument is passed by its current handle; no reference
				// is created, so nothing needs freeing.
				__args [0] = new JValue (p0);
				if (id_googlePaymentRequest_Lcom_braintreepayments_api_models_GooglePaymentRequest_ == IntPtr.Zero)
					id_googlePaymentRequest_Lcom_braintreepayments_api_models_GooglePaymentRequest_ = JNIEnv.GetMethodID (class_ref, "googlePaymentRequest", "(Lcom/braintreepayments/api/models/GooglePaymentRequest;)Lcom/braintreepayments/api/dropin/DropInRequest;");

				// Same dispatch rule; the DropInRequest the Java method returns is wrapped for the
				// caller.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallObjectMethod (Handle, id_googlePaymentRequest_Lcom_braintreepayments_api_models_GooglePaymentRequest_, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "googlePaymentRequest", "(Lcom/braintreepayments/api/models/GooglePaymentRequest;)Lcom/braintreepayments/api/dropin/DropInRequest;"), __args), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_googlePaymentRequest_Lcom_braintreepayments_api_models_GooglePaymentRequest_;
#pragma warning disable 0169
		static Delegate GetInvokeGooglePaymentRequest_Lcom_braintreepayments_api_models_GooglePaymentRequest_Handler ()
		{
			// Lazily creates the delegate whose target is n_InvokeGooglePaymentRequest_....
			if (cb_googlePaymentRequest_Lcom_braintreepayments_api_models_GooglePaymentRequest_ == null)
				cb_googlePaymentRequest_Lcom_braintreepayments_api_models_GooglePaymentRequest_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_InvokeGooglePaymentRequest_Lcom_braintreepayments_api_models_GooglePaymentRequest_);
			return cb_googlePaymentRequest_Lcom_braintreepayments_api_models_GooglePaymentRequest_;
		}

		static IntPtr n_InvokeGooglePaymentRequest_Lcom_braintreepayments_api_models_GooglePaymentRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the incoming Java GooglePaymentRequest without taking ownership before calling
			// the managed method.
			global::Com.Braintreepayments.Api.Models.GooglePaymentRequest p0 = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Models.GooglePaymentRequest> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.InvokeGooglePaymentRequest (p0));
		}
#pragma warning restore 0169

		static IntPtr id_googlePaymentRequest_Lcom_braintreepayments_api_models_GooglePaymentRequest_;
		/// <java-name>
		/// paypalAdditionalScopes
		/// </java-name>
		[global::Android.Runtime.Register ("paypalAdditionalScopes", "(Ljava/util/List;)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetPaypalAdditionalScopes_Ljava_util_List_Handler")]
		public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest PaypalAdditionalScopes (global::System.Collections.Generic.IList<string> p0)
		{
			const string __id = "paypalAdditionalScopes.(Ljava/util/List;)Lcom/braintreepayments/api/dropin/DropInRequest;";
			// JavaList<string>.ToLocalJniHandle turns the managed list into a Java List local
			// reference; the finally block deletes it.
			IntPtr native_p0 = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (p0);
			try {
				var __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				if (id_paypalAdditionalScopes_Ljava_util_List_ == IntPtr.Zero)
					id_paypalAdditionalScopes_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "paypalAdditionalScopes", "(Ljava/util/List;)Lcom/braintreepayments/api/dropin/DropInRequest;");

				// Calls paypalAdditionalScopes with the converted list, choosing a virtual or
				// nonvirtual call by runtime type.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallObjectMethod (Handle, id_paypalAdditionalScopes_Ljava_util_List_, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "paypalAdditionalScopes", "(Ljava/util/List;)Lcom/braintreepayments/api/dropin/DropInRequest;"), __args), JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees the Java List created for this call, on both the success and the exception
				// paths.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static Delegate cb_paypalAdditionalScopes_Ljava_util_List_;
#pragma warning disable 0169
		static Delegate GetPaypalAdditionalScopes_Ljava_util_List_Handler ()
		{
			// Creates the callback delegate for paypalAdditionalScopes on first request.
			if (cb_paypalAdditionalScopes_Ljava_util_List_ == null)
				cb_paypalAdditionalScopes_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_PaypalAdditionalScopes_Ljava_util_List_);
			return cb_paypalAdditionalScopes_Ljava_util_List_;
		}

		static IntPtr n_PaypalAdditionalScopes_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Presents the incoming Java List as a managed IList<string> without taking ownership
			// of the Java reference.
			global::System.Collections.Generic.IList<string> p0 = global::Android.Runtime.JavaList<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.PaypalAdditionalScopes (p0));
		}
#pragma warning restore 0169

		static IntPtr id_paypalAdditionalScopes_Ljava_util_List_;
		/// <java-name>
		/// requestThreeDSecureVerification
		/// </java-name>
		[global::Android.Runtime.Register ("requestThreeDSecureVerification", "(Z)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetRequestThreeDSecureVerification_ZHandler")]
		public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest RequestThreeDSecureVerification (bool p0)
		{
			const string __id = "requestThreeDSecureVerification.(Z)Lcom/braintreepayments/api/dropin/DropInRequest;";
			try {
				var __args = stackalloc JValue [1];
				// The flag goes across as a JValue boolean; the Java signature "(Z)" returns a
				// DropInRequest.
				__args [0] = new JValue (p0);
				if (id_requestThreeDSecureVerification_Z == IntPtr.Zero)
					id_requestThreeDSecureVerification_Z = JNIEnv.GetMethodID (class_ref, "requestThreeDSecureVerification", "(Z)Lcom/braintreepayments/api/dropin/DropInRequest;");

				// Same dispatch rule as the other setters; the returned reference is wrapped.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallObjectMethod (Handle, id_requestThreeDSecureVerification_Z, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "requestThreeDSecureVerification", "(Z)Lcom/braintreepayments/api/dropin/DropInRequest;"), __args), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_requestThreeDSecureVerification_Z;
#pragma warning disable 0169
		static Delegate GetRequestThreeDSecureVerification_ZHandler ()
		{
			// Builds and caches the delegate for requestThreeDSecureVerification callbacks.
			if (cb_requestThreeDSecureVerification_Z == null)
				cb_requestThreeDSecureVerification_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_RequestThreeDSecureVerification_Z);
			return cb_requestThreeDSecureVerification_Z;
		}

		/// <summary>
		/// Bridge from Java to the managed RequestThreeDSecureVerification, passing the boolean
		/// through unchanged.
		/// </summary>
		static IntPtr n_RequestThreeDSecureVerification_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.RequestThreeDSecureVerification (p0));
		}
#pragma warning restore 0169

		static IntPtr id_requestThreeDSecureVerification_Z;
		/// <java-name>
		/// tokenizationKey
		/// </java-name>
		[global::Android.Runtime.Register ("tokenizationKey", "(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetTokenizationKey_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest TokenizationKey (string p0)
		{
			const string __id = "tokenizationKey.(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;";
			// The key string becomes a Java local reference that lasts only for this call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				var __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				if (id_tokenizationKey_Ljava_lang_String_ == IntPtr.Zero)
					id_tokenizationKey_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "tokenizationKey", "(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;");

				// Calls tokenizationKey virtually for a plain instance and nonvirtually on the
				// Java base class for a subclass.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallObjectMethod (Handle, id_tokenizationKey_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "tokenizationKey", "(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;"), __args), JniHandleOwnership.TransferLocalRef);
			} finally {
				// Deletes the Java string after the call, on every path out of the method.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static Delegate cb_tokenizationKey_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetTokenizationKey_Ljava_lang_String_Handler ()
		{
			// Creates the tokenizationKey callback delegate once and reuses it.
			if (cb_tokenizationKey_Ljava_lang_String_ == null)
				cb_tokenizationKey_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_TokenizationKey_Ljava_lang_String_);
			return cb_tokenizationKey_Ljava_lang_String_;
		}

		static IntPtr n_TokenizationKey_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the Java string into a managed string; the Java reference stays owned by the
			// caller.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.TokenizationKey (p0));
		}
#pragma warning restore 0169

		static IntPtr id_tokenizationKey_Ljava_lang_String_;
		/// <summary>
		/// Stores the delegate for writeToParcel callbacks; it is declared next to its handler and
		/// n_ method, before WriteToParcel itself.
		/// </summary>
		static Delegate cb_writeToParcel_Landroid_os_Parcel_I;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate on first request; it is an Action because the Java method returns
		/// void.
		/// </summary>
		static Delegate GetWriteToParcel_Landroid_os_Parcel_IHandler ()
		{
			if (cb_writeToParcel_Landroid_os_Parcel_I == null)
				cb_writeToParcel_Landroid_os_Parcel_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_WriteToParcel_Landroid_os_Parcel_I);
			return cb_writeToParcel_Landroid_os_Parcel_I;
		}

		/// <summary>
		/// Called when Java writes a managed subclass instance to a Parcel, so an overridden
		/// WriteToParcel runs.
		/// </summary>
		static void n_WriteToParcel_Landroid_os_Parcel_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int native_p1)
		{
			global::Com.Braintreepayments.Api.Dropin.DropInRequest __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the target Parcel without taking ownership; the Java caller still owns it.
			global::Android.OS.Parcel p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The raw int flags from Java are cast straight to the ParcelableWriteFlags enum, so
			// any bit pattern is kept as it is.
			global::Android.OS.ParcelableWriteFlags p1 = (global::Android.OS.ParcelableWriteFlags) native_p1;
			// Returns nothing; whatever the managed method writes goes into the Parcel Java
			// supplied.
			__this.WriteToParcel (p0, p1);
		}
#pragma warning restore 0169

		/// <java-name>
		/// writeToParcel
		/// </java-name>
		[global::Android.Runtime.Register ("writeToParcel", "(Landroid/os/Parcel;I)V", "GetWriteToParcel_Landroid_os_Parcel_IHandler")]
		public virtual unsafe void WriteToParcel (global::Android.OS.Parcel p0, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags p1)
		{
			const string __id = "writeToParcel.(Landroid/os/Parcel;I)V";
			try {
				// Two stack slots hold the Parcel handle and the flags.
				var __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue ((int) p1);
				if (id_writeToParcel_Landroid_os_Parcel_I == IntPtr.Zero)
					id_writeToParcel_Landroid_os_Parcel_I = JNIEnv.GetMethodID (class_ref, "writeToParcel", "(Landroid/os/Parcel;I)V");

				// Calls writeToParcel virtually for a plain instance, or nonvirtually on the Java
				// base class for a subclass, so that a managed override calling base does not loop
				// back to itself.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_writeToParcel_Landroid_os_Parcel_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "writeToParcel", "(Landroid/os/Parcel;I)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached ID of the no-argument Java constructor, filled on the first plain construction.
		/// </summary>
		static IntPtr id_ctor;
		/// <summary>
		/// Cached ID of the Parcel-taking constructor, filled on its first plain construction.
		/// </summary>
		static IntPtr id_ctor_Landroid_os_Parcel_;
		/// <summary>
		/// Cached ID of writeToParcel, filled on the first call from a plain instance.
		/// </summary>
		static IntPtr id_writeToParcel_Landroid_os_Parcel_I;

		/// <java-name>
		/// CREATOR
		/// </java-name>
		[global::Android.Runtime.Register ("CREATOR")]
		public static global::Android.OS.IParcelableCreator Creator {
			get {
				// Looks up the static field ID once; the type descriptor names Parcelable$Creator,
				// the interface Java uses to rebuild instances from a Parcel.
				if (CREATOR_jfieldId == IntPtr.Zero)
					CREATOR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CREATOR", "Landroid/os/Parcelable$Creator;");
				// Each read gets the field's current value as a new local reference and wraps it
				// as IParcelableCreator; the wrapper takes ownership through TransferLocalRef.
				return global::Java.Lang.Object.GetObject<global::Android.OS.IParcelableCreator> (JNIEnv.GetStaticObjectField (class_ref, CREATOR_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
#pragma warning restore 1591

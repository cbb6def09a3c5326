using System;
using Android.App;
using Android.Runtime;
using Plugin.CurrentActivity;

namespace ObneRia.Droid
{
    [Application(AllowBackup = true, Icon = "@mipmap/ic_launcher", Debuggable = false, Label="@string/ApplicationName")]
    [MetaData("io.branch.sdk.TestMode", Value = "false")] // Set to "true" to use Branch_Test_Key. Set to "false" when you are ready to go live.
    [MetaData("io.branch.sdk.auto_link_disable", Value = "false")] // Set to "true" to disable auto link. Set to "false" to enable auto link.
    [MetaData("io.branch.sdk.BranchKey", Value = "BRANCH_LIVE_KEY_PLACEHOLDER")]
	public class ObneRiaApplication : Android.App.Application
	{
		/// <summary>
		/// JNI constructor that Android needs to create the application's managed instance.
		/// </summary>
		protected ObneRiaApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public override void OnCreate()
		{
			// CrossCurrentActivity is initialised before any activity starts, so the current
			// activity is tracked from the first screen. Branch is set up here too.
			base.OnCreate();
			CrossCurrentActivity.Current.Init(this);
			BranchXamarinSDK.BranchAndroid.GetAutoInstance(ApplicationContext);
		}
	}
}

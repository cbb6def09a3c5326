/*
 * Activity that, when created, parses the JSON object passed in the "BranchData" intent extra into
 * a string-keyed dictionary and logs each key and value to the console. Each message is also
 * appended, with a time stamp, to an in-memory string.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;

namespace ObneRia.Droid
{
    [Activity(Label = "BranchActivity")]
    public class BranchActivity : Activity
	{
		string logString = "";

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			LogMessage("Branch initialization completed: ");

			var branchData = JsonConvert.DeserializeObject<Dictionary<string, object>>(Intent.GetStringExtra("BranchData"));
			foreach (string name in branchData.Keys)
			{
				// The null-conditional prints an empty value for keys whose JSON value is null.
				LogMessage(name + " : " + branchData[name]?.ToString());
			}
		}

		void LogMessage(string message)
		{
			Console.WriteLine(message);
			logString = logString + DateTime.Now.ToLongTimeString() + "> " + message + "\n";
		}
	}
}

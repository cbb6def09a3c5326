using System;
using Android.Content;

namespace ObneRia.Droid
{
    /// <summary>
    /// Receives the "SMS_DELIVERED" broadcast of an invitation text and logs it.
    /// </summary>
    public class SMSDeliveredReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            Console.WriteLine("SMS delivered");
        }
    }
}

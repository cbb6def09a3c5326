using System;
using Android.Content;

namespace ObneRia.Droid
{
    /// <summary>
    /// Receives the "SMS_SENT" broadcast of an invitation text and logs it.
    /// </summary>
    public class SMSSentReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            Console.WriteLine("SMS sent");
        }
    }
}

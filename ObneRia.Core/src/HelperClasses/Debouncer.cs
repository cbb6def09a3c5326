using System;
using System.Threading;
using System.Threading.Tasks;

namespace ObneRia.Core.HelperClasses
{
    /// <summary>
    /// Runs only the last action handed in, once no new one came for the given milliseconds.
    /// </summary>
    public class Debouncer
    {
        readonly int milliseconds;
        CancellationTokenSource pending;

        public Debouncer(int milliseconds)
        {
            this.milliseconds = milliseconds;
        }

        public void Debouce(Action action)
        {
            var next = new CancellationTokenSource();
            Interlocked.Exchange(ref pending, next)?.Cancel();
            Task.Delay(milliseconds, next.Token).ContinueWith(t =>
            {
                if (!t.IsCanceled)
                {
                    action();
                }
            }, TaskScheduler.Default);
        }
    }
}

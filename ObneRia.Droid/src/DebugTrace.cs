/*
 * Provides the MvvmCross trace sink created by Setup. The Func and plain string overloads discard
 * their message without evaluating it.
 */
using System;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;

namespace ObneRia.Droid
{
    public class DebugTrace : IMvxTrace
    {
        #region IMvxTrace Members

        public void Trace(MvxTraceLevel level, string tag, Func<string> message)
        {
        }

        public void Trace(MvxTraceLevel level, string tag, string message)
        {
        }

        public void Trace(MvxTraceLevel level, string tag, string message, params object[] args)
        {
            try
            {
                
            }
            catch (FormatException)
            {
                // Traces again at Error level, passing the original level and message as format
                // arguments.
                Trace(MvxTraceLevel.Error, tag, "Exception during trace of {0} {1}", level, message);
            }
        }
        #endregion
    }
}

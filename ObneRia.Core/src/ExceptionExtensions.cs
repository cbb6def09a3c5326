/*
 * Extension helpers that log an exception to the error stream or show a dialog for it. Each
 * returns the same exception so the calls chain, as in e.Log().Display().
 */
using System;
using System.Threading.Tasks;

namespace ObneRia.Core
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Without a custom message, the third line of the output is left out.
        /// </summary>
        internal static Exception Log(this Exception ex, string customMessage = "")
        {
            if (string.IsNullOrEmpty(customMessage))
                Console.Error.WriteLine($"Source: {ex.Source} \n Message:{ex.Message}");
            else
                Console.Error.WriteLine($"Source: {ex.Source} \n Message:{ex.Message} \n CustomMessage:{customMessage}");
            return ex;
        }

        /// <summary>
        /// The exception's own text is not shown, only the given title and message, which are both
        /// empty by default.
        /// </summary>
        internal static Exception Display(this Exception ex, string title = "", string message = "")
        {
            DialogsUtility.Alert(title, message);
            return ex;
        }

        internal async static Task<Exception> DisplayAsync(this Exception ex, string title = "", string message = "")
        {
            await DialogsUtility.AlertAsync(title, message);
            return ex;
        }
    }
}

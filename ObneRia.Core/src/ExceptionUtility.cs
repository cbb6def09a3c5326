/*
 * Writes an exception's source, message and optional custom message to the error stream in the
 * same format as the Log extension, but returns nothing.
 */
using System;

namespace ObneRia.Core
{
    public static class ExceptionUtility
    {
        public static void Log(Exception ex, string customMessage = "") 
        {
			if (string.IsNullOrEmpty(customMessage))
                Console.Error.WriteLine($"Source: {ex.Source} \n Message:{ex.Message}");
            else
                Console.Error.WriteLine($"Source: {ex.Source} \n Message:{ex.Message} \n CustomMessage:{customMessage}");
        }
    }
}

using System.Collections.Generic;

namespace ObneRia.Core.HelperClasses
{
    /// <summary>
    /// Parameters sent with every analytics event: where this session and the install came from.
    /// </summary>
    public static class AnalyticsUtility
    {
        /// <summary>
        /// Adds the common parameters to the given properties (a new dictionary when null) and
        /// returns them; keys the caller already set are kept.
        /// </summary>
        public static Dictionary<string, string> AddCommonAnalyticsParameters(Dictionary<string, string> eventProperties)
        {
            if (eventProperties == null)
            {
                eventProperties = new Dictionary<string, string>();
            }
            AddIfMissing(eventProperties, "SessionSource", SessionInfo.Source);
            AddIfMissing(eventProperties, "SessionSourceLink", SessionInfo.SourceLink);
            AddIfMissing(eventProperties, "InstallSource", InstallInfo.Source);
            return eventProperties;
        }

        static void AddIfMissing(Dictionary<string, string> eventProperties, string key, string value)
        {
            if (!string.IsNullOrEmpty(value) && !eventProperties.ContainsKey(key))
            {
                eventProperties.Add(key, value);
            }
        }
    }
}

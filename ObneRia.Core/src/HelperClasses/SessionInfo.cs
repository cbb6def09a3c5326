namespace ObneRia.Core.HelperClasses
{
    /// <summary>
    /// Facts about the running session, kept in memory only. CurrentOS starts as Android, the
    /// default of OS.
    /// </summary>
    public static class SessionInfo
    {
        public static OS CurrentOS { get; set; }

        /// <summary>
        /// Where this session came from, "Organic" when not from a link.
        /// </summary>
        public static string Source { get; set; }
        public static string SourceLink { get; set; }
        public static bool IsFirstSession { get; set; }
    }
}

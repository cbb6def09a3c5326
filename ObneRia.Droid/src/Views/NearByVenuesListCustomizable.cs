namespace ObneRia.Droid.Views
{
    /// <summary>
    /// The customization keys of the nearby venues list; general_setting styles the whole row.
    /// </summary>
    public static class NearByVenuesListCustomizable
    {
        public const string general_setting = "general_setting";
    }
}

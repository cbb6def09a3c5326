/*
 * Maps names of US states, the District of Columbia, Puerto Rico and Canadian provinces and
 * territories to two-letter postal codes through one static dictionary. GetStateByName trims the
 * input, looks it up, and otherwise returns what it was given.
 */
using System;
using System.Collections.Generic;

namespace ObneRia.Core.HelperClasses
{
    /// <summary>
    /// Turns a US state or Canadian province name into its postal abbreviation, e.g. "Texas" gives
    /// "TX"; case is ignored and a name not listed comes back unchanged.
    /// </summary>
    public static class StateNameShortener
    {
        /// <summary>
        /// OrdinalIgnoreCase makes "texas", "TEXAS" and "Texas" the same key. Keys must stay unique
        /// under that comparison, or the collection initializer's Add throws on a duplicate and the
        /// type fails to initialise for every call.
        /// </summary>
        static readonly Dictionary<string, string> abbreviations = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "Alabama", "AL" }, { "Alaska", "AK" }, { "Arizona", "AZ" }, { "Arkansas", "AR" },
            { "California", "CA" }, { "Colorado", "CO" }, { "Connecticut", "CT" }, { "Delaware", "DE" },
            { "District of Columbia", "DC" }, { "Florida", "FL" }, { "Georgia", "GA" }, { "Hawaii", "HI" },
            { "Idaho", "ID" }, { "Illinois", "IL" }, { "Indiana", "IN" }, { "Iowa", "IA" },
            { "Kansas", "KS" }, { "Kentucky", "KY" }, { "Louisiana", "LA" }, { "Maine", "ME" },
            { "Maryland", "MD" }, { "Massachusetts", "MA" }, { "Michigan", "MI" }, { "Minnesota", "MN" },
            { "Mississippi", "MS" }, { "Missouri", "MO" }, { "Montana", "MT" }, { "Nebraska", "NE" },
            { "Nevada", "NV" }, { "New Hampshire", "NH" }, { "New Jersey", "NJ" }, { "New Mexico", "NM" },
            { "New York", "NY" }, { "North Carolina", "NC" }, { "North Dakota", "ND" }, { "Ohio", "OH" },
            { "Oklahoma", "OK" }, { "Oregon", "OR" }, { "Pennsylvania", "PA" }, { "Rhode Island", "RI" },
            { "South Carolina", "SC" }, { "South Dakota", "SD" }, { "Tennessee", "TN" }, { "Texas", "TX" },
            { "Utah", "UT" }, { "Vermont", "VT" }, { "Virginia", "VA" }, { "Washington", "WA" },
            { "West Virginia", "WV" }, { "Wisconsin", "WI" }, { "Wyoming", "WY" }, { "Puerto Rico", "PR" },
            { "Alberta", "AB" }, { "British Columbia", "BC" }, { "Manitoba", "MB" }, { "New Brunswick", "NB" },
            { "Newfoundland and Labrador", "NL" }, { "Nova Scotia", "NS" }, { "Northwest Territories", "NT" },
            { "Nunavut", "NU" }, { "Ontario", "ON" }, { "Prince Edward Island", "PE" }, { "Quebec", "QC" },
            { "Saskatchewan", "SK" }, { "Yukon", "YT" },
        };

        public static string GetStateByName(string stateName)
        {
            // The null check avoids calling Trim on null. Trimming lets " Ohio " match, but only
            // the lookup uses the trimmed text.
            if (stateName != null && abbreviations.TryGetValue(stateName.Trim(), out var abbreviation))
            {
                // The code comes back as listed, in upper case, whatever case the input had.
                return abbreviation;
            }
            // Unmatched input is returned as passed and not trimmed, so " Ohioo " stays " Ohioo "
            // and null stays null.
            return stateName;
        }
    }
}

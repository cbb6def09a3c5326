/*
 * Describes a startup screen from JSON. It has primary and secondary text with color, size, weight
 * and alignment, two styled buttons that each carry a command string, a close button, an image URL
 * and a background color. Colors, weights, alignments and commands all arrive as plain strings and
 * are not interpreted here.
 */
using Newtonsoft.Json;
using SQLite;

namespace ObneRia.Core.Models
{
    public class StartupView
    {
        [JsonProperty("primaryText")]
        public string PrimaryText { get; set; }

        [JsonProperty("primaryTextColor")]
        public string PrimaryTextColor { get; set; }

        [JsonProperty("primaryTextSize")]
        public int PrimaryTextSize { get; set; }

        [JsonProperty("primaryTextWeight")]
        public string PrimaryTextWeight { get; set; }

        [JsonProperty("primaryTextAlignment")]
        public string PrimaryTextAlignment { get; set; }

        /// <summary>
        /// Button commands are opaque strings, and acting on them is left to whatever reads this
        /// object.
        /// </summary>
        [JsonProperty("primaryButtonCommand")]
        public string PrimaryButtonCommand { get; set; }

        [JsonProperty("primaryButtonText")]
        public string PrimaryButtonText { get; set; }

        [JsonProperty("primaryButtonColor")]
        public string PrimaryButtonColor { get; set; }

        [JsonProperty("primaryButtonTextColor")]
        public string PrimaryButtonTextColor { get; set; }

        /// <summary>
        /// Corner radii are typed long, while border widths and text sizes are int.
        /// </summary>
        [JsonProperty("primaryButtonCornerRadius")]
        public long PrimaryButtonCornerRadius { get; set; }

        [JsonProperty("primaryButtonBorderWidth")]
        public int PrimaryButtonBorderWidth { get; set; }

        [JsonProperty("primaryButtonBorderColor")]
        public string PrimaryButtonBorderColor { get; set; }

        [JsonProperty("secondaryText")]
        public string SecondaryText { get; set; }

        [JsonProperty("secondaryTextColor")]
        public string SecondaryTextColor { get; set; }

        /// <summary>
        /// This secondary button field sits among the text fields, but Json.NET binds by key name,
        /// so member order does not affect parsing.
        /// </summary>
        [JsonProperty("secondaryButtonCornerRadius")]
        public long SecondaryButtonCornerRadius { get; set; }

        [JsonProperty("secondaryTextSize")]
        public int SecondaryTextSize { get; set; }

        [JsonProperty("secondaryTextWeight")]
        public string SecondaryTextWeight { get; set; }

        [JsonProperty("secondaryTextAlignment")]
        public string SecondaryTextAlignment { get; set; }

        [JsonProperty("secondaryButtonText")]
        public string SecondaryButtonText { get; set; }

        [JsonProperty("secondaryButtonTextColor")]
        public string SecondaryButtonTextColor { get; set; }

        [JsonProperty("secondaryButtonColor")]
        public string SecondaryButtonColor { get; set; }

        [JsonProperty("secondaryButtonCommand")]
        public string SecondaryButtonCommand { get; set; }

        [JsonProperty("secondaryButtonBorderWidth")]
        public int SecondaryButtonBorderWidth { get; set; }

        [JsonProperty("secondaryButtonBorderColor")]
        public string SecondaryButtonBorderColor { get; set; }

        /// <summary>
        /// The close button has only text, text color and command, with no color, radius or border
        /// settings.
        /// </summary>
        [JsonProperty("closeButtonText")]
        public string CloseButtonText { get; set; }

        [JsonProperty("closeButtonTextColor")]
        public string CloseButtonTextColor { get; set; }

        [JsonProperty("closeButtonCommand")]
        public string CloseButtonCommand { get; set; }

        /// <summary>
        /// ImageUrl is kept as a string and is not validated.
        /// </summary>
        [JsonProperty("imageUrl")]
        public string ImageUrl { get; set; }

        [JsonProperty("backgroundColor")]
        public string BackgroundColor { get; set; }
    }
}

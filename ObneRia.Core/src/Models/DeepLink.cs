/*
 * JSON payload of an opened deep link. The keys keep their ~, $ and + prefixes, so each property
 * is bound by JsonProperty. The $og_ keys carry the Open Graph title, description and image.
 */
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
	public class DeepLink
	{
		[JsonProperty("~referring_link")]
		public string ReferralLink {
			get;
			set;
		}

		[JsonProperty("$og_title")]
		public string LinkTitle
		{
			get;
			set;
		}

		[JsonProperty("$og_description")]
		public string LinkDescription
		{
			get;
			set;
		}

		[JsonProperty("$og_image_url")]
		public string LinkImage
		{
			get;
			set;
		}

		[JsonProperty("+is_first_session")]
		public bool IsFirstSession
		{
			get;
			set;
		}

		[JsonProperty("+match_guaranteed")]
		public bool IsMatchGuaranteed
		{
			get;
			set;
		}

		[JsonProperty("+clicked_branch_link")]
		public bool FromLink
		{
			get;
			set;
		}

		[JsonProperty("source")]
		public string Source
		{
			get;
			set;
		}
	}
}

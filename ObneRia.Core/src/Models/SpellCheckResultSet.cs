using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
	public class SpellCheckResultSet
	{
		/// <summary>
		/// Private, but Json.NET still fills both lists because of JsonProperty; code outside the
		/// class cannot read them.
		/// </summary>
		[JsonProperty("suggestions")]
		private List<string> Suggestions { get; set; }

		[JsonProperty("corrections")]
		private List<SpellCheckCorrection> Corrections { get; set; }

		public SpellCheckResultSet()
		{
		}
	}
}

/*
 * Pairs one input value with its list of suggested replacement values, both read from JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
	public class SpellCheckCorrection
	{
		[JsonProperty("inputValue")]
		public string InputValue { get; set; }

		[JsonProperty("suggestedValues")]
		public List<string> SuggestedValues { get; set; }

		public SpellCheckCorrection()
		{
		}
	}
}

/*
 * Newtonsoft.Json targets for a payload with a description block and a data object; Data maps each
 * JSON key under data to a value and anomaly pair, both read as strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Authenticate.Models
{
	public class YoutubeEmbedModel
	{
		[JsonProperty("description")]
		public Description Description { get; set; }

		[JsonProperty("data")]
		public Dictionary<string, Datum> Data { get; set; }
	}

	public class Datum
	{
		[JsonProperty("value")]
		public string Value { get; set; }

		[JsonProperty("anomaly")]
		public string Anomaly { get; set; }
	}

	public class Description
	{
		[JsonProperty("title")]
		public string Title { get; set; }

		[JsonProperty("units")]
		public string Units { get; set; }

		[JsonProperty("base_period")]
		public string BasePeriod { get; set; }
	}
}

/*
 * Holds a page name and a two-level, string-keyed dictionary of customizable objects, persisted in
 * SQLite through the CustomizableObjectsBlobbed text column. While the dictionary is null, the
 * getter deserializes it from that column and then caches it.
 */
using SQLite;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLiteNetExtensions.Attributes;

namespace ObneRia.Core.Models
{
    public class CustomizableUIObjectsResponse
    {
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }
		[JsonProperty("pageName")]
        public string PageName { get; set; }
        [JsonIgnore]
        Dictionary<string, Dictionary<string, object>> customizableObjects { get; set; }
		[TextBlob("CustomizableObjectsBlobbed")]
		[JsonProperty("customizableObjects")]
        public Dictionary<string, Dictionary<string, object>> CustomizableObjects { 
            get {
                // Deserialization runs only when nothing is cached and the blob holds text, with
                // the serializer set to ignore missing members and null values. An empty blob
                // leaves the result null.
                if (customizableObjects == null && !string.IsNullOrEmpty(CustomizableObjectsBlobbed)) {
                    customizableObjects = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, object>>>(CustomizableObjectsBlobbed, new JsonSerializerSettings { MissingMemberHandling = MissingMemberHandling.Ignore, NullValueHandling = NullValueHandling.Ignore });
                }
                return customizableObjects;
            }
            set {
                customizableObjects = value;
            }
        }
		[JsonIgnore]
		public string CustomizableObjectsBlobbed { get; set; }
    }
}

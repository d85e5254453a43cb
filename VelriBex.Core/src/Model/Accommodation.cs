/*
 * Holds an accommodation record that Json.NET reads from JSON. Each property is bound to the JSON
 * key named in its attribute, and a read-only AddressString gives display text built from the
 * nested Address.
 */
namespace VelriBex.Model
{
    using Newtonsoft.Json;

    public class Accommodation
    {
        [JsonProperty("guid")]
        public string Id { get; set; }

        [JsonProperty("naam")]
        public string Name { get; set; }

        [JsonProperty("adres")]
        public Address Address { get; set; }

        [JsonProperty("telefoon")]
        public string PhoneNr { get; set; }

        [JsonProperty("website")]
        public string WebSite { get; set; }

        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// JsonIgnore keeps this property out of the JSON. It throws NullReferenceException when
        /// Address is null.
        /// </summary>
        [JsonIgnore]
        public string AddressString
        {
            get
            {
                return this.Address.ToString();
            }
        }
    }
}

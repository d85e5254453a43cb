/*
 * Holds a postal address that Json.NET binds from JSON, and formats it as text for
 * Accommodation.AddressString.
 */
namespace VelriBex.Model
{
    using Newtonsoft.Json;

    public class Address
    {
        [JsonProperty("straat")]
        public string Street { get; set; }

        [JsonProperty("huisNr")]
        public string HouseNr { get; set; }

        [JsonProperty("huisNrToev")]
        public string AddHouseNr { get; set; }

        [JsonProperty("postcode")]
        public string PostalCode { get; set; }

        [JsonProperty("plaats")]
        public string Place { get; set; }

        [JsonProperty("land")]
        public string Country { get; set; }

        /// <summary>
        /// Builds three lines: street and house number, then postal code and place, then country,
        /// e.g. "Main 5 \n1000 Town \nX". Null parts print as empty text.
        /// </summary>
        public override string ToString()
        {
            return $"{this.Street} {this.HouseNr} \n{this.PostalCode} {this.Place} \n{this.Country}";
        }
    }
}

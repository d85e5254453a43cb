// Stand-in for Xamarin.Essentials.Geocoding: addresses are answered from a small table of
// Belgian towns and cities, matched on the town's name (Dutch or French) found in the address,
// case-insensitive. An address naming no known town gives an empty list; offline it fails.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Holds only latitude and longitude; the Xamarin.Essentials Location also has altitude,
    /// accuracy and a timestamp, among others.
    /// </summary>
    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public static class Geocoding
    {
        private static readonly (string[] Names, double Latitude, double Longitude)[] Places =
        {
            (new[] { "Antwerpen", "Anvers", "Antwerp" }, 51.2194, 4.4025),
            (new[] { "Gent", "Gand", "Ghent" }, 51.0543, 3.7174),
            (new[] { "Brugge", "Bruges" }, 51.2093, 3.2247),
            (new[] { "Brussel", "Bruxelles", "Brussels" }, 50.8503, 4.3517),
            (new[] { "Leuven", "Louvain" }, 50.8798, 4.7005),
            (new[] { "Mechelen", "Malines" }, 51.0259, 4.4776),
            (new[] { "Hasselt" }, 50.9307, 5.3325),
            (new[] { "Genk" }, 50.9650, 5.5000),
            (new[] { "Kortrijk", "Courtrai" }, 50.8279, 3.2649),
            (new[] { "Oostende", "Ostende" }, 51.2154, 2.9287),
            (new[] { "Aalst", "Alost" }, 50.9378, 4.0403),
            (new[] { "Sint-Niklaas" }, 51.1650, 4.1437),
            (new[] { "Sint-Truiden" }, 50.8166, 5.1866),
            (new[] { "Roeselare" }, 50.9469, 3.1227),
            (new[] { "Turnhout" }, 51.3227, 4.9447),
            (new[] { "Lier" }, 51.1315, 4.5704),
            (new[] { "Herentals" }, 51.1766, 4.8357),
            (new[] { "Geel" }, 51.1617, 4.9900),
            (new[] { "Mol" }, 51.1916, 5.1160),
            (new[] { "Dendermonde" }, 51.0286, 4.1014),
            (new[] { "Lokeren" }, 51.1036, 3.9931),
            (new[] { "Ninove" }, 50.8283, 4.0250),
            (new[] { "Vilvoorde" }, 50.9281, 4.4245),
            (new[] { "Halle" }, 50.7339, 4.2345),
            (new[] { "Tienen", "Tirlemont" }, 50.8074, 4.9378),
            (new[] { "Diest" }, 50.9890, 5.0508),
            (new[] { "Tongeren", "Tongres" }, 50.7806, 5.4640),
            (new[] { "Ieper", "Ypres" }, 50.8503, 2.8853),
            (new[] { "Waregem" }, 50.8883, 3.4253),
            (new[] { "Deinze" }, 50.9833, 3.5266),
            (new[] { "Eeklo" }, 51.1872, 3.5565),
            (new[] { "Brasschaat" }, 51.2917, 4.4917),
            (new[] { "Schoten" }, 51.2521, 4.5023),
            (new[] { "Kapellen" }, 51.3133, 4.4333),
            (new[] { "Boom" }, 51.0922, 4.3667),
            (new[] { "Beveren" }, 51.2124, 4.2563),
            (new[] { "Wetteren" }, 51.0057, 3.8834),
            (new[] { "Zottegem" }, 50.8692, 3.8106),
            (new[] { "Oudenaarde", "Audenarde" }, 50.8453, 3.6092),
            (new[] { "Knokke-Heist" }, 51.3500, 3.2667),
            (new[] { "Beringen" }, 51.0490, 5.2260),
            (new[] { "Lommel" }, 51.2300, 5.3130),
            (new[] { "Maaseik" }, 51.0980, 5.7850),
            (new[] { "Leopoldsburg" }, 51.1170, 5.2580),
            (new[] { "Luik", "Liège", "Liege" }, 50.6326, 5.5797),
            (new[] { "Namen", "Namur" }, 50.4674, 4.8720),
            (new[] { "Charleroi" }, 50.4108, 4.4446),
            (new[] { "Bergen", "Mons" }, 50.4542, 3.9567),
            (new[] { "Waver", "Wavre" }, 50.7177, 4.6110),
            (new[] { "Doornik", "Tournai" }, 50.6056, 3.3878),
            (new[] { "Aarlen", "Arlon" }, 49.6833, 5.8167),
            (new[] { "Verviers" }, 50.5891, 5.8623),
            (new[] { "Eupen" }, 50.6300, 6.0300),
        };

        /// <summary>
        /// The place whose name stands as a whole word in the address; the longest name wins, so
        /// "Sint-Niklaas" is not taken for another town. Without network the phone's geocoder fails,
        /// as Android's does.
        /// </summary>
        public static Task<IEnumerable<Location>> GetLocationsAsync(string address)
        {
            if (StandInSettings.Offline)
            {
                // Thrown at the call itself, before any task exists, so a caller sees it before
                // awaiting; in Xamarin.Essentials the platform failure reaches the caller through
                // the returned task.
                throw new System.IO.IOException("Service not Available");
            }
            // A null address gives an empty list here, where Xamarin.Essentials throws
            // ArgumentNullException.
            var match = string.IsNullOrWhiteSpace(address)
                ? default
                : Places.SelectMany(place => place.Names.Select(name => (Name: name, Place: place)))
                    .Where(x => Regex.IsMatch(address, @"(?<![\p{L}\d-])" + Regex.Escape(x.Name) + @"(?![\p{L}\d-])", RegexOptions.IgnoreCase))
                    .OrderByDescending(x => x.Name.Length)
                    .FirstOrDefault();

            IEnumerable<Location> locations = match.Name == null
                ? new List<Location>()
                : new List<Location> { new Location(match.Place.Latitude, match.Place.Longitude) };
            return Task.FromResult(locations);
        }
    }
}

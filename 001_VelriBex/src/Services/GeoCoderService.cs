using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VelriBex.Core.Services;
using Xamarin.Essentials;

namespace VelriBex.Services
{
    public class GeoCoderService : IGeoCoderService
    {
        /// <summary>
        /// Returns latitude and longitude as strings from the first geocoding match. When nothing
        /// is found it returns a fixed coordinate pair instead of null.
        /// </summary>
        public async Task<Tuple<string, string>> GetCoordinates(string address)
        {
            IEnumerable<Location> locations = await Geocoding.GetLocationsAsync(address);
            if (locations != null && locations.Any())
            {
                return new Tuple<string, string>(locations.First().Latitude.ToString(), locations.First().Longitude.ToString());
            }
            //Antwerpen breedte lengte
            return new Tuple<string, string>("51.13", "4.25");
        }
    }
}

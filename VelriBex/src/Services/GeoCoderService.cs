using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VelriBex.Core.Services;
using Xamarin.Essentials;

namespace VelriBex.Services
{
    public class GeoCoderService : IGeoCoderService
    {
        /// <summary>
        /// Returns latitude and longitude as strings (with a decimal point) from the first geocoding
        /// match. When nothing is found, or geocoding fails (no network), it returns a fixed
        /// coordinate pair instead of null.
        /// </summary>
        public async Task<Tuple<string, string>> GetCoordinates(string address)
        {
            IEnumerable<Location> locations = null;
            try
            {
                locations = await Geocoding.GetLocationsAsync(address);
            }
            catch (Exception)
            {
            }
            if (locations != null && locations.Any())
            {
                return new Tuple<string, string>(locations.First().Latitude.ToString(CultureInfo.InvariantCulture), locations.First().Longitude.ToString(CultureInfo.InvariantCulture));
            }
            //Antwerpen breedte lengte
            return new Tuple<string, string>("51.13", "4.25");
        }
    }
}

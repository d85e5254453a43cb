/*
 * Opens driving directions to a coordinate by building a Google Maps directions URL and starting a
 * view intent for it.
 */
using System;
using Android.Content;
using Android.Net;
using VelriBex.Core.Model;
using VelriBex.Core.Services;
using Forms = Xamarin.Forms.Forms;
using Uri = Android.Net.Uri;

namespace VelriBex.Droid.Services
{
    public class MapsService : IMapsService
    {
        public void OpenMaps(string latitude, string longitude)
        {
            string directions = "https://www.google.com/maps/dir/?api=1&destination=";

            // Turns decimal commas into points, so "51,05" becomes "51.05", keeping the comma free
            // to separate latitude from longitude.
            string lat = latitude.Replace(',', '.');
            string lng = longitude.Replace(',', '.');

            Uri uri = Uri.Parse($"{directions}{lat},{lng}&travelmode=driving");

            Intent intent = new Intent(Intent.ActionView, uri);

            Forms.Context.StartActivity(intent);
        }
    }
}

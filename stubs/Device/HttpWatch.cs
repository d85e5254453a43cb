// Part of the stand-in phone: counts the app's HTTP requests in flight (through .NET's
// "System.Net.Http" activity source), so the phone waits for answers before it prints the screen;
// and takes the network away while the phone is offline.
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Threading;
using Xamarin.Essentials;

namespace VelriBex.StandInPhone
{
    public static class HttpWatch
    {
        static int _inFlight;
        static ActivityListener _listener;

        public static int InFlight => Volatile.Read(ref _inFlight);

        public static void Start()
        {
            if (_listener != null)
                return;
            _listener = new ActivityListener
            {
                ShouldListenTo = source => source.Name == "System.Net.Http",
                Sample = (ref ActivityCreationOptions<ActivityContext> options) => ActivitySamplingResult.AllData,
                ActivityStarted = activity => Interlocked.Increment(ref _inFlight),
                ActivityStopped = activity => Interlocked.Decrement(ref _inFlight)
            };
            ActivitySource.AddActivityListener(_listener);
            HttpClient.DefaultProxy = new PhoneNetwork();
        }

        /// <summary>
        /// While StandInSettings.Offline, the app's requests go to a closed port of this machine and
        /// fail as they do without network (HttpRequestException).
        /// </summary>
        sealed class PhoneNetwork : IWebProxy
        {
            static readonly Uri Nowhere = new Uri("http://127.0.0.1:9");

            public ICredentials Credentials { get; set; }

            public Uri GetProxy(Uri destination) => Nowhere;

            public bool IsBypassed(Uri host) => !StandInSettings.Offline;
        }
    }
}

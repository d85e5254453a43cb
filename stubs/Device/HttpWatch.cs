// Part of the stand-in phone: counts the app's HTTP requests in flight (through .NET's
// "System.Net.Http" activity source), so the phone waits for answers before it prints the screen.
using System.Diagnostics;
using System.Threading;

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
        }
    }
}

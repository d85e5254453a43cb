using System.Diagnostics;
using VelriBex.Core.Services;

namespace VelriBex.Droid.Services
{
    /// <summary>
    /// Writes the app's log lines to the debug output (logcat on a device), tagged with the app name.
    /// </summary>
    public class LogService : ILogService
    {
        public void Log(string input)
        {
            Debug.WriteLine(input, "VelriBex");
        }
    }
}

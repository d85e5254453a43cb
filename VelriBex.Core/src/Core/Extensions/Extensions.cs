using System;
using System.Globalization;
using System.Linq;

namespace VelriBex.Core.Extensions
{
    /// <summary>
    /// Display helpers: Dutch placeholders for missing values, and the date and number formats
    /// the league feed and the CMS use.
    /// </summary>
    public static class Extensions
    {
        private const string NoInformation = "Geen informatie gevonden.";

        /// <summary>
        /// The value, or "Geen informatie gevonden." when it is null or empty.
        /// </summary>
        public static string CheckNull(this string value)
        {
            return string.IsNullOrEmpty(value) ? NoInformation : value;
        }

        /// <summary>
        /// The value, or "Geen {label} gevonden." when it is null or empty.
        /// </summary>
        public static string CheckIfNull(this string value, string label)
        {
            return string.IsNullOrEmpty(value) ? $"Geen {label} gevonden." : value;
        }

        /// <summary>
        /// The referees (officials) joined with ", ", or a placeholder when there are none.
        /// </summary>
        public static string CheckIfOffNull(this string[] values)
        {
            var names = values?.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
            return names == null || names.Count == 0 ? "Geen scheidsrechters gevonden." : string.Join(", ", names);
        }

        /// <summary>
        /// The feed's date (dd-MM-yyyy), or 01-01-0001 when it is null or empty, so it can always
        /// be parsed.
        /// </summary>
        public static string CheckIfDateNull(this string date)
        {
            return string.IsNullOrEmpty(date) ? DateTime.MinValue.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture) : date;
        }

        /// <summary>
        /// With shortFormat, the feed's date format dd-MM-yyyy (to compare with Game.Date);
        /// otherwise a date with the month's name, e.g. "05 maart 2024", which DateTime.Parse
        /// reads back in the same culture.
        /// </summary>
        public static string ToFormattedString(this DateTime date, bool shortFormat = false)
        {
            return shortFormat
                ? date.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture)
                : date.ToString("dd MMMM yyyy");
        }

        /// <summary>
        /// A start time such as "19.30" as the number 19.3 (for sorting); 0 when it is not a number.
        /// </summary>
        public static double ToDouble(this string value)
        {
            return double.TryParse(value?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var result)
                ? result
                : 0;
        }

        /// <summary>
        /// A Unix timestamp in seconds as the local date and time; the start of the Unix epoch when
        /// it is null or not a number.
        /// </summary>
        public static DateTime UnixTimeStampToDateTime(this string timeStamp)
        {
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return double.TryParse(timeStamp, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds)
                ? epoch.AddSeconds(seconds).ToLocalTime()
                : epoch.ToLocalTime();
        }
    }
}

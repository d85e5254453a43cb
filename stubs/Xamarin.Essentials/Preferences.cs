// Stand-in for Xamarin.Essentials.Preferences: the values are kept in a JSON file in the phone's
// data folder (StandInSettings.DataFolder), so they survive a restart of the app.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Only string and bool values; the library also has int, long, double, float and DateTime
    /// overloads, plus Remove and ContainsKey.
    /// </summary>
    public static class Preferences
    {
        private static readonly object Gate = new object();

        private static string FilePath => Path.Combine(StandInSettings.DataFolder, "preferences.json");

        public static string Get(string key, string defaultValue)
        {
            return Read().TryGetValue(key, out var value) && value.ValueKind == JsonValueKind.String
                ? value.GetString()
                : defaultValue;
        }

        public static bool Get(string key, bool defaultValue)
        {
            return Read().TryGetValue(key, out var value)
                   && (value.ValueKind == JsonValueKind.True || value.ValueKind == JsonValueKind.False)
                ? value.GetBoolean()
                : defaultValue;
        }

        /// <summary>
        /// As on the phone, setting a null string removes the key.
        /// </summary>
        public static void Set(string key, string value)
        {
            Update(values =>
            {
                if (value == null)
                {
                    values.Remove(key);
                }
                else
                {
                    values[key] = JsonSerializer.SerializeToElement(value);
                }
            });
        }

        public static void Set(string key, bool value)
        {
            Update(values => values[key] = JsonSerializer.SerializeToElement(value));
        }

        public static void Clear()
        {
            Update(values => values.Clear());
        }

        private static Dictionary<string, JsonElement> Read()
        {
            lock (Gate)
            {
                if (!File.Exists(FilePath))
                {
                    return new Dictionary<string, JsonElement>();
                }
                return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                       ?? new Dictionary<string, JsonElement>();
            }
        }

        private static void Update(System.Action<Dictionary<string, JsonElement>> change)
        {
            lock (Gate)
            {
                var values = Read();
                change(values);
                Directory.CreateDirectory(StandInSettings.DataFolder);
                File.WriteAllText(FilePath, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
            }
        }
    }
}

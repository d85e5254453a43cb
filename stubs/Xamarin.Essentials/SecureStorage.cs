// Stand-in for Xamarin.Essentials.SecureStorage: as on Android, each value is encrypted (AES) with a
// key that only the phone keeps (securestorage.key in its data folder, in place of the Android
// KeyStore) and stored apart from Preferences (securestorage.json), so Preferences.Clear leaves it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        private static readonly object Gate = new object();

        private static string FilePath => Path.Combine(StandInSettings.DataFolder, "securestorage.json");

        private static string KeyPath => Path.Combine(StandInSettings.DataFolder, "securestorage.key");

        public static Task<string> GetAsync(string key)
        {
            lock (Gate)
            {
                if (!Read().TryGetValue(key, out var stored))
                {
                    return Task.FromResult<string>(null);
                }
                var bytes = Convert.FromBase64String(stored);
                using var aes = Aes.Create();
                aes.Key = Key();
                // If the key file is lost or changed, decryption here throws
                // CryptographicException or gives garbled text; on Android, Xamarin.Essentials
                // removes an entry it cannot decrypt and returns null.
                return Task.FromResult(Encoding.UTF8.GetString(aes.DecryptCbc(bytes.AsSpan(16), bytes.AsSpan(0, 16))));
            }
        }

        /// <summary>
        /// As on the phone, a null value is refused.
        /// </summary>
        public static Task SetAsync(string key, string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            lock (Gate)
            {
                using var aes = Aes.Create();
                aes.Key = Key();
                var encrypted = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
                var values = Read();
                values[key] = Convert.ToBase64String([.. aes.IV, .. encrypted]);
                Write(values);
            }
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            lock (Gate)
            {
                var values = Read();
                var removed = values.Remove(key);
                Write(values);
                return removed;
            }
        }

        private static byte[] Key()
        {
            if (!File.Exists(KeyPath))
            {
                Directory.CreateDirectory(StandInSettings.DataFolder);
                File.WriteAllBytes(KeyPath, RandomNumberGenerator.GetBytes(32));
            }
            return File.ReadAllBytes(KeyPath);
        }

        private static Dictionary<string, string> Read()
        {
            return File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        private static void Write(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(StandInSettings.DataFolder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }
}

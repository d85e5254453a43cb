// Stand-in for Xam.Plugin.Media's CrossMedia: the phone has no camera or photo library here, so
// picking or taking a photo writes a fresh PNG image into the phone's data folder
// (StandInSettings.DataFolder/Pictures) and returns it. PhotoSize.Small gives a quarter-size image,
// as the plugin resizes to 25%.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;

namespace Plugin.Media
{
    public class CrossMedia
    {
        private const int FullWidth = 640;
        private const int FullHeight = 480;

        public static CrossMedia Current { get; } = new CrossMedia();

        /// <summary>
        /// Unlike the plugin, which opens the phone's photo picker and gives null when the user
        /// cancels, this stub never asks the user and always returns a newly written PNG image;
        /// CompressionQuality is ignored here.
        /// </summary>
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            return Task.FromResult(Write("library", options?.PhotoSize ?? PhotoSize.Full));
        }

        /// <summary>
        /// As with picking, no camera opens and there is no cancel that yields null: every call
        /// writes and returns a generated gradient image.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            return Task.FromResult(Write("camera", options?.PhotoSize ?? PhotoSize.Full));
        }

        private static MediaFile Write(string source, PhotoSize size)
        {
            var scale = size == PhotoSize.Small ? 4 : 1;
            var folder = Path.Combine(StandInSettings.DataFolder, "Pictures");
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, $"{source}_{DateTime.Now:yyyyMMdd_HHmmss_fff}.png");
            File.WriteAllBytes(path, Png(FullWidth / scale, FullHeight / scale, source == "camera"));
            return new MediaFile(path);
        }

        /// <summary>
        /// An RGB PNG with a diagonal colour gradient (warm for the camera, cool for the library).
        /// </summary>
        private static byte[] Png(int width, int height, bool warm)
        {
            var raw = new byte[height * (width * 3 + 1)];
            for (int y = 0, i = 0; y < height; y++)
            {
                raw[i++] = 0; // no filter
                for (int x = 0; x < width; x++)
                {
                    var shade = (byte)(255 * (x + y) / (width + height));
                    raw[i++] = warm ? (byte)255 : shade;
                    raw[i++] = (byte)(255 - shade);
                    raw[i++] = warm ? shade : (byte)255;
                }
            }

            byte[] compressed;
            using (var buffer = new MemoryStream())
            {
                using (var zlib = new ZLibStream(buffer, CompressionLevel.Optimal))
                {
                    zlib.Write(raw, 0, raw.Length);
                }
                compressed = buffer.ToArray();
            }

            using var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8; // bit depth
            header[9] = 2; // colour type RGB
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", compressed);
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        private static void Chunk(Stream png, string type, byte[] data)
        {
            var length = new byte[4];
            WriteBigEndian(length, 0, (uint)data.Length);
            png.Write(length);
            var typeAndData = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(typeAndData, 0);
            data.CopyTo(typeAndData, 4);
            png.Write(typeAndData);
            var crc = new byte[4];
            WriteBigEndian(crc, 0, Crc32(typeAndData));
            png.Write(crc);
        }

        private static uint Crc32(byte[] bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            return ~crc;
        }

        private static void WriteBigEndian(byte[] target, int offset, uint value)
        {
            target[offset] = (byte)(value >> 24);
            target[offset + 1] = (byte)(value >> 16);
            target[offset + 2] = (byte)(value >> 8);
            target[offset + 3] = (byte)value;
        }
    }
}

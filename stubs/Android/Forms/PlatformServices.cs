// Stand-in for the services Xamarin.Forms.Platform.Android gives the Forms core: the main (UI)
// thread is the phone's (AndroidHost.Post; inline when the phone set none), timers, named font sizes,
// the app's assemblies, Device.OpenUri (recorded in AndroidHost.Opened), the app's isolated storage
// (Forms' image cache), device info and the system resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.StandIn;
using Xamarin.Forms.Internals;
using AContext = Android.Content.Context;

namespace Xamarin.Forms.Platform.Android
{
    internal class AndroidPlatformServices : IPlatformServices
    {
        private static readonly HashSet<Timer> Timers = new HashSet<Timer>();
        private readonly AContext _context;
        private readonly int _mainThreadId;

        public AndroidPlatformServices(AContext context)
        {
            _context = context;
            _mainThreadId = Environment.CurrentManagedThreadId;
        }

        public bool IsInvokeRequired => Environment.CurrentManagedThreadId != _mainThreadId;

        public string RuntimePlatform => AndroidHost.Platform;

        /// <summary>
        /// Always Light in this stub; on Android, Forms reports the system's night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            var post = AndroidHost.Post;
            if (post == null)
            {
                // With no phone Post set, the action runs at once on the calling thread, unlike
                // Android, which always queues it on the main looper.
                action();
            }
            else
            {
                post(action);
            }
        }

        public Ticker CreateTicker()
        {
            // Android gives Forms a working ticker; this stub throws, so any Forms animation
            // fails.
            throw new NotSupportedException("The stand-in phone runs no animations.");
        }

        /// <summary>
        /// The loaded assemblies, after loading the app's (the activity's assembly and those it
        /// references), so Forms finds their attributes.
        /// </summary>
        public Assembly[] GetAssemblies()
        {
            var appAssembly = _context.GetType().Assembly;
            foreach (var reference in appAssembly.GetReferencedAssemblies())
            {
                try
                {
                    Assembly.Load(reference);
                }
                catch (IOException)
                {
                }
            }
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        /// <summary>
        /// Android's sizes in sp.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                    return 14;
                case NamedSize.Medium:
                    return 17;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Body:
                    return 16;
                case NamedSize.Caption:
                    return 12;
                case NamedSize.Header:
                    return 96;
                case NamedSize.Subtitle:
                    return 16;
                case NamedSize.Title:
                    return 24;
                default:
                    return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            // Android downloads the stream; this stub throws, so remote image sources fail.
            throw new NotSupportedException("The stand-in phone loads no images.");
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new IsolatedStorageFileImpl(IsolatedStorageFile.GetUserStoreForApplication());
        }

        /// <summary>
        /// Recorded as "uri &lt;uri&gt;" in AndroidHost.Opened; throws ActivityNotFoundException when no
        /// app on the phone opens its scheme (AndroidHost.Apps).
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
            AndroidHost.CheckApp(uri.OriginalString);
            AndroidHost.Record("uri " + uri.OriginalString);
        }

        /// <summary>
        /// Runs the callback on the main thread after each interval until it returns false.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => BeginInvokeOnMainThread(() =>
            {
                if (!callback())
                {
                    lock (Timers)
                    {
                        Timers.Remove(timer);
                    }
                    timer.Dispose();
                }
            }), null, interval, interval);
            lock (Timers)
            {
                Timers.Add(timer);
            }
        }

        public void QuitApplication()
        {
            AndroidHost.Record("finish");
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Always a zero size in this stub, unlike Android, which measures the renderer's
            // native view.
            return new SizeRequest(Size.Zero);
        }
    }

    internal class IsolatedStorageFileImpl : IIsolatedStorageFile
    {
        private readonly IsolatedStorageFile _isolatedStorageFile;

        public IsolatedStorageFileImpl(IsolatedStorageFile isolatedStorageFile)
        {
            _isolatedStorageFile = isolatedStorageFile;
        }

        public Task CreateDirectoryAsync(string path)
        {
            _isolatedStorageFile.CreateDirectory(path);
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path)
        {
            return Task.FromResult(_isolatedStorageFile.DirectoryExists(path));
        }

        public Task<bool> GetFileExistsAsync(string path)
        {
            return Task.FromResult(_isolatedStorageFile.FileExists(path));
        }

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path)
        {
            return Task.FromResult(_isolatedStorageFile.GetLastWriteTime(path));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
        {
            return Task.FromResult<Stream>(_isolatedStorageFile.OpenFile(path, mode, access));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return Task.FromResult<Stream>(_isolatedStorageFile.OpenFile(path, mode, access, share));
        }
    }

    internal class AndroidDeviceInfo : DeviceInfo
    {
        private readonly AContext _context;

        public AndroidDeviceInfo(AContext context)
        {
            _context = context;
        }

        public override Size PixelScreenSize
        {
            get
            {
                var metrics = _context.Resources.DisplayMetrics;
                return new Size(metrics.WidthPixels, metrics.HeightPixels);
            }
        }

        public override Size ScaledScreenSize
        {
            get
            {
                var metrics = _context.Resources.DisplayMetrics;
                return new Size(metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density);
            }
        }

        public override double ScalingFactor => _context.Resources.DisplayMetrics.Density;
    }

    internal class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            // An empty dictionary here, unlike Android, which fills in the Device.Styles entries
            // such as TitleStyle, so those styles don't resolve in this stub.
            return new ResourceDictionary();
        }
    }
}

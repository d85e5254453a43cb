// Stand-in for Android.Webkit (Mono.Android): a WebView that keeps the page it was given (HTML, or the
// URL it navigated to), its settings and client, lays the page out on the next frame (ContentHeight),
// and lets the user follow a link through the client as Android does (API 24+ overload).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Views;

namespace Android.Webkit
{
    public enum CacheModes
    {
        Default = -1,
        Normal = 0,
        CacheElseNetwork = 1,
        NoCache = 2,
        CacheOnly = 3
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }

        public bool DomStorageEnabled { get; set; }

        public CacheModes CacheMode { get; set; }

        public bool AppCacheEnabled { get; private set; }

        public void SetAppCacheEnabled(bool flag)
        {
            AppCacheEnabled = flag;
        }
    }

    public interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        [Obsolete]
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            return false;
        }

        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            return false;
        }
    }

    public class WebView : ViewGroup
    {
        private bool _laidOut;

        public WebView(Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        public WebViewClient WebViewClient { get; private set; }

        /// <summary>
        /// The HTML given to LoadData, null after navigating to a URL.
        /// </summary>
        public string Data { get; private set; }

        public string MimeType { get; private set; }

        /// <summary>
        /// The URL the view navigated to in place (a link its client did not take).
        /// </summary>
        public string Url { get; private set; }

        public int ReloadCount { get; private set; }

        /// <summary>
        /// The page's height in CSS px; 0 until the page is laid out on the next frame.
        /// </summary>
        public int ContentHeight { get; set; }

        /// <summary>
        /// The page's readable text: tags dropped, block ends as line breaks, entities decoded.
        /// </summary>
        public string Text
        {
            get
            {
                if (Data == null)
                {
                    return string.Empty;
                }
                var text = Regex.Replace(Data, @"<\s*(br|/p|/div|/h\d|/li|/tr)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
                text = Regex.Replace(text, @"<[^>]*>", string.Empty);
                text = WebUtility.HtmlDecode(text);
                var lines = text.Split('\n').Select(l => Regex.Replace(l, @"\s+", " ").Trim()).Where(l => l.Length > 0);
                return string.Join("\n", lines);
            }
        }

        /// <summary>
        /// The href of every link on the page, in order.
        /// </summary>
        public IReadOnlyList<string> Links =>
            Data == null
                ? new List<string>()
                : Regex.Matches(Data, @"<a\b[^>]*\bhref\s*=\s*[""']([^""']*)[""']", RegexOptions.IgnoreCase)
                    .Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToList();

        public void SetWebViewClient(WebViewClient client)
        {
            WebViewClient = client;
        }

        /// <summary>
        /// As on Android, the data is the body of a data: URL: base64 when the encoding says so,
        /// else percent-encoded text in which a '#' starts the URL's fragment, so the page ends there.
        /// </summary>
        public void LoadData(string data, string mimeType, string encoding)
        {
            Data = encoding == "base64"
                ? System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(data))
                : Uri.UnescapeDataString(data.Split('#')[0]);
            MimeType = mimeType;
            Url = null;
            _laidOut = false;
            ContentHeight = 0;
        }

        public void Reload()
        {
            ReloadCount++;
            _laidOut = false;
            ContentHeight = 0;
        }

        /// <summary>
        /// The user taps a link: the client may take the URL (true); otherwise the view loads it.
        /// </summary>
        public bool FollowLink(string url)
        {
            var request = new WebResourceRequest(Android.Net.Uri.Parse(url));
            if (WebViewClient != null && WebViewClient.ShouldOverrideUrlLoading(this, request))
            {
                return true;
            }
            Data = null;
            Url = url;
            _laidOut = false;
            ContentHeight = 0;
            return false;
        }

        internal override void OnDrawFrame()
        {
            if (_laidOut || Data == null)
            {
                return;
            }
            _laidOut = true;
            // Lines of about 8 px per character across the view's width in dp, 20 px each, plus the
            // body's 8 px margins.
            var widthDp = Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density;
            var charactersPerLine = Math.Max(1, (int)(widthDp / 8));
            var lineCount = Text.Split('\n').Sum(l => (l.Length + charactersPerLine - 1) / charactersPerLine);
            ContentHeight = 16 + 20 * lineCount;
        }

        private class WebResourceRequest : Java.Lang.Object, IWebResourceRequest
        {
            public WebResourceRequest(Android.Net.Uri url)
            {
                Url = url;
            }

            public Android.Net.Uri Url { get; }
        }
    }
}

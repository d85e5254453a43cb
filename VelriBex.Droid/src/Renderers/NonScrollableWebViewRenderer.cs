/*
 * Shows the HTML fragment in NonScrollableWebView.WebviewSource in a native WebView that grows to
 * fit its content instead of scrolling. OnElementChanged creates the WebView once and rewrites the
 * fragment so that images and iframes fit the screen width. It then wraps the fragment in a page,
 * loads it, zeroes the element's HeightRequest and sets _needsRedraw. ResizeWebView runs before
 * each draw and copies the WebView's content height into HeightRequest until it accepts a non-zero
 * height. ExternalLinkWebViewClient sends http and https links to another app instead of loading
 * them in place.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Webkit;
using System;
using System.Text;
using Xamarin.Forms.Platform.Android;
using VelriBex.Controls;
using VelriBex.Droid.Renderers;
using Xamarin.Forms.Platform.Android.AppCompat;
using Android.Support.V7.App;
using Xamarin.Forms;
using System.Text.RegularExpressions;

[assembly: ExportRenderer(typeof(NonScrollableWebView), typeof(NonScrollableWebViewRenderer))]

namespace VelriBex.Droid.Renderers
{
    public class NonScrollableWebViewRenderer : Xamarin.Forms.Platform.Android.AppCompat.ViewRenderer<NonScrollableWebView, Android.Webkit.WebView>
    {
        private Android.Webkit.WebView _webView;
        private ViewTreeObserver _viewTreeObserver;
        /// <summary>
        /// While this is true, ResizeWebView keeps measuring; it is set after each load or
        /// configuration change and cleared once a height is accepted.
        /// </summary>
        private bool _needsRedraw;
        /// <summary>
        /// Holds the last accepted content height; -1 means none yet, so the first non-zero reading
        /// always differs from it.
        /// </summary>
        private int _oldHeight = -1;

        public NonScrollableWebViewRenderer(Context context) : base(context)
        {
        }

        protected override Android.Webkit.WebView CreateNativeControl()
        {
            return _webView;
        }

        protected override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            // We need to redraw when switching from portrait/landscape mode.
            _needsRedraw = true;
            _webView.Reload();
        }

        /// <summary>
        /// Example: 1080 px at density 2.625 gives 411.43, which the cast truncates to 411.
        /// </summary>
        int ConvertPixelsToDp(float pixelValue)
        {
            return (int)(pixelValue / Resources.DisplayMetrics.Density);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<NonScrollableWebView> e)
        {
            base.OnElementChanged(e);

            // Detached (no new element): nothing to show.
            if (e.NewElement == null)
            {
                return;
            }

            // The WebView and its PreDraw hook are set up only on first attach; when the renderer
            // is reused for a new element, it keeps them and only loads the new content.
            if (e.OldElement == null)
            {
                _webView = new Android.Webkit.WebView(this.Context);
                _webView.Settings.JavaScriptEnabled = true;
                _webView.Settings.SetAppCacheEnabled(true);
                _webView.Settings.DomStorageEnabled = true;
                _webView.Settings.CacheMode = CacheModes.CacheElseNetwork;
                _webView.SetWebViewClient(new ExternalLinkWebViewClient());
                _viewTreeObserver = _webView.ViewTreeObserver;
                _viewTreeObserver.PreDraw += ResizeWebView;
                SetNativeControl(_webView);
            }
            // This prefix is put in front of every double-quoted img src value below.
            string url = "http://www.app.example";
            var metrics = new DisplayMetrics();
            ((AppCompatActivity)Context).WindowManager.DefaultDisplay.GetMetrics(metrics);

            // Each image and iframe gets width sizeW - 30; for example, 411 - 30 gives 381.
            int sizeW = ConvertPixelsToDp(metrics.WidthPixels);

            //images first
            var imgSplitText = Element.WebviewSource.Replace("<img", "<img width=" + (sizeW - 30).ToString() + " ").Split(new[] { "<img" }, StringSplitOptions.None);

            // After the width is inserted, splitting on "<img" leaves the text before the first
            // image in [0] and one image tag plus its trailing text in each later piece. "<img" is
            // added back between pieces. Example: a<img src="x">b splits into a and " width=381
            // src="x">b".
            StringBuilder sb = new StringBuilder();
            sb.Append(imgSplitText[0]);
            if (imgSplitText.Length > 1)
            {
                sb.Append("<img");
            }
            for (int i = 1; i < imgSplitText.Length; i++)
            {
                // res[0] holds the tag's attributes; the remaining pieces are joined again with
                // '>', so any markup after the image comes through unchanged.
                var res = imgSplitText[i].Split('>');
                var replaceText = res[0].Replace("src=\"", "src=\"" + url);
                //remove existing style elements
                string pattern = @"(style=)(\"".*?\"")";
                var replacedText = Regex.Replace(replaceText, pattern, String.Empty);

                StringBuilder sb2 = new StringBuilder();
                sb2.Append(replacedText);
                sb2.Append(@">");
                for (int j = 1; j < res.Length; j++)
                {
                    sb2.Append(res[j]);
                    if (j < (res.Length - 1))
                    {
                        sb2.Append(@">");
                    }
                }

                sb.Append(sb2.ToString());
                if (i < imgSplitText.Length - 1)
                {
                    sb.Append("<img");
                }
            }

            //iframe second
            var ifrSplitText = sb.ToString().Split(new[] { "<iframe" }, StringSplitOptions.None);
            
            StringBuilder sb3 = new StringBuilder();
            sb3.Append(ifrSplitText[0]);
            if (ifrSplitText.Length > 1)
            {
                sb3.Append("<iframe");
            }

            // The replacements run over the whole piece, from the iframe's attributes up to the
            // next iframe. Example: width="560" height="315" becomes width=381 with no height.
            for (int i = 1; i < ifrSplitText.Length; i++)
            {
                string patternWidth = @"(width=)(\"".*?\"")";
                string patternHeight = @"(height=)(\"".*?\"")";
                var res = ifrSplitText[i].Split(new[] { "<iframe " }, StringSplitOptions.None);
                string replacedTextWidth = Regex.Replace(Regex.Replace(res[0], patternWidth, "width=" + (sizeW - 30).ToString()), patternHeight, String.Empty);
                
                StringBuilder sb4 = new StringBuilder();
                sb4.Append(replacedTextWidth);
                for (int j = 1; j < res.Length; j++)
                {
                    sb4.Append(@"<iframe ");
                    sb4.Append(res[j]);
                }

                sb3.Append(sb4.ToString());
                if (i < ifrSplitText.Length - 1)
                {
                    sb3.Append(@"<iframe");
                }
            }

            string replaced = sb3.ToString();
            
            StringBuilder sb5 = new StringBuilder();
            // The rewritten fragment becomes the body of a complete page with a fixed background
            // colour.
            sb5.Append("<html>");
            sb5.Append(@"<body bgcolor=#F9F9F9>");
            sb5.Append(replaced);
            sb5.Append(@"</body>");
            sb5.Append("</html>");

            string html = sb5.ToString();

            // The page goes in base64, so a '#' (such as the body colour) is not read as the start
            // of a URL fragment; the charset in the MIME type decodes non-ASCII text as UTF-8.
            _webView.LoadData(Convert.ToBase64String(Encoding.UTF8.GetBytes(html)), "text/html; charset=utf-8", "base64");

            // The element starts collapsed; ResizeWebView raises HeightRequest once the content
            // has a height.
            Element.HeightRequest = 0;

            _webView.Reload();
            _needsRedraw = true;
        }

        /// <summary>
        /// Hooked to the WebView's PreDraw, so this runs before every frame and must return quickly
        /// when there is nothing to do.
        /// </summary>
        void ResizeWebView(object sender, EventArgs e)
        {
            if (!_needsRedraw || Element == null)
            {
                return;
            }

            var height = _webView.ContentHeight;

            // An unchanged or zero height is skipped, so HeightRequest is not set again on every
            // frame, and a load still in progress does not collapse the view.
            if (height == _oldHeight || height == 0)
            {
                return;
            }
            
            Element.HeightRequest =(double) height;

            // A height of exactly 8 is not accepted as final: the page is reloaded, and _oldHeight
            // is reset so the next reading is taken.
            if (height == 8)
            {
                _webView.Reload();
                _oldHeight = -1;
            }
            else
            {
                //Contents have been loaded into the WebView. Let's tell Forms about the size we need.
                _oldHeight = height;
                _needsRedraw = false;
            }
        }
    }

    /// <summary>
    /// Both overloads follow the same rule. Returning true tells the WebView the URL was handled,
    /// and returning false lets the WebView load the URL itself, which happens for any scheme other
    /// than http: or https:.
    /// </summary>
    class ExternalLinkWebViewClient : WebViewClient
    {
        [Obsolete]
        public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, string url)
        {
            if (url.StartsWith("http:", StringComparison.Ordinal) || url.StartsWith("https:", StringComparison.Ordinal))
            {
                // An ActionView intent for the URL lets the system pick the app that opens it.
                var intent = new Intent(Intent.ActionView);
                intent.SetData(Android.Net.Uri.Parse(url));
                view.Context.StartActivity(intent);
                return true;
            }
            return false;
        }

        public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, global::Android.Webkit.IWebResourceRequest request)
        {
            if (request.Url.ToString().StartsWith("http:", StringComparison.Ordinal) || request.Url.ToString().StartsWith("https:", StringComparison.Ordinal))
            {
                var intent = new Intent(Intent.ActionView);
                intent.SetData(Android.Net.Uri.Parse(request.Url.ToString()));
                view.Context.StartActivity(intent);
                return true;
            }
            return false;
        }
    }
}

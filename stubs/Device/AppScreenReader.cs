// Part of the stand-in phone: reads the app's own controls (001 Controls) as the phone shows them:
// the calendar carousel's shown page (through its Android renderer), the article web view's text, images and links,
// and the iOS segmented control.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using VelriBex.Controls;
using VelriBex.Droid.CarouselViewImpl;
using Xamarin.Forms;
using Platform = Xamarin.Forms.Platform.Android.Platform;

namespace VelriBex.StandInPhone
{
    public class AppScreenReader : ScreenReader
    {
        protected override bool VisitSpecial(Element element, bool inTap, List<string> lines)
        {
            switch (element)
            {
                case ExtendedCarouselView carousel:
                    {
                        if (!(Platform.GetRenderer(carousel) is ExtendedCarouselViewRenderer renderer) || renderer.Control == null)
                            return true;
                        var pager = renderer.Control;
                        var count = pager.Adapter?.Count ?? 0;
                        Targets.Add(new Target { Kind = "carousel", Text = "", Element = pager });
                        lines.Add("~ pagina " + (pager.CurrentItem + 1) + "/" + count + " (swipe left|right) ~");
                        lines.AddRange(Visit(renderer.CurrentPage, inTap));
                        return true;
                    }
                case NonScrollableWebView web:
                    {
                        var renderer = Platform.GetRenderer(web) as Xamarin.Forms.Platform.Android.IVisualElementRenderer;
                        var native = FindWebView(renderer?.View);
                        if (native != null)
                        {
                            lines.AddRange(native.Text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0));
                            // The page's images by the source it loads them from, and its links (tap <href>).
                            lines.AddRange(Regex.Matches(native.Data ?? "", @"<img\b[^>]*\bsrc=""([^""]*)""").Select(m => "img:" + m.Groups[1].Value));
                            foreach (var link in native.Links)
                            {
                                lines.Add("<" + link + ">");
                                Targets.Add(new Target { Kind = "tap", Text = link, Element = native, Press = () => native.FollowLink(link) });
                            }
                        }
                        else
                            lines.AddRange(HtmlToLines(web.WebviewSource));
                        return true;
                    }
                case SegmentedControl segments:
                    {
                        var names = new List<string>();
                        foreach (var option in segments.Children)
                        {
                            var text = option.Text;
                            names.Add(text == segments.SelectedValue ? "*" + text + "*" : text);
                            Targets.Add(new Target { Kind = "segment", Text = text, Element = segments, Press = () => segments.SelectedValue = text });
                        }
                        lines.Add("segment: " + string.Join(" | ", names));
                        return true;
                    }
                default:
                    return false;
            }
        }

        static Android.Webkit.WebView FindWebView(Android.Views.View view)
        {
            if (view is Android.Webkit.WebView web)
                return web;
            if (view is Android.Views.ViewGroup group)
            {
                for (var i = 0; i < group.ChildCount; i++)
                {
                    var found = FindWebView(group.GetChildAt(i));
                    if (found != null)
                        return found;
                }
            }
            return null;
        }
    }
}

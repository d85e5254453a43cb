// Part of the stand-in phone: reads the Forms screen as text (what a user sees on the phone) and
// collects what can be pressed or typed on it, so an input can be matched against what is shown.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace VelriBex.StandInPhone
{
    /// <summary>Something on the screen an input can reach.</summary>
    public class Target
    {
        public string Kind;          // button, tap, row, tab, toolbar, entry, switch, date, segment, list, carousel
        public string Text;          // the text it is matched by
        public object Element;
        public Action Press;         // tap it
        public Action<string> Type;  // type into it
        public Target Row;           // the list row it lies in
    }

    /// <summary>Walks the visible Forms page and renders it as lines, collecting the targets.</summary>
    public class ScreenReader
    {
        /// <summary>
        /// Only the first 40 rows are printed, but every row still becomes a target. So unlike on
        /// an Android phone, where a list row must be scrolled into view before it can be touched,
        /// a row past the cap can be tapped without scrolling.
        /// </summary>
        const int RowCap = 40;

        public List<Target> Targets { get; } = new List<Target>();
        public List<string> Lines { get; } = new List<string>();

        string _lastText;
        Target _row;
        View _overlay;

        public List<string> Read(Application app)
        {
            Targets.Clear();
            Lines.Clear();
            var lines = Lines;
            var root = app?.MainPage;
            if (root == null)
            {
                lines.Add("== (geen scherm) ==");
                return lines;
            }
            var modals = root.Navigation.ModalStack;
            Page page = modals.Count > 0 ? modals[modals.Count - 1] : root;
            NavigationPage nav = null;
            var chain = new List<Page>();
            var toolbar = new List<ToolbarItem>();
            string tabs = null;
            while (page != null)
            {
                chain.Add(page);
                toolbar.AddRange(page.ToolbarItems);
                if (page is NavigationPage np)
                {
                    nav = np;
                    page = np.CurrentPage;
                }
                else if (page is MultiPage<Page> multi)
                {
                    tabs = ReadTabs(multi);
                    page = multi.CurrentPage;
                }
                else if (page is FlyoutPage flyout)
                {
                    page = flyout.Detail;
                }
                else
                {
                    break;
                }
            }

            var types = string.Join(" > ", chain.Where(p => !(p is NavigationPage)).Select(p => p.GetType().Name));
            var barPage = nav == null ? null : chain[chain.IndexOf(nav) + 1 < chain.Count ? chain.IndexOf(nav) + 1 : chain.Count - 1];
            if (barPage != null && NavigationPage.GetHasNavigationBar(barPage))
                lines.Add("== " + (string.IsNullOrEmpty(barPage.Title) ? "(geen titel)" : barPage.Title) + " ==  [" + types + "]");
            else
                lines.Add("== [" + types + "] ==");
            if (tabs != null)
                lines.Add(tabs);
            var chrome = Targets.ToList();
            Targets.Clear();
            // An item with neither text nor icon shows nothing.
            toolbar.RemoveAll(t => string.IsNullOrEmpty(t.Text) && t.IconImageSource == null);
            if (toolbar.Count > 0)
            {
                lines.Add("toolbar: " + string.Join(" ", toolbar.Select(t => "[" + ToolbarText(t) + "]")));
                var items = new List<Target>();
                foreach (var item in toolbar)
                {
                    var captured = item;
                    items.Add(new Target { Kind = "toolbar", Text = ToolbarText(item), Element = item, Press = () => ((IMenuItemController)captured).Activate() });
                }
                chrome.InsertRange(0, items);
            }

            _lastText = null;
            var top = chain[chain.Count - 1];
            if (top is ContentPage cp)
                lines.AddRange(Visit(cp.Content, false).Select(l => "  " + l));
            else if (!(top is MultiPage<Page>) && !(top is NavigationPage))
                lines.AddRange(VisitChildren(top, false).Select(l => "  " + l));
            // The page's own content is matched before the bars around it.
            Targets.AddRange(chrome);
            return lines;
        }

        static string ToolbarText(ToolbarItem item)
        {
            return !string.IsNullOrEmpty(item.Text) ? item.Text : "img:" + ImageName(item.IconImageSource, item.AutomationId);
        }

        string ReadTabs(MultiPage<Page> multi)
        {
            var names = new List<string>();
            foreach (var child in multi.Children)
            {
                var captured = child;
                var title = child.Title ?? child.GetType().Name;
                names.Add(child == multi.CurrentPage ? "*" + title + "*" : title);
                Targets.Add(new Target { Kind = "tab", Text = title, Element = child, Press = () => multi.CurrentPage = captured });
            }
            return "tabs: " + string.Join(" | ", names);
        }

        /// <summary>The lines an element shows; empty when it is hidden.</summary>
        protected List<string> Visit(Element element, bool inTap)
        {
            var lines = new List<string>();
            if (element == null)
                return lines;
            if (element is VisualElement ve && (!ve.IsVisible || ve.Opacity <= 0))
                return lines;
            bool tappable = element is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
            if (tappable && !(element is Label) && !(element is Image))
            {
                var start = Targets.Count;
                var inner = VisitOwn(element, true);
                var text = string.Join(" ", inner).Trim();
                var view = (View)element;
                Targets.Insert(start, new Target { Kind = "tap", Text = StripMarks(text), Element = element, Press = () => SendTap(view) });
                return inner.Select(l => "<" + l + ">").ToList();
            }
            return VisitOwn(element, inTap || tappable);
        }

        List<string> VisitOwn(Element element, bool inTap)
        {
            var lines = new List<string>();
            if (VisitSpecial(element, inTap, lines))
                return lines;
            switch (element)
            {
                case Label label:
                    {
                        var text = Transform(label.FormattedText != null ? label.FormattedText.ToString() : label.Text, label.TextTransform);
                        if (string.IsNullOrWhiteSpace(text))
                            break;
                        _lastText = text.Trim();
                        if (label.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                        {
                            Targets.Add(new Target { Kind = "tap", Text = text.Trim(), Element = label, Press = () => SendTap(label) });
                            lines.Add("<" + text.Trim() + ">");
                        }
                        else
                        {
                            AddTapTarget(label, text.Trim(), inTap);
                            AddRowTarget(text.Trim(), inTap);
                            lines.AddRange(text.Trim().Split('\n').Select(s => s.TrimEnd()));
                        }
                        break;
                    }
                case Button button:
                    {
                        var text = Transform(button.Text, button.TextTransform);
                        Targets.Add(new Target { Kind = "button", Text = text, Element = button, Press = () => button.SendClicked() });
                        lines.Add("[" + text + "]" + (button.IsEnabled ? "" : " (uit)"));
                        break;
                    }
                case ImageButton imageButton:
                    {
                        var name = ImageName(imageButton.Source, imageButton.AutomationId);
                        Targets.Add(new Target { Kind = "button", Text = "img:" + name, Element = imageButton, Press = () => ((IButtonController)imageButton).SendClicked() });
                        lines.Add("[img:" + name + "]");
                        break;
                    }
                case Image image:
                    {
                        bool own = image.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
                        // A list row shows the app's own icons (its state); logos (CachedImage) are left out.
                        bool icon = _row != null && image.Source is FileImageSource && !(image is FFImageLoading.Forms.CachedImage);
                        // Unlike the phone's screen, which draws every visible image, an image
                        // prints nothing here and gives no target unless it has its own tap
                        // recognizer, lies inside a tappable element, or is a file icon in a list
                        // row.
                        if (!own && !inTap && !icon)
                            break;
                        var name = ImageName(image.Source, image.AutomationId);
                        if (own)
                            Targets.Add(new Target { Kind = "tap", Text = "img:" + name, Element = image, Press = () => SendTap(image) });
                        else
                            AddTapTarget(image, "img:" + name, inTap);
                        lines.Add(own ? "<img:" + name + ">" : "img:" + name);
                        break;
                    }
                case Entry entry:
                    AddField(entry, entry.Placeholder, entry.Text, entry.IsPassword, t => entry.Text = t, lines);
                    break;
                case Editor editor:
                    AddField(editor, editor.Placeholder, editor.Text, false, t => editor.Text = t, lines);
                    break;
                case SearchBar search:
                    AddField(search, search.Placeholder, search.Text, false, t => search.Text = t, lines);
                    break;
                case Switch sw:
                    // This target gets no Press, and Phone.Tap does not search the switch kind. So
                    // unlike on Android, where a tap on a switch flips it, only the toggle input
                    // flips a switch here.
                    Targets.Add(new Target { Kind = "switch", Text = _lastText, Element = sw });
                    lines.Add(sw.IsToggled ? "[x]" : "[ ]");
                    break;
                case DatePicker picker:
                    {
                        var text = picker.Date.ToString(string.IsNullOrEmpty(picker.Format) ? "d" : picker.Format, CultureInfo.CurrentCulture);
                        Targets.Add(new Target { Kind = "date", Text = text, Element = picker, Press = () => OpenDatePicker(picker) });
                        lines.Add("datum: {" + text + "}");
                        break;
                    }
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                        lines.Add("(laden...)");
                    break;
                case WebView web:
                    // The page is not loaded. An HTML source is reduced to plain text lines, a URL
                    // source prints only its address, and any other source prints nothing, where
                    // an Android WebView would render the page.
                    if (web.Source is HtmlWebViewSource html)
                        lines.AddRange(HtmlToLines(html.Html));
                    else if (web.Source is UrlWebViewSource url)
                        lines.Add("web: " + url.Url);
                    break;
                case ListView list:
                    VisitList(list, lines);
                    break;
                case ScrollView scroll:
                    // The whole content is read, not just the part in view. Unlike on an Android
                    // phone, text and targets below the visible area are shown and can be reached
                    // without scrolling.
                    lines.AddRange(Visit(scroll.Content, inTap));
                    break;
                case ContentView content:
                    lines.AddRange(Visit(content.Content, inTap));
                    break;
                case Grid grid:
                    {
                        var kids = grid.Children
                            .Select((c, i) => new { c, i, row = Grid.GetRow(c), col = Grid.GetColumn(c), rows = Math.Max(1, Grid.GetRowSpan(c)), cols = Math.Max(1, Grid.GetColumnSpan(c)) })
                            .ToList();
                        // An empty tappable view laid over other cells (declared after them, so on
                        // top) takes the taps on what it covers.
                        var overlays = kids.Where(k => k.c.IsVisible && IsEmpty(k.c) && k.c.GestureRecognizers.OfType<TapGestureRecognizer>().Any()).ToList();
                        foreach (var row in kids.Except(overlays).OrderBy(x => x.row).ThenBy(x => x.col).ThenBy(x => x.i).GroupBy(x => x.row))
                        {
                            var covered = false;
                            var parts = new List<List<string>>();
                            foreach (var k in row)
                            {
                                var overlay = overlays.LastOrDefault(o => o.i > k.i && o.row < k.row + k.rows && k.row < o.row + o.rows && o.col < k.col + k.cols && k.col < o.col + o.cols);
                                var saved = _overlay;
                                _overlay = overlay == null ? _overlay : overlay.c;
                                var start = Targets.Count;
                                parts.Add(Visit(k.c, inTap || overlay != null));
                                _overlay = saved;
                                if (overlay != null && parts[parts.Count - 1].Count > 0)
                                {
                                    covered = true;
                                    var owner = overlay.c;
                                    var text = StripMarks(string.Join(" ", parts[parts.Count - 1]));
                                    Targets.Insert(start, new Target { Kind = "tap", Text = text, Element = owner, Press = () => SendTap(owner) });
                                }
                            }
                            var merged = Merge(parts);
                            lines.AddRange(covered ? merged.Select(l => "<" + l + ">") : merged);
                        }
                        break;
                    }
                case StackLayout stack when stack.Orientation == StackOrientation.Horizontal:
                    lines.AddRange(Merge(stack.Children.Select(c => Visit(c, inTap)).ToList()));
                    break;
                case FlexLayout flex when flex.Direction == FlexDirection.Row || flex.Direction == FlexDirection.RowReverse:
                    lines.AddRange(Merge(flex.Children.Select(c => Visit(c, inTap)).ToList()));
                    break;
                default:
                    lines.AddRange(VisitChildren(element, inTap));
                    break;
            }
            return lines;
        }

        /// <summary>A hook for the app's own controls; true when it rendered the element.</summary>
        protected virtual bool VisitSpecial(Element element, bool inTap, List<string> lines)
        {
            return false;
        }

        protected List<string> VisitChildren(Element element, bool inTap)
        {
            var lines = new List<string>();
            foreach (var child in ((IElementController)element).LogicalChildren)
                lines.AddRange(Visit(child, inTap));
            return lines;
        }

        /// <summary>Children side by side: on one line when each shows at most one line.</summary>
        protected static List<string> Merge(List<List<string>> parts)
        {
            var shown = parts.Where(p => p.Count > 0).ToList();
            if (shown.All(p => p.Count == 1))
                return shown.Count == 0 ? new List<string>() : new List<string> { string.Join("  ", shown.Select(p => p[0])) };
            return shown.SelectMany(p => p).ToList();
        }

        void VisitList(ListView list, List<string> lines)
        {
            var controller = (IListViewController)list;
            lines.AddRange(Visit(controller.HeaderElement, false));
            var listTarget = new Target { Kind = "list", Text = "", Element = list };
            Targets.Add(listTarget);
            var items = list.TemplatedItems;
            int printed = 0;
            if (list.IsGroupingEnabled)
            {
                for (int g = 0; g < items.Count; g++)
                {
                    var group = ((ITemplatedItemsList<Cell>)items).GetGroup(g);
                    var header = group.HeaderContent;
                    var headerText = header == null ? null : RowText(header, false);
                    if (!string.IsNullOrEmpty(headerText) && printed < RowCap)
                        lines.Add("# " + headerText);
                    for (int i = 0; i < group.Count; i++)
                        AddRow(list, g, i, group[i], lines, ref printed);
                }
            }
            else
            {
                for (int i = 0; i < items.Count; i++)
                    AddRow(list, -1, i, items[i], lines, ref printed);
            }
            if (printed > RowCap)
                lines.Add("... (" + (printed - RowCap) + " rijen meer)");
            if (list.IsRefreshing)
                lines.Add("(vernieuwen...)");
            lines.AddRange(Visit(controller.FooterElement, false));
        }

        void AddRow(ListView list, int group, int index, Cell cell, List<string> lines, ref int printed)
        {
            var rowTarget = new Target { Kind = "row", Element = cell };
            Targets.Add(rowTarget);
            var start = Targets.Count;
            _row = rowTarget;
            var text = RowText(cell, true);
            _row = null;
            foreach (var inner in Targets.Skip(start))
                inner.Row = rowTarget;
            rowTarget.Text = StripMarks(text);
            rowTarget.Press = () =>
            {
                if (group < 0)
                    list.NotifyRowTapped(index, cell);
                else
                    list.NotifyRowTapped(group, index, cell);
            };
            printed++;
            if (printed <= RowCap)
                lines.Add("- " + text);
        }

        string RowText(Cell cell, bool collect)
        {
            switch (cell)
            {
                case ViewCell viewCell:
                    {
                        var count = Targets.Count;
                        var parts = Visit(viewCell.View, false);
                        if (!collect)
                            Targets.RemoveRange(count, Targets.Count - count);
                        return string.Join(" | ", parts.Select(p => p.Trim()).Where(p => p.Length > 0));
                    }
                case TextCell textCell:
                    return string.IsNullOrEmpty(textCell.Detail) ? textCell.Text : textCell.Text + " | " + textCell.Detail;
                case SwitchCell switchCell:
                    return switchCell.Text + " " + (switchCell.On ? "[x]" : "[ ]");
                case EntryCell entryCell:
                    return entryCell.Label + ": {" + entryCell.Text + "}";
                default:
                    return cell.ToString();
            }
        }

        void AddField(InputView view, string placeholder, string text, bool password, Action<string> type, List<string> lines)
        {
            var label = !string.IsNullOrEmpty(placeholder) ? placeholder : _lastText ?? "";
            Targets.Add(new Target { Kind = "entry", Text = label, Element = view, Type = type });
            if (!string.IsNullOrEmpty(placeholder) && !string.IsNullOrEmpty(_lastText) && _lastText != placeholder)
                Targets.Add(new Target { Kind = "entry", Text = _lastText, Element = view, Type = type });
            var shown = string.IsNullOrEmpty(text) ? "" : password ? new string('*', text.Length) : text;
            lines.Add((string.IsNullOrEmpty(placeholder) ? "" : placeholder + ": ") + "{" + shown + "}" + (view.IsEnabled ? "" : " (uit)"));
        }

        /// <summary>A text in a list row taps the row (unless a tappable element inside holds it).</summary>
        void AddRowTarget(string text, bool inTap)
        {
            var row = _row;
            if (row != null && !inTap)
                Targets.Add(new Target { Kind = "row", Text = text, Element = row.Element, Press = () => row.Press() });
        }

        /// <summary>A view inside a tappable element is tapped through that element.</summary>
        void AddTapTarget(View view, string text, bool inTap)
        {
            if (!inTap)
                return;
            var owner = TapOwner(view);
            if (owner != null)
                Targets.Add(new Target { Kind = "tap", Text = text, Element = owner, Press = () => SendTap(owner) });
        }

        static bool IsEmpty(View view)
        {
            return view is ContentView content && content.Content == null
                || view is BoxView
                || view is Layout<View> layout && layout.Children.Count == 0;
        }

        View TapOwner(Element element)
        {
            if (_overlay != null)
                return _overlay;
            for (var e = element; e != null && !(e is Page); e = e.Parent)
            {
                if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                    return v;
                if (e is Cell)
                    return null;
            }
            return null;
        }

        /// <summary>A tap as the platform reports it: every tap recognizer of the view, with one tap.</summary>
        public static void SendTap(View view)
        {
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
            {
                if (tap.NumberOfTapsRequired <= 1)
                    tap.SendTapped(view);
            }
        }

        /// <summary>Opens the picker as a tap on it does: it takes focus.</summary>
        public static void OpenDatePicker(DatePicker picker)
        {
            if (picker.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                SendTap(picker);
            else
                picker.Focus();
        }

        static string Transform(string text, TextTransform transform)
        {
            if (text == null)
                return null;
            return transform == TextTransform.Uppercase ? text.ToUpper() : transform == TextTransform.Lowercase ? text.ToLower() : text;
        }

        public static string ImageName(ImageSource source, string automationId)
        {
            if (!string.IsNullOrEmpty(automationId))
                return automationId;
            switch (source)
            {
                case FileImageSource file:
                    return file.File;
                case UriImageSource uri:
                    return uri.Uri == null ? "?" : System.IO.Path.GetFileName(uri.Uri.AbsolutePath);
                case null:
                    return "?";
                default:
                    return source.GetType().Name;
            }
        }

        /// <summary>The target of a kind shown with this text: the same text first, then a part of a row, then a text that holds it.</summary>
        public static Target Find(IEnumerable<Target> targets, string text, params string[] kinds)
        {
            var list = targets.Where(t => kinds.Contains(t.Kind) && !string.IsNullOrEmpty(t.Text)).ToList();
            var wanted = Norm(text);
            return list.FirstOrDefault(t => Norm(t.Text) == wanted)
                ?? list.FirstOrDefault(t => t.Text.Split('|').Any(s => Norm(s) == wanted))
                ?? list.FirstOrDefault(t => Norm(t.Text).Contains(wanted));
        }

        static string Norm(string text)
        {
            return Regex.Replace(text ?? "", @"\s+", " ").Trim().ToLowerInvariant();
        }

        static string StripMarks(string text)
        {
            return text.Replace("<", "").Replace(">", "").Trim();
        }

        /// <summary>Readable text of an HTML fragment: tags dropped, entities decoded, one paragraph a line.</summary>
        public static List<string> HtmlToLines(string html)
        {
            if (string.IsNullOrWhiteSpace(html))
                return new List<string>();
            var text = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<(br|/p|/div|/h\d|/li|/tr)[^>]*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<[^>]+>", "");
            text = WebUtility.HtmlDecode(text);
            return text.Split('\n')
                .Select(l => Regex.Replace(l, @"\s+", " ").Trim())
                .Where(l => l.Length > 0)
                .ToList();
        }
    }
}

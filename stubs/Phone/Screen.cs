// The stand-in phone for running the Connect app here: reads the page on screen as text, with the
// name a tap can use for each thing shown (its x:Name, else its text).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Net.Mobile.Forms;

namespace Connect.Phone
{
    /// <summary>One thing on screen that a command can reach.</summary>
    public class Target
    {
        public string Kind, Name, Text;
        public Element Element;
        public int Row;
        public object Item;
        public bool Inert; // a label that no tap reaches: other matches come first
    }

    class ScreenReader
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldsOf = new Dictionary<Type, FieldInfo[]>();

        public readonly List<Target> Targets = new List<Target>();
        readonly StringBuilder text = new StringBuilder();
        Dictionary<object, string> names;
        string indent = "";

        /// <summary>The page the user looks at, under any popup: top of the navigation stack or the shell's page.</summary>
        public static Page VisiblePage(Page page, out Shell shell, out int depth)
        {
            shell = null;
            depth = 1;
            while (true)
            {
                if (page is NavigationPage nav)
                {
                    depth = nav.Navigation.NavigationStack.Count;
                    page = nav.CurrentPage;
                }
                else if (page is Shell sh)
                {
                    shell = sh;
                    var section = sh.CurrentItem?.CurrentItem;
                    // On a phone, Shell makes a ShellContent's page only when its renderer shows
                    // it. With no renderer here, the current content's page is made on demand so
                    // that CurrentPage is not null.
                    if (sh.CurrentPage == null)
                        (section?.CurrentItem as IShellContentController)?.GetOrCreateContent();
                    depth = section?.Stack.Count ?? 1;
                    page = sh.CurrentPage;
                }
                else
                    return page;
            }
        }

        public string Read(Page page, Shell shell, int depth, IEnumerable<string> prompts)
        {
            if (page == null)
                return "(blank screen)";
            var title = page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : ": " + page.Title);
            var rtl = ((IVisualElementController)page).EffectiveFlowDirection.IsRightToLeft();
            text.AppendLine("== " + title + " ==" + (depth > 1 ? "  [back]" : "") + (rtl ? "  (right to left)" : ""));
            Names(page);
            foreach (var item in page.ToolbarItems)
                Add("toolbar", item, item.Text);
            if (page is ContentPage content && content.Content != null)
                Walk(content.Content, false);
            foreach (var popup in PopupNavigation.Instance.PopupStack)
            {
                // Each popup clears the targets gathered before it, so commands can reach only the
                // last popup in the stack while the page's own lines stay in the text.
                Targets.Clear();
                text.AppendLine("-- popup " + (string.IsNullOrEmpty(popup.Title) ? popup.GetType().Name : popup.Title) + " --");
                Names(popup);
                if (popup.Content != null)
                    Walk(popup.Content, false);
            }
            if (shell != null && PopupNavigation.Instance.PopupStack.Count == 0)
            {
                Names(shell);
                var items = ((IShellController)shell).GenerateFlyoutGrouping().SelectMany(g => g).Select(e => new Target
                {
                    Kind = "flyout",
                    Element = e,
                    Text = (e as BaseShellItem)?.Title ?? (e as MenuItem)?.Text
                }).ToList();
                text.AppendLine("flyout: " + string.Join(" | ", items.Select(i => i.Text)));
                Targets.AddRange(items);
                var footer = ((IShellController)shell).FlyoutFooter;
                indent = "  ";
                if (footer != null)
                    Walk(footer, false);
                indent = "";
            }
            foreach (var prompt in prompts)
                text.AppendLine(prompt);
            return text.ToString();
        }

        /// <summary>Maps each element that a field of the page (its x:Name) holds to the field's name.</summary>
        void Names(object root)
        {
            names = names ?? new Dictionary<object, string>();
            for (var type = root.GetType(); type != null && type.Assembly != typeof(Element).Assembly; type = type.BaseType)
            {
                if (!fieldsOf.TryGetValue(type, out var fields))
                    fieldsOf[type] = fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => typeof(Element).IsAssignableFrom(f.FieldType)).ToArray();
                foreach (var field in fields)
                    if (field.GetValue(root) is Element element && !names.ContainsKey(element))
                        names[element] = field.Name;
            }
        }

        void Add(string kind, Element element, string shown, string extra = "")
        {
            names.TryGetValue(element, out var name);
            Targets.Add(new Target { Kind = kind, Element = element, Name = name, Text = shown, Inert = kind == "label" && extra == "" });
            text.AppendLine(indent + kind + (name == null ? "" : " " + name) + (string.IsNullOrEmpty(shown) ? "" : " \"" + Clean(shown) + "\"") + extra);
        }

        /// <summary>Icon-font glyphs (private use area) are shown as their code.</summary>
        public static string Clean(string s) =>
            s == null ? "" : string.Concat(s.Select(c => c >= '\uE000' && c <= '\uF8FF' ? "\\u" + ((int)c).ToString("X4") : c == '\n' ? " " : c.ToString()));

        static bool Tappable(Element e)
        {
            for (; e != null && !(e is Page); e = e.Parent)
                if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                    return true;
            return false;
        }

        public static string LabelText(Label label) =>
            label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;

        void Walk(Element e, bool inRow)
        {
            if (e is VisualElement visual && !visual.IsVisible)
                return;
            var tap = Tappable(e) ? " [tap]" : "";
            switch (e)
            {
                case Label label:
                    if (!string.IsNullOrWhiteSpace(LabelText(label)))
                        Add("label", label, LabelText(label), tap);
                    return;
                case Button button:
                    Add("button", button, button.Text, button.IsEnabled ? "" : " (disabled)");
                    return;
                case Entry entry:
                    Add("entry", entry, entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? new string('*', entry.Text.Length) : entry.Text,
                        string.IsNullOrEmpty(entry.Placeholder) ? "" : " (" + entry.Placeholder + ")");
                    return;
                case Editor editor:
                    Add("editor", editor, editor.Text, string.IsNullOrEmpty(editor.Placeholder) ? "" : " (" + editor.Placeholder + ")");
                    return;
                case Picker picker:
                    var shown = picker.Items.Take(12).ToList();
                    Add("picker", picker, picker.SelectedItem == null ? null : picker.Items[picker.SelectedIndex],
                        " " + picker.Title + " [" + string.Join(" | ", shown) + (picker.Items.Count > shown.Count ? " | … " + picker.Items.Count + " in all" : "") + "]");
                    return;
                case Switch toggle:
                    Add("switch", toggle, null, toggle.IsToggled ? " on" : " off");
                    return;
                case CheckBox box:
                    Add("checkbox", box, null, box.IsChecked ? " [x]" : " [ ]");
                    return;
                case RadioButton radio:
                    Add("radio", radio, radio.Content is View view ? Texts(view) : radio.Content?.ToString(), radio.IsChecked ? " (checked)" : "");
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                        text.AppendLine("busy…");
                    return;
                case Image image:
                    // A picture the app makes (a QR code, a picked photo) shows too, and an image from the web by its URL.
                    if ((tap != "" || image.Source is StreamImageSource) && !inRow)
                        Add("image", image, (image.Source as FileImageSource)?.File ?? (image.Source as UriImageSource)?.Uri?.ToString()
                            ?? (image.Source is StreamImageSource ? "(picture)" : null), tap);
                    return;
                case ZXingScannerView scanner:
                    Add("scanner", scanner, null, scanner.IsScanning ? " (scanning)" : " (off)");
                    return;
                case MarcTron.Plugin.Controls.MTAdView banner:
                    Add("ad", banner, banner.AdsId);
                    return;
                case ListView list:
                    Rows(list, list.ItemsSource, list.ItemTemplate);
                    return;
                case ItemsView items:
                    Rows(items, items.ItemsSource, items.ItemTemplate);
                    return;
            }
            foreach (var child in ((IElementController)e).LogicalChildren.ToList())
                Walk(child, inRow);
        }

        void Rows(Element list, IEnumerable source, DataTemplate template)
        {
            var items = source?.Cast<object>().ToList() ?? new List<object>();
            Add("list", list, null, " (" + items.Count + " rows)" + (items.Count == 0 && list is ItemsView v && v.EmptyView is string empty ? " " + empty : ""));
            for (int i = 0; i < items.Count; i++)
            {
                var row = MakeRow(list, items[i], template);
                var shown = row == null ? items[i]?.ToString() : Texts(row);
                var swipes = row == null ? "" : string.Join(" | ", SwipeItems(row).Select(s => s.Text));
                Targets.Add(new Target { Kind = "row", Element = list, Row = i + 1, Item = items[i], Text = shown });
                text.AppendLine("  " + (i + 1) + ". " + Clean(shown) + (swipes == "" ? "" : "  (swipe: " + swipes + ")"));
            }
        }

        /// <summary>A row as the list's template builds it for the item.</summary>
        public static View MakeRow(Element list, object item, DataTemplate template)
        {
            // A phone's list renderer builds rows as they come into view. Here each read builds a
            // fresh row from the template for every item, then binds it to the item and parents it
            // to the list, so its texts and swipe items can be read.
            var content = template?.CreateContent();
            if (content is Cell cell)
            {
                cell.BindingContext = item;
                cell.Parent = list;
                content = (cell as ViewCell)?.View;
            }
            if (content is View view)
            {
                view.BindingContext = item;
                view.Parent = list;
            }
            return content as View;
        }

        public static IEnumerable<SwipeItem> SwipeItems(Element row) =>
            new[] { row }.Concat(((IElementController)row).Descendants()).OfType<SwipeView>()
                .SelectMany(s => s.RightItems.Concat(s.LeftItems).Concat(s.TopItems).Concat(s.BottomItems)).OfType<SwipeItem>();

        /// <summary>The visible texts inside a view, joined.</summary>
        public static string Texts(Element root)
        {
            var parts = new List<string>();
            void Collect(Element e)
            {
                if (e is VisualElement v && !v.IsVisible)
                    return;
                if (e is Label l && !string.IsNullOrWhiteSpace(LabelText(l)))
                    parts.Add(LabelText(l));
                else if (e is Button b && !string.IsNullOrWhiteSpace(b.Text))
                    parts.Add(b.Text);
                else
                    foreach (var child in ((IElementController)e).LogicalChildren)
                        Collect(child);
            }
            Collect(root);
            return string.Join(" | ", parts);
        }
    }
}

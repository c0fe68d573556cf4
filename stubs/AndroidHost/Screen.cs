// The screen of the start command: the page on screen as text, and the commands that act on it. Everything here
// runs on the main thread (Looper.MainLooper), where Android's renderers run. As those renderers do, list items
// are realised from their item templates (ListView cells, CollectionView and CarouselView items; a bindable
// layout's children are shown as its items), and a HybridWebView's page is fetched from its Uri, what it answers
// being handed to InvokeAction as the page's script would. Tappable things are shown in [brackets] (inside a list
// item, what only selects the item is shown plain); a tappable view that shows only icon-font glyphs is shown by
// their code points, as [icon f067]. While popups are open, commands act on the top popup only
// (it covers the page).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using GalsaVo.Controls;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Internals;

namespace AndroidHost
{
    public static class Screen
    {
        static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> realised = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        static readonly ConditionalWeakTable<View, object> itemOf = new ConditionalWeakTable<View, object>();
        static readonly ConditionalWeakTable<HybridWebView, string> fetched = new ConditionalWeakTable<HybridWebView, string>();
        static readonly FieldInfo scopeNames = typeof(NameScope).GetField("_names", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly HttpClient http = new HttpClient();
        static Dictionary<object, string> names = new Dictionary<object, string>();
        static HashSet<object> innerNames = new HashSet<object>();
        static VisualElement focused;

        /// <summary>One thing shown: Line is printed (null inside a list item's line), Text is what commands match.</summary>
        sealed class Leaf
        {
            public Element Element;
            public string Text;
            public string Hint;
            public string Line;
            public bool Input;
            public string Format;
            public Action Act;
        }

        /// <summary>The pages on screen, from the top modal page (or MainPage) down to the page shown.</summary>
        public static IReadOnlyList<Page> Pages()
        {
            var pages = new List<Page>();
            var application = Application.Current;
            if (application == null)
                return pages;
            var modals = application.NavigationProxy.ModalStack;
            var page = modals.Count > 0 ? modals[modals.Count - 1] : application.MainPage;
            while (page != null && !pages.Contains(page))
            {
                pages.Add(page);
                page = page is FlyoutPage flyout ? (flyout.IsPresented ? flyout.Flyout : flyout.Detail)
                    : page is IPageContainer<Page> container ? container.CurrentPage : null;
            }
            return pages;
        }

        public static string Render()
        {
            var pages = Pages();
            if (pages.Count == 0)
                return "(no page)" + Environment.NewLine;
            var page = pages[pages.Count - 1];
            var text = new StringBuilder("== " + page.GetType().Name);
            if (!string.IsNullOrEmpty(page.Title))
                text.Append(" \"" + page.Title + "\"");
            if (pages.Count > 1)
                text.Append("  (in " + string.Join(" > ", pages.Take(pages.Count - 1).Select(p => p.GetType().Name)) + ")");
            if (pages.OfType<FlyoutPage>().Any(f => f.IsPresented))
                text.Append("  [menu open]");
            text.AppendLine();
            foreach (var tabs in pages.OfType<TabbedPage>())
                text.AppendLine("tabs: " + string.Join(" | ", tabs.Children.Select(c => (c == tabs.CurrentPage ? "*" : "") + c.Title)));
            NewNames();
            var bar = Lines(BarLeaves(pages));
            if (bar.Count > 0)
                text.AppendLine("bar: " + string.Join(" | ", bar));
            foreach (var line in Lines(WithoutRepeatedNames(Leaves(page))))
                text.AppendLine(line);
            foreach (var popup in PopupNavigation.Instance.PopupStack)
            {
                text.AppendLine("-- popup " + popup.GetType().Name);
                foreach (var line in Lines(WithoutRepeatedNames(Leaves(popup))))
                    text.AppendLine(line);
            }
            return text.ToString();
        }

        /// <summary>
        /// Taps the button, tappable view or list item whose text is TEXT (else the first that contains it);
        /// "TEXT #N" taps the N-th of those, in screen order; "[]" taps the first button that shows no text, as it
        /// is printed.
        /// </summary>
        public static string Tap(string text)
        {
            var numbered = System.Text.RegularExpressions.Regex.Match(text, @"^(.*\S)\s+#(\d+)$");
            var leaf = text == "[]"
                ? Targets().FirstOrDefault(l => l.Element is Button button && string.IsNullOrEmpty(button.Text) && ActionOf(l) != null)
                : numbered.Success
                ? FindAll(Targets().Where(l => l.Text != null && ActionOf(l) != null).ToList(), numbered.Groups[1].Value, l => l.Text)
                    .ElementAtOrDefault(int.Parse(numbered.Groups[2].Value) - 1)
                : Find(Targets().Where(l => l.Text != null && ActionOf(l) != null).ToList(), text, l => l.Text);
            if (leaf == null)
                return "nothing tappable on screen shows '" + text + "'";
            ActionOf(leaf)();
            return null;
        }

        /// <summary>Types into an entry (by name or placeholder) as the keyboard does: focus, text, done key, focus leaves.</summary>
        public static string Type(string name, string text)
        {
            var leaf = FindInput(name, e => e is InputView);
            if (leaf == null)
                return "no entry '" + name + "' on screen";
            var input = (InputView)leaf.Element;
            if (!input.IsEnabled)
                return "entry '" + name + "' is disabled";
            Focus(input);
            ((IElementController)input).SetValueFromRenderer(InputView.TextProperty, text);
            if (input is Entry entry)
                entry.SendCompleted();
            else if (input is Editor editor)
                editor.SendCompleted();
            else if (input is SearchBar searchBar)
                ((ISearchBarController)searchBar).OnSearchButtonPressed();
            Focus(null);
            return null;
        }

        /// <summary>
        /// Picks an item of a picker (by name or title), a date (yyyy-MM-dd) of a date picker, a time (HH:mm) of a
        /// time picker, or the values (LOW-HIGH) of a range slider: the lower thumb moves first, then the upper.
        /// </summary>
        public static string Pick(string name, string item)
        {
            var leaf = FindInput(name, e => e is Picker || e is DatePicker || e is TimePicker || e is RangeSlider);
            if (leaf == null)
                return "no picker '" + name + "' on screen";
            var controller = (IElementController)leaf.Element;
            if (leaf.Element is DatePicker)
            {
                if (!DateTime.TryParse(item, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                    return "not a date: " + item;
                controller.SetValueFromRenderer(DatePicker.DateProperty, date.Date);
                return null;
            }
            if (leaf.Element is TimePicker)
            {
                if (!TimeSpan.TryParseExact(item, @"h\:mm", CultureInfo.InvariantCulture, out var time))
                    return "not a time (HH:mm): " + item;
                controller.SetValueFromRenderer(TimePicker.TimeProperty, time);
                return null;
            }
            if (leaf.Element is RangeSlider)
            {
                var values = item.Split('-');
                if (values.Length != 2 || !double.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var low)
                    || !double.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var high) || low > high)
                    return "not a range (LOW-HIGH): " + item;
                controller.SetValueFromRenderer(RangeSlider.LowerValueProperty, low);
                controller.SetValueFromRenderer(RangeSlider.UpperValueProperty, high);
                return null;
            }
            var picker = (Picker)leaf.Element;
            var items = picker.Items.ToList();
            int index = items.FindIndex(i => string.Equals(i, item, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
                index = items.FindIndex(i => i != null && i.IndexOf(item, StringComparison.OrdinalIgnoreCase) >= 0);
            if (index < 0)
                return "'" + name + "' has no item '" + item + "' (items: " + string.Join(", ", items) + ")";
            controller.SetValueFromRenderer(Picker.SelectedIndexProperty, index);
            return null;
        }

        /// <summary>Turns a switch or check box over, or checks a radio button (by name or text).</summary>
        public static string Check(string name)
        {
            var leaf = FindInput(name, e => e is Switch || e is CheckBox || e is RadioButton);
            if (leaf == null)
                return "no switch or check box '" + name + "' on screen";
            Toggle(leaf.Element)();
            return null;
        }

        public static string Tab(string title)
        {
            var tabs = Pages().OfType<TabbedPage>().LastOrDefault();
            if (tabs == null)
                return "no tabs on screen";
            var page = Find(tabs.Children.ToList(), title, p => p.Title);
            if (page == null)
                return "no tab '" + title + "'";
            tabs.CurrentPage = page;
            return null;
        }

        /// <summary>Pans the map on screen to centre LATITUDE, LONGITUDE: its camera moves, then CameraIdled is raised.</summary>
        public static string Pan(double latitude, double longitude)
        {
            var map = Targets().Select(l => l.Element).OfType<Map>().FirstOrDefault();
            if (map == null)
                return "no map on screen";
            map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(latitude, longitude), map.VisibleRegion?.Radius ?? Distance.FromMiles(1)));
            return null;
        }

        /// <summary>Opens or closes the side menu (the flyout of the page on screen).</summary>
        public static string Menu()
        {
            var flyout = Pages().OfType<FlyoutPage>().LastOrDefault();
            if (flyout == null)
                return "no menu on this page";
            flyout.IsPresented = !flyout.IsPresented;
            return null;
        }

        static List<Leaf> Targets()
        {
            NewNames();
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
                return WithoutRepeatedNames(Leaves(popups[popups.Count - 1]));
            var pages = Pages();
            var leaves = BarLeaves(pages);
            if (pages.Count > 0)
                leaves.AddRange(WithoutRepeatedNames(Leaves(pages[pages.Count - 1])));
            return leaves;
        }

        static void NewNames()
        {
            names = new Dictionary<object, string>(ReferenceEqualityComparer.Instance);
            innerNames = new HashSet<object>(ReferenceEqualityComparer.Instance);
        }

        static List<string> Lines(List<Leaf> leaves) => leaves.Where(l => l.Line != null).Select(l => l.Line).ToList();

        static List<Leaf> Leaves(Element root)
        {
            var leaves = new List<Leaf>();
            Walk(root, leaves);
            return leaves;
        }

        /// <summary>The navigation bar: the title view of the page a navigation page shows.</summary>
        static List<Leaf> BarLeaves(IReadOnlyList<Page> pages)
        {
            var leaves = new List<Leaf>();
            for (int i = 1; i < pages.Count; i++)
            {
                if (!(pages[i - 1] is NavigationPage) || !NavigationPage.GetHasNavigationBar(pages[i]))
                    continue;
                var titleView = NavigationPage.GetTitleView(pages[i]);
                if (titleView != null)
                    Walk(titleView, leaves);
            }
            return leaves;
        }

        static void Walk(Element element, List<Leaf> leaves)
        {
            if (element == null || (element is VisualElement visual && !visual.IsVisible))
                return;
            if (NameScope.GetNameScope(element) is NameScope scope && scopeNames?.GetValue(scope) is Dictionary<string, object> scoped)
            {
                // Names given by a page or an item template; the names inside a control's own XAML repeat with every use.
                bool own = element is Page || (element is View view && itemOf.TryGetValue(view, out _));
                foreach (var pair in scoped)
                {
                    if (own)
                        names.TryAdd(pair.Value, pair.Key);
                    else
                        innerNames.Add(pair.Value);
                }
            }
            switch (element)
            {
                case HybridWebView web:
                    Fetch(web);
                    Add(leaves, web, web.Uri, "web " + web.Uri);
                    return;
                case Label label:
                    var text = TextOf(label);
                    if (IsText(text))
                        Add(leaves, label, text, Mark(label, text));
                    else if (!string.IsNullOrWhiteSpace(text) && Resolve(label, out var target) != null && !ShowsWords(target))
                        Add(leaves, label, Icon(text), "[" + Icon(text) + "]");
                    return;
                case Button button:
                    var buttonText = string.IsNullOrWhiteSpace(button.Text) || IsText(button.Text) ? button.Text : Icon(button.Text);
                    Add(leaves, button, buttonText, "[" + buttonText + "]" + (button.IsEnabled ? "" : " (disabled)"));
                    return;
                case ImageButton imageButton:
                    Add(leaves, imageButton, SourceName(imageButton.Source), "[" + SourceName(imageButton.Source) + "]");
                    return;
                case Image image:
                    if (image.GestureRecognizers.OfType<TapGestureRecognizer>().Any() || IsIcon(image))
                        Add(leaves, image, SourceName(image.Source), SourceName(image.Source) == "image" ? "[image]" : "[image " + SourceName(image.Source) + "]");
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                        Add(leaves, indicator, null, "(loading)");
                    return;
                case InputView input:
                    var shown = input is Entry entry && entry.IsPassword && !string.IsNullOrEmpty(input.Text) ? new string('*', input.Text.Length) : input.Text;
                    AddInput(leaves, input, input.Placeholder, "entry {0}: " + shown + (input.IsEnabled ? "" : " (disabled)"));
                    return;
                case Picker picker:
                    AddInput(leaves, picker, picker.Title, "picker {0}: " + (picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : ""));
                    return;
                case DatePicker datePicker:
                    AddInput(leaves, datePicker, null, "date {0}: " + datePicker.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                    return;
                case TimePicker timePicker:
                    AddInput(leaves, timePicker, null, "time {0}: " + timePicker.Time.ToString(@"hh\:mm", CultureInfo.InvariantCulture));
                    return;
                case RangeSlider range:
                    AddInput(leaves, range, null, "range {0}: " + string.Format(CultureInfo.InvariantCulture, "{0:0.##}-{1:0.##}", range.LowerValue, range.UpperValue));
                    return;
                case Switch toggle:
                    AddInput(leaves, toggle, null, "switch {0}: " + (toggle.IsToggled ? "on" : "off"));
                    return;
                case CheckBox checkBox:
                    AddInput(leaves, checkBox, null, "check {0}: " + (checkBox.IsChecked ? "on" : "off"));
                    return;
                case RadioButton radio:
                    var content = radio.Content as string ?? radio.Value?.ToString();
                    leaves.Add(new Leaf { Element = radio, Text = content, Input = true, Line = "radio " + content + ": " + (radio.IsChecked ? "on" : "off") });
                    return;
                case Map map:
                    Add(leaves, map, null, "map: " + map.Pins.Count + " pins");
                    foreach (var pin in map.Pins.ToList())
                        leaves.Add(new Leaf { Element = map, Text = pin.Label, Line = "  [pin " + pin.Label + "]", Act = () => { map.SelectedPin = pin; map.SendPinClicked(pin); } });
                    return;
                case ListView list:
                    WalkList(list, leaves);
                    return;
                case ItemsView items:
                    WalkItems(items, leaves);
                    return;
                case Layout<View> layout when BindableLayout.GetItemsSource(layout) != null:
                    foreach (var child in layout.Children.ToList())
                        AddItem(child, leaves);
                    return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, leaves);
        }

        static void WalkList(ListView list, List<Leaf> leaves)
        {
            var controller = (IListViewController)list;
            Walk(controller.HeaderElement, leaves);
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (int g = 0; g < cells.Count; g++)
                {
                    var group = cells.GetGroup(g);
                    AddItem(group.HeaderContent, leaves);
                    foreach (var cell in group)
                        AddItem(cell, leaves);
                }
            }
            else
            {
                foreach (var cell in cells)
                    AddItem(cell, leaves);
            }
            Walk(controller.FooterElement, leaves);
        }

        static void WalkItems(ItemsView view, List<Leaf> leaves)
        {
            realised.TryGetValue(view, out var before);
            var now = new Dictionary<object, View>(ReferenceEqualityComparer.Instance);
            foreach (var item in view.ItemsSource?.Cast<object>().ToList() ?? new List<object>())
                AddItem(Realise(view, item, view.ItemTemplate, before, now), leaves);
            realised.AddOrUpdate(view, now);
        }

        static View Realise(ItemsView owner, object item, DataTemplate template, Dictionary<object, View> before, Dictionary<object, View> now)
        {
            if (item != null && before != null && before.TryGetValue(item, out var view))
            {
                now[item] = view;
                return view;
            }
            var content = template?.CreateContent();
            view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
            view.BindingContext = item;
            view.Parent = owner;
            itemOf.AddOrUpdate(view, item);
            if (item != null)
                now[item] = view;
            return view;
        }

        /// <summary>A list item: one line of the texts inside it.</summary>
        static void AddItem(Element item, List<Leaf> leaves)
        {
            if (item == null)
                return;
            var inner = new List<Leaf>();
            switch (item)
            {
                case ViewCell viewCell:
                    Walk(viewCell.View, inner);
                    break;
                default:
                    Walk(item, inner);
                    break;
            }
            // Texts that only select the row are shown plain; what has its own action inside the row keeps its brackets.
            foreach (var leaf in inner)
            {
                if (leaf.Line != null && leaf.Text != null && leaf.Line == "[" + leaf.Text + "]" && leaf.Act == null && Resolve(leaf.Element, out var target) != null && target == item)
                    leaf.Line = leaf.Text;
            }
            var parts = Lines(inner).Where(l => !string.IsNullOrWhiteSpace(l)).ToList();
            foreach (var leaf in inner)
                leaf.Line = null;
            leaves.AddRange(inner);
            if (parts.Count > 0)
                leaves.Add(new Leaf { Element = item, Line = "- " + string.Join(" | ", parts) });
        }

        static void Add(List<Leaf> leaves, Element element, string text, string line)
        {
            leaves.Add(new Leaf { Element = element, Text = text, Line = line });
        }

        /// <summary>An entry, picker, date picker, switch or check box, shown under its name.</summary>
        static void AddInput(List<Leaf> leaves, View input, string hint, string format)
        {
            string name = NameOf(input);
            string label = name;
            if (!string.IsNullOrEmpty(hint))
                label += (label.Length > 0 ? " " : "") + "(" + hint + ")";
            leaves.Add(new Leaf { Element = input, Text = name, Hint = hint, Input = true, Format = format, Line = string.Format(CultureInfo.InvariantCulture, format, label) });
        }

        /// <summary>A name that several inputs on screen share (one control used twice) tells them apart from nothing: it is dropped.</summary>
        static List<Leaf> WithoutRepeatedNames(List<Leaf> leaves)
        {
            foreach (var repeated in leaves.Where(l => l.Format != null && l.Text.Length > 0).GroupBy(l => l.Text).Where(g => g.Count() > 1))
            {
                foreach (var leaf in repeated)
                {
                    bool shown = leaf.Line != null;
                    leaf.Text = "";
                    leaf.Line = shown ? string.Format(CultureInfo.InvariantCulture, leaf.Format, string.IsNullOrEmpty(leaf.Hint) ? "" : "(" + leaf.Hint + ")") : null;
                }
            }
            return leaves;
        }

        /// <summary>
        /// The x:Name an input is known by on its page: the outermost name among itself and the controls wrapping it
        /// (a control that wraps one input is named for it), skipping the names inside a control's own XAML; views
        /// built in code are known by their StyleId; an unnamed switch or check box by the label beside it;
        /// an unnamed entry without placeholder, or date or time picker, by the caption just before it.
        /// </summary>
        static string NameOf(Element input)
        {
            string name = null;
            for (var element = input; element != null && !(element is Page) && !(element is Cell) && !(element is ItemsView); element = element.Parent)
            {
                if (element != input && CountInputs(element) > 1)
                    break;
                var found = names.TryGetValue(element, out var scoped) ? scoped : innerNames.Contains(element) ? null : element.StyleId;
                if (!string.IsNullOrEmpty(found) && found != "this")
                    name = found;
            }
            if (name == null && (input is Switch || input is CheckBox) && input.Parent != null)
            {
                name = ((IElementController)input.Parent).LogicalChildren.OfType<Label>()
                    .Select(l => l.Text).FirstOrDefault(IsText);
            }
            if (name == null && (input is InputView field && string.IsNullOrEmpty(field.Placeholder) || input is DatePicker || input is TimePicker
                || input is Picker picker && string.IsNullOrEmpty(picker.Title)) && input.Parent != null)
                name = CaptionOf(input);
            return name ?? "";
        }

        /// <summary>An image inside a tappable view that shows no text (a heart, a cross, an image tile): a tap on it is the view's.</summary>
        static bool IsIcon(Image image)
        {
            for (var current = image.Parent as View; current != null && !(current is ItemsView); current = current.Parent as View)
            {
                if (current.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                    return !ShowsText(current);
            }
            return false;
        }

        static bool ShowsText(Element element) => element is Label || element is Button || element is InputView
            || ((IElementController)element).LogicalChildren.Any(ShowsText);

        /// <summary>Like ShowsText, but a label that shows only icon-font glyphs does not count.</summary>
        static bool ShowsWords(Element element) => element is Label label ? IsText(TextOf(label)) : element is Button || element is InputView
            || ((IElementController)element).LogicalChildren.Any(ShowsWords);

        /// <summary>What a label shows: its spans, or its text (without the tags of an HTML text).</summary>
        static string TextOf(Label label)
        {
            if (label.FormattedText != null)
                return string.Concat(label.FormattedText.Spans.Select(s => s.Text));
            return label.TextType == TextType.Html && label.Text != null
                ? System.Text.RegularExpressions.Regex.Replace(label.Text, "<[^>]*>", "") : label.Text;
        }

        /// <summary>The text of the label just before a field in its layout: the caption a form puts above it.</summary>
        static string CaptionOf(Element input)
        {
            var siblings = ((IElementController)input.Parent).LogicalChildren.ToList();
            int index = siblings.IndexOf(input);
            return index > 0 && siblings[index - 1] is Label label && IsText(TextOf(label)) ? TextOf(label) : null;
        }

        static int CountInputs(Element element)
        {
            if (element is InputView || element is Picker || element is DatePicker || element is TimePicker || element is RangeSlider
                || element is Switch || element is CheckBox)
                return 1;
            return ((IElementController)element).LogicalChildren.Sum(CountInputs);
        }

        static Leaf FindInput(string name, Func<Element, bool> kind)
        {
            var inputs = Targets().Where(l => l.Input && kind(l.Element)).ToList();
            return Find(inputs, name, l => l.Text) ?? Find(inputs, name, l => l.Hint) ?? Find(inputs, name, l => l.Line);
        }

        static T Find<T>(IList<T> candidates, string text, Func<T, string> textOf) where T : class => FindAll(candidates, text, textOf).FirstOrDefault();

        /// <summary>The candidates whose text is TEXT, else those whose text contains it, in order.</summary>
        static List<T> FindAll<T>(IList<T> candidates, string text, Func<T, string> textOf)
        {
            var same = candidates.Where(c => string.Equals(textOf(c)?.Trim(), text, StringComparison.OrdinalIgnoreCase)).ToList();
            return same.Count > 0 ? same : candidates.Where(c => textOf(c)?.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
        }

        static string Mark(Element element, string text) => ActionOf(new Leaf { Element = element }) != null ? "[" + text + "]" : text;

        static Action ActionOf(Leaf leaf) => leaf.Act ?? Resolve(leaf.Element, out _);

        /// <summary>What a tap on the element does: the innermost button, input, tap gesture or list row that takes it.</summary>
        static Action Resolve(Element element, out Element target)
        {
            target = null;
            for (var current = element; current != null && !(current is Page); current = current.Parent)
            {
                target = current;
                if (current is VisualElement visual && !visual.IsEnabled)
                    return null;
                switch (current)
                {
                    case Button button:
                        return () =>
                        {
                            button.SendPressed();
                            button.SendReleased();
                            button.SendClicked();
                        };
                    case ImageButton imageButton:
                        return () =>
                        {
                            imageButton.SendPressed();
                            imageButton.SendReleased();
                            imageButton.SendClicked();
                        };
                    case InputView _:
                    case Picker _:
                    case DatePicker _:
                        return () => Focus((VisualElement)current);
                    case Switch _:
                    case CheckBox _:
                    case RadioButton _:
                        return Toggle(current);
                }
                if (current is View view)
                {
                    var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                    if (taps.Count > 0)
                        return () => taps.ForEach(t => t.SendTapped(view));
                    if (itemOf.TryGetValue(view, out var item) && view.Parent is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
                        return () => Select(selectable, item);
                }
                if (current is Cell cell && cell.Parent is ListView list)
                    return () => TapRow(list, cell);
            }
            return null;
        }

        static Action Toggle(Element element)
        {
            var controller = (IElementController)element;
            switch (element)
            {
                case Switch toggle:
                    return () => controller.SetValueFromRenderer(Switch.IsToggledProperty, !toggle.IsToggled);
                case CheckBox checkBox:
                    return () => controller.SetValueFromRenderer(CheckBox.IsCheckedProperty, !checkBox.IsChecked);
                default:
                    return () => controller.SetValueFromRenderer(RadioButton.IsCheckedProperty, true);
            }
        }

        static void Select(SelectableItemsView view, object item) =>
            ((IElementController)view).SetValueFromRenderer(SelectableItemsView.SelectedItemProperty, item);

        static void TapRow(ListView list, Cell cell)
        {
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                var place = cells.GetGroupAndIndexOfItem(cell.BindingContext);
                if (place.Item1 >= 0 && place.Item2 >= 0)
                    list.NotifyRowTapped(place.Item1, place.Item2, cell);
                return;
            }
            int index = cells.IndexOf(cell);
            if (index >= 0)
                list.NotifyRowTapped(index, cell);
        }

        /// <summary>Moves the focus as the keyboard does (null: the focused view loses it).</summary>
        static void Focus(VisualElement element)
        {
            if (focused == element)
                return;
            focused?.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            focused = element;
            focused?.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
        }

        static void Fetch(HybridWebView web)
        {
            var uri = web.Uri;
            if (string.IsNullOrEmpty(uri) || (fetched.TryGetValue(web, out var done) && done == uri))
                return;
            fetched.AddOrUpdate(web, uri);
            http.GetStringAsync(uri).ContinueWith(task =>
            {
                if (task.IsFaulted)
                    Console.WriteLine("! web page " + uri + ": " + task.Exception?.GetBaseException().Message);
                else
                    Device.BeginInvokeOnMainThread(() => web.InvokeAction(task.Result));
            });
        }

        static string SourceName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file when !string.IsNullOrEmpty(file.File):
                    return file.File;
                case UriImageSource uri when uri.Uri != null && uri.Uri.Segments.Length > 1:
                    return uri.Uri.Segments.Last();
                default:
                    return "image";
            }
        }

        /// <summary>How a text of only icon-font glyphs shows: their code points, as "icon f067".</summary>
        static string Icon(string text) => "icon " + string.Join(" ", text.Where(c => !char.IsWhiteSpace(c)).Select(c => ((int)c).ToString("x")));

        /// <summary>Text worth showing: not empty and not only icon-font glyphs (private use characters).</summary>
        static bool IsText(string text) => !string.IsNullOrWhiteSpace(text) && text.Any(c => !char.IsWhiteSpace(c) && (c < '\uE000' || c > '\uF8FF'));
    }
}

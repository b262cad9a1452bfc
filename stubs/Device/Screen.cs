// The device's screen (stand-in for the phone's display): prints the page on top as text, one line per
// visible element, and numbers what a finger can tap or type into.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ZenreNex.Device
{
    public class Screen
    {
        /// <summary>What [n] stands for: the action of a tap, and the element typed into.</summary>
        public readonly List<(string Text, Action Tap, VisualElement Element)> Targets = new List<(string, Action, VisualElement)>();
        /// <summary>Realised list and carousel items, once per ItemsSource, as a recycler keeps them.</summary>
        readonly ConditionalWeakTable<object, Realised> realised = new ConditionalWeakTable<object, Realised>();
        readonly Action<VisualElement> show;
        StringBuilder text;

        public Screen(Action<VisualElement> show)
        {
            this.show = show;
        }

        public string Render(Page page)
        {
            Targets.Clear();
            text = new StringBuilder();
            Visit(page, 0);
            return text.ToString();
        }

        void Line(int depth, string s, Action tap = null, VisualElement element = null)
        {
            if (tap != null || element != null)
            {
                Targets.Add((s, tap, element));
                s = "[" + Targets.Count + "] " + s;
            }
            text.Append(new string(' ', depth * 2)).AppendLine(s);
        }

        void Visit(Element element, int depth)
        {
            // An element at Opacity 0 is left out with all it holds, just like one with IsVisible
            // false, though Android still lays it out and keeps it in the view tree.
            if (element is VisualElement visual && (!visual.IsVisible || visual.Opacity == 0))
                return;
            var view = element as View;
            var taps = view?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            if (taps != null && taps.Count > 0)
            {
                // A tap here fires every TapGestureRecognizer of the view at once, whatever its
                // NumberOfTapsRequired, whereas Xamarin.Forms on Android fires a recognizer only
                // after its own count of taps.
                Line(depth, Describe(view) ?? "(tap)", () => taps.ForEach(t => t.SendTapped(view)));
                if (Describe(view) != null)
                    return;
                // A tapped container is named by what it shows, so `tap <text>` finds it.
                int target = Targets.Count - 1, start = text.Length;
                VisitChildren(element, depth + 1);
                Targets[target] = ("(tap) " + text.ToString(start, text.Length - start), Targets[target].Tap, null);
                return;
            }
            else
            {
                switch (element)
                {
                    case Button button:
                        Line(depth, "button: " + button.Text, () => { if (button.IsEnabled) button.SendClicked(); });
                        return;
                    case SearchBar search:
                        Line(depth, "search: " + search.Placeholder + ": " + search.Text, null, search);
                        return;
                    case Entry entry:
                        Line(depth, "entry: " + entry.Placeholder + ": " + entry.Text, null, entry);
                        return;
                }
                string described = Describe(element);
                if (described != null)
                {
                    Line(depth, described);
                    return;
                }
            }
            VisitChildren(element, depth);
        }

        void VisitChildren(Element element, int depth)
        {
            switch (element)
            {
                case NavigationPage navigation:
                    if (navigation.CurrentPage != null)
                        Visit(navigation.CurrentPage, depth);
                    break;
                case ContentPage page:
                    if (page.Content != null)
                        Visit(page.Content, depth);
                    break;
                case ScrollView scroll:
                    if (scroll.Content != null)
                        Visit(scroll.Content, depth);
                    break;
                case ContentView content:
                    if (content.Content != null)
                        Visit(content.Content, depth);
                    break;
                case ListView list:
                    VisitList(list, depth);
                    break;
                case Xamarin.Forms.CarouselView carousel:
                    VisitCarousel(carousel, carousel.ItemsSource, carousel.ItemTemplate, carousel.Position, depth);
                    break;
                case Layout layout:
                    foreach (Element child in layout.Children.ToList())
                        Visit(child, depth);
                    break;
                default:
                    VisitPlugin(element, depth);
                    break;
            }
        }

        /// <summary>The one line of a leaf element, or null for a container.</summary>
        static string Describe(Element element)
        {
            switch (element)
            {
                case Label label when label.TextColor.A == 0:
                    return null;
                case Label label:
                    string s = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(span => span.Text)) : label.Text;
                    return string.IsNullOrEmpty(s) ? null : s;
                case Image image:
                    return "image: " + (image.Source is FileImageSource file ? file.File : image.Source is UriImageSource uri ? uri.Uri?.ToString() : "");
                case WebView web:
                    var native = Platform.GetRenderer(web) is IVisualElementRenderer renderer ? renderer.GetType().GetProperty("Control")?.GetValue(renderer) as Android.Webkit.WebView : null;
                    if (native?.Data != null) // content given as data: what it displays, its images
                        return "web: " + string.Join(" ", System.Text.RegularExpressions.Regex.Matches(native.Data, "<img src=\"([^\"]*)\"").Select(m => "image: " + m.Groups[1].Value));
                    return "web: " + (native?.Url ?? (web.Source as UrlWebViewSource)?.Url);
                case ActivityIndicator indicator:
                    return indicator.IsRunning ? "(busy)" : null;
            }
            return null;
        }

        void VisitList(ListView list, int depth)
        {
            int index = 0;
            // Every item of ItemsSource is realised and printed here, and its cell is sent
            // CellAppearing once, when made. Android's ListView makes cells only for rows on
            // screen, rebinds them to other items as it scrolls, and raises CellAppearing each
            // time a row comes into view.
            foreach (object item in list.ItemsSource ?? new object[0])
            {
                var cell = (Cell)Realise(list, list.ItemsSource, item, () =>
                {
                    var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : list.ItemTemplate;
                    var made = template != null ? (Cell)template.CreateContent() : new TextCell { Text = item?.ToString() };
                    made.BindingContext = item;
                    made.Parent = list;
                    list.SendCellAppearing(made);
                    return made;
                });
                int row = index++;
                Line(depth, "row:", () => list.NotifyRowTapped(row, cell));
                if (cell is ViewCell viewCell && viewCell.View != null)
                {
                    show(viewCell.View);
                    Visit(viewCell.View, depth + 1);
                }
                else if (cell is TextCell textCell)
                    Line(depth + 1, textCell.Text + (string.IsNullOrEmpty(textCell.Detail) ? "" : " / " + textCell.Detail));
            }
        }

        /// <summary>A carousel shows the item at Position; every item is realised once, in order.</summary>
        public void VisitCarousel(View carousel, IEnumerable items, DataTemplate itemTemplate, int position, int depth)
        {
            if (items == null)
                return;
            var views = new List<View>();
            foreach (object item in items)
            {
                views.Add((View)Realise(carousel, items, item, () =>
                {
                    var template = itemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, carousel) : itemTemplate;
                    var made = (View)template.CreateContent();
                    made.BindingContext = item;
                    made.Parent = carousel;
                    show(made);
                    return made;
                }));
            }
            if (position >= 0 && position < views.Count)
            {
                Line(depth, "carousel " + (position + 1) + "/" + views.Count + ":");
                Visit(views[position], depth + 1);
            }
        }

        object Realise(object owner, object source, object item, Func<object> make)
        {
            var kept = realised.GetOrCreateValue(owner);
            if (!ReferenceEquals(kept.Source, source))
            {
                kept.Source = source;
                kept.Items.Clear();
            }
            if (!kept.Items.TryGetValue(item, out object made))
                kept.Items[item] = made = make();
            return made;
        }

        class Realised
        {
            public object Source;
            public readonly Dictionary<object, object> Items = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        }

        void VisitPlugin(Element element, int depth)
        {
            if (element is CarouselView.FormsPlugin.Abstractions.CarouselViewControl carousel)
                VisitCarousel(carousel, carousel.ItemsSource, carousel.ItemTemplate, carousel.Position, depth);
        }
    }
}

// Replaces the CarouselView.FormsPlugin package: the control's state (items, template, position) for the device to show.
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public class CarouselViewControl : View
    {
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CarouselViewControl)b).PositionSelected?.Invoke(b, EventArgs.Empty));

        public int Position { get => (int)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public int InterPageSpacing { get; set; }
        /// <summary>
        /// Plain property here, unlike the plugin's bindable ItemsSourceProperty, so it cannot be
        /// the target of a binding.
        /// </summary>
        public IEnumerable ItemsSource { get; set; }
        public DataTemplate ItemTemplate { get; set; }
        public event EventHandler PositionSelected;
    }

    public static class IEnumerableExtensions
    {
        public static int GetCount(this IEnumerable source) => source?.Cast<object>().Count() ?? 0;
    }
}

namespace CarouselView.FormsPlugin.Android
{
    public static class CarouselViewRenderer { public static void Init() { } }
}

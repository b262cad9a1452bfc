/*
 * Declares Xamarin.Forms controls whose extra state lives in bindable properties: a list view
 * subclass with no additions, a view holding a document URI and a progress-stop callback, and a
 * progress bar with a bar colour.
 */
using System;
using Xamarin.Forms;


namespace ZenreNex
{
    public class CustomListView : ListView
    {
        public CustomListView()
        {

        }
    }

    public class CustomPdfViewer : View
    {
        /// <summary>
        /// Registered as "Uri" with a null default and two-way binding, so a bound source also
        /// receives values set on the view.
        /// </summary>
        public static readonly BindableProperty UriProperty = BindableProperty.Create("Uri", typeof(string), typeof(CustomPdfViewer), null, BindingMode.TwoWay);

        public string Uri
        {
            set { SetValue(UriProperty, value); }
            get { return (string)GetValue(UriProperty); }
        }

        /// <summary>
        /// Holds a delegate rather than data, so a binding source can pass the view a callback; it
        /// is null until set.
        /// </summary>
        public static readonly BindableProperty progressBarStopProperty = BindableProperty.Create("progressBarStop", typeof(Action), typeof(CustomPdfViewer), null, BindingMode.TwoWay);

        public Action progressBarStop
        {
            get { return (Action)GetValue(progressBarStopProperty); }
            set { SetValue(progressBarStopProperty, value); }
        }



    }


    public class CustomProgressBar : ProgressBar
    {
        /// <summary>
        /// The expression overload takes the property name from p.BarColor.
        /// </summary>
        public static BindableProperty BarColorProperty = BindableProperty.Create<CustomProgressBar, Xamarin.Forms.Color>(p => p.BarColor, default(Color), BindingMode.TwoWay);
        public Xamarin.Forms.Color BarColor
        {
            get { return (Xamarin.Forms.Color)GetValue(BarColorProperty); }
            set { SetValue(BarColorProperty, value); }
        }

    }

}

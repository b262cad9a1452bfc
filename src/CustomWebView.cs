/*
 * Defines two web-view controls that carry the same three bindable properties: a page address, a
 * PDF flag and a callback. CustomWebView derives from the base View, while CustomWebViewDroid
 * derives from WebView, so it also exposes the Navigating and Navigated events that InAppBrowser
 * subscribes to. Each CLR property only forwards to GetValue and SetValue on its BindableProperty,
 * so values live in the bindable-property store and can be set from code, XAML or data binding.
 */
using System;
using Xamarin.Forms;
namespace ZenreNex
{
    public class CustomWebView : View
    {/// <summary>
     /// Bindable property for the uri to be displayed
     /// </summary>
        public static readonly BindableProperty UriProperty =
            BindableProperty.Create(
            propertyName: "Uri",
            returnType: typeof(string),
            declaringType: typeof(CustomWebView),
            defaultValue: default(string));

        /// <summary>
        /// public property to bind to the view control and to set
        /// </summary>
        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }
        /// <summary>
        /// Defaults to false, so content is treated as non-PDF unless a caller sets it.
        /// </summary>
        public static readonly BindableProperty IsPdfProperty =
           BindableProperty.Create(
           propertyName: "IsPdf",
           returnType: typeof(bool),
           declaringType: typeof(CustomWebView),
           defaultValue: default(bool));

        public bool IsPdf
        {
            get { return (bool)GetValue(IsPdfProperty); }
            set { SetValue(IsPdfProperty, value); }
        }
        /// <summary>
        /// Stores a delegate rather than data; the default is null, so anything invoking it has to
        /// handle the unset case.
        /// </summary>
        public static readonly BindableProperty progressBarStopProperty =
         BindableProperty.Create(
         propertyName: "progressBarStop",
         returnType: typeof(Action),
         declaringType: typeof(CustomWebView),
         defaultValue: default(Action));
        public Action progressBarStop
        {
            get { return (Action)GetValue(progressBarStopProperty); }
            set { SetValue(progressBarStopProperty, value); }
        }
    }

    /// <summary>
    /// Has the same properties as CustomWebView but registers CustomWebViewDroid as the declaring
    /// type; the names "Uri", "IsPdf" and "progressBarStop" must match the CLR properties for
    /// name-based bindings to find them.
    /// </summary>
    public class CustomWebViewDroid : WebView
    {/// <summary>
     /// Bindable property for the uri to be displayed
     /// </summary>
        public static readonly BindableProperty UriProperty =
            BindableProperty.Create(
            propertyName: "Uri",
            returnType: typeof(string),
            declaringType: typeof(CustomWebViewDroid),
            defaultValue: default(string));

        /// <summary>
        /// public property to bind to the view control and to set
        /// </summary>
        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }
        public static readonly BindableProperty IsPdfProperty =
           BindableProperty.Create(
           propertyName: "IsPdf",
           returnType: typeof(bool),
           declaringType: typeof(CustomWebViewDroid),
           defaultValue: default(bool));
        public bool IsPdf
        {
            get { return (bool)GetValue(IsPdfProperty); }
            set { SetValue(IsPdfProperty, value); }
        }
        public static readonly BindableProperty progressBarStopProperty =
         BindableProperty.Create(
         propertyName: "progressBarStop",
         returnType: typeof(Action),
         declaringType: typeof(CustomWebViewDroid),
         defaultValue: default(Action));
        public Action progressBarStop
        {
            get { return (Action)GetValue(progressBarStopProperty); }
            set { SetValue(progressBarStopProperty, value); }
        }
    }
}

/*
 * A content view holding a video URL, a progress-stop callback and a navigate-back flag as two-way
 * bindable properties. Setting the flag to true through the property runs the callback given to
 * the constructor.
 */
using System;
using Xamarin.Forms;

namespace ZenreNex
{
    public class ExtendedVideoPlayerContent : ContentView
    {
        public static readonly BindableProperty videoURLProperty = BindableProperty.Create<ExtendedVideoPlayerContent, string>(p => p.videoURL, string.Empty, BindingMode.TwoWay);
        public static readonly BindableProperty NavigateBackProperty = BindableProperty.Create<ExtendedVideoPlayerContent, bool>(p => p.NavigateBack, false, BindingMode.TwoWay);
        public static readonly BindableProperty progressBarStopProperty = BindableProperty.Create("progressBarStop", typeof(Action), typeof(ExtendedVideoPlayerContent), null, BindingMode.TwoWay);

        /// <summary>
        /// Invoked when NavigateBack is set to true; the constructor stores it without checking for
        /// null.
        /// </summary>
        private Action navigationBackMethod;
        public ExtendedVideoPlayerContent(Action navigationBackMethod)
        {
            this.navigationBackMethod = navigationBackMethod;
        }

        public string videoURL
        {
            get { return (string)GetValue(videoURLProperty); }
            set { SetValue(videoURLProperty, value); }
        }

        public bool NavigateBack
        {
            get { return (bool)GetValue(NavigateBackProperty); }
            set {

                // Only this property setter runs the callback; a binding writes through SetValue
                // and skips it. The callback runs before the value is stored, so reading
                // NavigateBack inside it still gives the old value.
                if (value)
                {
                    navigationBackMethod();
                }
              
                SetValue(NavigateBackProperty, value);
            }
        }

        public Action progressBarStop
        {
            get { return (Action)GetValue(progressBarStopProperty); }
            set { SetValue(progressBarStopProperty, value); }
        }


    }
}

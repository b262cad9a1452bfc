/*
 * Static palette read by the app's views. Most members are read-only properties that check
 * App.isVRFApplication on every get and return one of two colors, so a later read reflects the
 * flag's current value, though a control already given a color keeps it. The rest are public
 * static fields, set once when the class is first used; they ignore the flag, and any code can
 * reassign them, with every later reader seeing the new value. App.isVRFApplication should be set
 * before the first read whose result matters.
 */
using Xamarin.Forms;

namespace ZenreNex
{
    public static class ColorCodes
    {

        public static Color VRF_NavigationBar
        {
            get
            {
                // A dark hex color when the flag is set, plain white otherwise.
                if (App.isVRFApplication)
                {
                    return Color.FromHex("#1C2219");
                }
                else {
                    return Color.White;
                }
            }
        }

        public static Color VRF_NavigationBarText
        {
            get
            {
                if(App.isVRFApplication)
                {
                    return Color.FromHex("#D6D6D4");
                }
                else
                {
                    // FromRgb takes doubles in the 0–1 range here, giving a gray with a slightly
                    // higher blue component.
                    return Color.FromRgb(0.38,0.38,0.4);
                }
            }
        }

        public static Color VRF_LineLabel
        {
            get
            {
                // The test is negated, unlike its neighbours: the light gray goes to the non-VRF
                // case and the VRF case gets Transparent, making the color invisible.
                if(!(App.isVRFApplication))
                {
                    return Color.FromHex("#D6D6D4");
                }
                else
                {
                    return Color.Transparent;
                }
                
            }
        }

        public static Color VRF_Brown
        {
            get
            {
                if(App.isVRFApplication)
                {
                    return Color.FromHex("#4A4A51");
                }
                else
                {
                    return Color.White;
                }
            }
        }

        /// <summary>
        /// These are plain fields, unlike the properties around them, so they are fixed at type
        /// initialization and can be reassigned at run time.
        /// </summary>
        public static Color VRF_ListRowSepartor = Color.Gray;
        public static Color VRF_BlackTextColor = Color.Black;
        public static Color VRF_WhiteTextColor
        {
            get
            {
                return Color.White;
            }
        }
        public static Color VRF_BlueTextColor = Color.Blue;
        /// <summary>
        /// Color.FromHex reads eight hex digits as alpha followed by RGB, so this value carries its
        /// own opacity.
        /// </summary>
        public static Color VRF_SemiBlack = Color.FromHex("#59000000");
        public static Color VRF_CyanTextColor = Color.FromHex("#00FFFF");
        public static Color VRF_RedColor = Color.FromHex("#D2525D");
        public static Color VRF_DisabledColor = Color.FromHex("#BBB8B7");

        public static Color PageIndicatorUnselectColor
        {
            get {
                if(App.isVRFApplication)
                {
                    // Color.FromRgba with components in 0–1 gives white at 87% opacity for VRF,
                    // and a light gray otherwise.
                    return Color.FromRgba(1, 1, 1, 0.87);
                }
                else
                {
                    return Color.FromHex("#D6D6D4");
                }

            }
        }
        public static Color StatusBarFontColor
        {
            get {
                if(App.isVRFApplication)
                {
                    return Color.White;
                }
                else
                {
                    return Color.Black;
                }
                
            }
        }
        public static Color VRF_CellColor
        {
            get {
                if(App.isVRFApplication)
                {
                    return Color.FromHex("#D6D6D4");
                }
                else
                {
                    return Color.White;
                }
                
            }
        }
        public static Color VRF_MenuColor
        {
            get {
                if(App.isVRFApplication)
                {
                    return Color.FromHex("#D6D6D4");
                }
                else
                {
                    return Color.FromHex("#D6D6D4");
                }
                
            }
        }
        public static Color VRF_PDFShare
        {
            get
            {
                if(App.isVRFApplication)
                {
                    return Color.FromHex("#4A4A51");
                }
                else
                {
                    return Color.FromHex("#D6D6D4");
                }
                
            }
        }

        /// <summary>
        /// The last four properties return fixed colors with no flag check; being get-only
        /// properties, they cannot be reassigned like the fields above.
        /// </summary>
        public static Color VRF_Entry
        {
            get
            {
                return Color.FromHex("#4A4A51");
            }
        }
        public static Color VRF_LightGray
        {
            get
            {
                return Color.FromHex("#D6D6D4");
            }
        }
        public static Color VRF_DarkGray
        {
            get
            {
                return Color.FromHex("#4A4A51");
            }
        }
        public static Color VRF_GradientWhite
        {
            get
            {
                
                return Color.FromHex("#FFFFFF");
            }
        }

    }
}

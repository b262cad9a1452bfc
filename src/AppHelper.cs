/*
 * Holds one shared, settable fast-cell cache reference that any code can read or replace.
 */
using Xamarin.Forms;

namespace ZenreNex
{
    public static class AppHelper
    {
        public static TwinTechs.Controls.IFastCellCache FastCellCache { get; set; }
    }
}

using Xamarin.Forms;
namespace ZenreNex
{
	/// <summary>
	/// Page whose action bar CustomActionBarRenderer sets up.
	/// </summary>
	public class CustomActionBar : ContentPage
	{
	}
}

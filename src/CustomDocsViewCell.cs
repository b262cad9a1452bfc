using Xamarin.Forms;
namespace ZenreNex
{
	/// <summary>
	/// Document row cell; CustomDocsViewCellRenderer draws it.
	/// </summary>
	public class CustomDocsViewCell : ViewCell
	{
	}
}

/*
 * Lists text-field border styles as long values, numbered from None = 0 to RoundedRect = 3.
 */
using Xamarin.Forms;

namespace GalsaVo.Controls.ui.Increased
{
	public enum TextBorderStyle : long
	{
		None,
		Line,
		Bezel,
		RoundedRect
	}
}

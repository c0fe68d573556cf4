/*
 * Pops every open popup without animation, and does nothing when the popup stack is empty or null.
 */
using Rg.Plugins.Popup.Services;
using System.Linq;
using System.Threading.Tasks;

namespace GalsaVo.Util
{
	public static class PopupHelper
	{
		public static async Task PopAndCleanStack()
		{
			if (PopupNavigation.Instance.PopupStack?.Any() == true)
			{
				await PopupNavigation.Instance.PopAllAsync(false);
			}
		}
	}
}

/*
 * Holds the unit count for the active-campaign popup, starting at 1 and raising change
 * notifications through SetProperty.
 */
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class ActiveCampaignPopupPageViewModel : BaseViewModel
    {
		#region Propiedades

		private int _units = 1;
		public int Units { get { return _units; } set { SetProperty(ref _units, value); } }

		#endregion Propiedades

		public ActiveCampaignPopupPageViewModel()
		{
			
		}
    }
}

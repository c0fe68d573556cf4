using System;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    /// <summary>
    /// Shown after a product that needs a prescription is added to the cart.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrescriptionAlertPoupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PrescriptionAlertPoupPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes this popup only, leaving any message shown with it.
        /// </summary>
        private async void OnCloseButtonTapped(object sender, EventArgs e)
        {
            if (PopupNavigation.Instance.PopupStack.Contains(this))
                await PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}

/*
 * Code-behind for a page bound to an alliances view model: its data is reloaded each time the page
 * appears, tapping an item swaps its shown content and clears the view model's ContinueTimer flag,
 * and scrolling of the items view is logged.
 */
using GalsaVo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlliancesPage : ContentPage {
        private AlliancesViewModel _viewModel;

        public AlliancesPage() {
            InitializeComponent();
            BindingContext = _viewModel = new AlliancesViewModel();
            NavigationPage.SetBackButtonTitle(this, Util.LocalizationResourceManager.Instance["Back"]);
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e) {
            // The tapped element must be bound to an Alliance, or this cast throws.
            var alliance = (Model.Alliance)((BindableObject)sender).BindingContext;
            alliance.ShowImage = !alliance.ShowImage;
            // Both flags flip together, so an item shows one view or the other.
            alliance.ShowDescription = !alliance.ShowDescription;
            _viewModel.ContinueTimer = false;
        }

        protected override void OnAppearing() // Executes on View Appearing
        {
            _viewModel.LoadAlliancesCommand.Execute(null); // Repopulates the info on the page
        }

        private void ItemsCarousel_Scrolled(object sender, ItemsViewScrolledEventArgs e) {
            Util.ScrollHandler.LogScrollEvent();
        }
    }
}

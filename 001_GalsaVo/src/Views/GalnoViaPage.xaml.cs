/*
 * Shows a loyalty card page whose state lives in one view model, created in the constructor and
 * used as the binding context. Each time the page appears, it reads the stored card fields from
 * TokenStore. If no card number is stored, it opens a registration popup, and a successful
 * registration reloads the card. It then runs the image-loading command and refreshes the tab
 * counters, while tap handlers push other pages and pass along the card number or points.
 */
using GalsaVo.Converters;
using GalsaVo.Model.Transport;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    public partial class GalnoViaPage : ContentPage
    {
        private GalnoViaViewModel _viewModel;

        public GalnoViaPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, true);

            BindingContext = _viewModel = new GalnoViaViewModel();
        }

        private async Task ShowRegisterCard()
        {
            // Once a card is loaded, the register tap does nothing.
            if (_viewModel.HasCard)
                return;

            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new RegisterGalnoViaPopupPage(async result =>
            {
                // A failed registration with an empty message shows no alert at all.
                if (!result.RegisterSuccess && !string.IsNullOrEmpty(result.Message))
                {
                    await Util.DisplayAlert.ShowErrorAsync(result.Message);
                }
                else if (result.RegisterSuccess)
                {
                    await Util.DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["GalnoViaRegistered"]);
                    // Reloading re-reads the stored fields, which sets HasCard and fills the view
                    // model.
                    await LoadCard();
                }
            }), true);
        }

        private async Task<bool> LoadCard()
        {
            var card = await TokenStore.GetData<string>("cardnumber");

            // A null or empty number counts as no card, and the other fields are not read, so the
            // view model keeps any values it held before.
            if (String.IsNullOrEmpty(card))
            {
                _viewModel.HasCard = false;
                return false;
            }

            _viewModel.HasCard = true;
            var phone = await TokenStore.GetData<string>("cardphone");
            var birth = await TokenStore.GetData<string>("cardbirthdate");
            var name = await TokenStore.GetData<string>("cardname");

            _viewModel.CardNumber = card;

            _viewModel.CardPhone = phone;
            _viewModel.CardBirthdate = birth;
            _viewModel.CardName = name;

            // The command runs only after the card fields are set, so it sees the current number.
            _viewModel.LoadCardCommand.Execute(null);

            return true;
        }

        protected override async void OnAppearing()
        {
            // The popup is offered only when no card was found; the images and counters load in
            // either case.
            if (!(await LoadCard()))
                await ShowRegisterCard();

            _viewModel.LoadImagesCommand.Execute(null);

            await TabNavigation.LoadCartCount();
            await TabNavigation.LoadGalnoViaAmount();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await ShowRegisterCard();
        }

        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new TorvoVelPage(_viewModel.CardNumber));
        }

        private async void AllianceTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AlliancesPage());
            NavigationPage.SetBackButtonTitle(this, "Regresar");
        }

        private async void LoyaltyTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new LoyaltiesPage());
            NavigationPage.SetBackButtonTitle(this, "Regresar");
        }

        private async void RequestGalnoVia_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new RequestGalnoViaPage());
        }

        private async void GenerateDigitalGalnoVia_Tapped(object sender, EventArgs e)
        {
            // Points fall back to 0 when no card details have been loaded yet.
            await Navigation.PushAsync(new GalnoViaDigitalPage(new GalnoViaDigitalViewModel { Card = _viewModel.CardNumber, Points = _viewModel.Card?.AlnotroPoints ?? 0 }));
        }
    }
}

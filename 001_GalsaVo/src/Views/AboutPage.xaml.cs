/*
 * Runs the about tab page. It builds one view model as the binding context. Each time the page
 * appears, it shows the app version and build, tells the view model to load images and refreshes
 * the cart count. Two tap handlers either dial a phone number or open a chat link.
 */
using Acr.UserDialogs;
using System;
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Plugin.Messaging;

namespace GalsaVo.Views
{
    // To learn more about using XAML, see https://aka.ms/xamarin-quickstart-fundamentals
    [DesignTimeVisible(false)]
    public partial class AboutPage : ContentPage
	{
        AboutViewModel _viewModel;
        public AboutPage()
        {
            InitializeComponent();
            // The same instance is both the binding source and the field that OnAppearing uses.
            BindingContext = _viewModel = new AboutViewModel();
        }
        protected override async void OnAppearing()
        {
            // For example, version 1.2 with build 7 shows "1.2v (7)".
            VersionText.Text = $"{VersionTracking.CurrentVersion}v ({VersionTracking.CurrentBuild})";
            _viewModel.LoadImagesCommand.Execute(null);
            await TabNavigation.LoadCartCount();
        }
        private void CallUsTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var phoneDialer = CrossMessaging.Current.PhoneDialer;
            // On devices that cannot dial, the tap does nothing.
            if (phoneDialer.CanMakePhoneCall)
            {
                phoneDialer.MakePhoneCall("5550100100");
            }
        }

        private async void WhatsAppTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await TabNavigation.OpenUrl("https://wa.me/15550100101");
        }
    }
}

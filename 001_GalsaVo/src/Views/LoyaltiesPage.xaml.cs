/*
 * Shows loyalty entries bound to a LoyaltiesViewModel. Each time the page appears it reloads them
 * and sets HasCard from the stored "cdsocardnumber" value; tapping an entry switches its image and
 * description, and another tap opens LoyaltiesUserPage for that card.
 */
using GalsaVo.ViewModels;
using GalsaVo.Util;
using GalsaVo.Model;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoyaltiesPage : ContentPage
    {
        LoyaltiesViewModel _viewModel;
        public LoyaltiesPage()
        {
            InitializeComponent();            
            BindingContext = _viewModel = new LoyaltiesViewModel();            
        }
                
        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // The tapped view's BindingContext must be a Loyalty, or the cast throws.
            Loyalty loyalty = (Loyalty)((BindableObject)sender).BindingContext;
            // Both flags flip together, so if they start opposite, exactly one stays visible.
            loyalty.ShowImage = !loyalty.ShowImage;
            loyalty.ShowDescription = !loyalty.ShowDescription;
        }

        protected async override void OnAppearing()
        {            
            _viewModel.LoadLoyaltyCommand.Execute(null);            
            var cdsocardnumber = await TokenStore.GetData<string>("cdsocardnumber");       
            // A null or empty stored number counts as having no card.
            _viewModel.HasCard = !String.IsNullOrEmpty(cdsocardnumber);             
        }
                        
        async void TapGestureRecognizer_Tapped_1(System.Object sender, System.EventArgs e)
        {
            var cdsocardnumber = await TokenStore.GetData<string>("cdsocardnumber");
            // The number is passed on unchecked, even when null.
            await TabNavigation.TabbedPage.Navigation.PushAsync(new LoyaltiesUserPage(cdsocardnumber));
        }

        void ItemsCarousel_Scrolled(System.Object sender, Xamarin.Forms.ItemsViewScrolledEventArgs e)
        {
            GalsaVo.Util.ScrollHandler.LogScrollEvent();
        }
    }
}

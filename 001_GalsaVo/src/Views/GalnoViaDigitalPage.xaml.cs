/*
 * Xamarin.Forms page that binds to its view model, loads a digital card each time it appears, and
 * leaves if loading fails.
 */
namespace GalsaVo.Views
{
    using Xamarin.Forms.Xaml;
    using GalsaVo.ViewModels;
    
    public partial class GalnoViaDigitalPage : global::Xamarin.Forms.ContentPage
    {
        private GalnoViaDigitalViewModel _viewModel;

        public GalnoViaDigitalPage(GalnoViaDigitalViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = _viewModel = viewModel;
        }

        protected override async void OnAppearing()
        {
            // A false result pops this page off the navigation stack.
            if (!await _viewModel.LoadDigitalCard())
            {
                await Navigation.PopAsync();
            }
        }
    }
}

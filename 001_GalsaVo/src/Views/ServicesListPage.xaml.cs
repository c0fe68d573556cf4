/*
 * Shows a list of services of one type, with the view model as binding context. The search bar is
 * hidden unless the type is "Service". The list reloads whenever the page appears and on every
 * search-text change. Tapping an item opens its detail page.
 */
using GalsaVo.Model;
using GalsaVo.ViewModels;
using Xamarin.Forms;

namespace GalsaVo.Views
{
    public partial class ServicesListPage : ContentPage
    {
        public ServicesListViewModel _viewModel;
        public ServicesListPage(string type)
        {
            InitializeComponent();
            BindingContext = _viewModel = new ServicesListViewModel(type);
            if (type != "Service")
            {
                ServicesSearchBar.IsVisible = false;
            }
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, not only the first, so returning from a detail page
            // refreshes the list.
            _viewModel.LoadServicesCommand.Execute(null);
        }

        async void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            BindableObject bindable = (BindableObject)sender;
            ServiceDetail item = (ServiceDetail)bindable.BindingContext;

            // On iOS the detail page goes onto the tabbed page's navigation stack. On Android it
            // goes onto this page's own stack. Other platforms do nothing.
            if (Device.RuntimePlatform == "iOS")
            {
                await Util.TabNavigation.TabbedPage.Navigation.PushAsync(new ServiceDetailPage(_viewModel.Type, item));
            }

            if (Device.RuntimePlatform == "Android")
            {
                await Navigation.PushAsync(new ServiceDetailPage(_viewModel.Type, item));
            }
        }

        void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke queues a full reload on the main thread.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                _viewModel.LoadServicesCommand.Execute(null);
            });
        }

        void ItemsCarousel_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            Util.ScrollHandler.LogScrollEvent();
        }
    }
}

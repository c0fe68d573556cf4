/*
 * Serves as the side-menu page of a master-detail layout. The constructor builds one menu view
 * model, binds the page to it and registers it with TabNavigation. Each time the page appears, the
 * menu is rebuilt, a stored localization value is awaited and an analytics event is sent. A tap
 * closes the menu.
 */
using GalsaVo.Shared;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace GalsaVo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMasterDetailPageMaster : ContentPage
    {
        MainMasterDetailPageMasterViewModel _viewModel;

        public Xamarin.Forms.ListView ListView => MenuItemsListView;
        public MainMasterDetailPageMasterViewModel ViewModel => _viewModel;


        public MainMasterDetailPageMaster()
        {
            InitializeComponent();
            this.On<iOS>().SetUseSafeArea(true);

            // One instance backs both the XAML bindings and the ViewModel property, so the page
            // and TabNavigation share the same menu state.
            BindingContext = _viewModel = new MainMasterDetailPageMasterViewModel();

            TabNavigation.SetMenuViewModel(_viewModel);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            _viewModel.CreateMenu();

            // The fetched value is discarded. The analytics event is sent only after this await
            // completes, and the null-conditional call skips logging when no analytics service is
            // registered.
            await TokenStore.GetData<string>("localization");

            DependencyService.Get<IFirebaseAnalyticsService>()?.LogEvent("app_start");
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Clearing IsPresented hides the menu pane of the master-detail page that
            // TabNavigation holds.
            TabNavigation.MasterDetail.IsPresented = false;
        }
    }
}

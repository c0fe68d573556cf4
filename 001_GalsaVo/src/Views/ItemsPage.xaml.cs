/*
 * Code-behind for a product list page. It binds the page to an ItemsViewModel, which loads
 * products and raises ProductNotFound, and answers taps with calls to product, cart and analytics
 * services resolved from the DependencyService. The lifecycle handlers share the view model's
 * LastNavigatedPage, Category and ScannedText, and these decide whether the list reloads when the
 * user comes back from product details, a scan or another page. The camera button checks camera
 * permission, opens a ZXing scanner as a modal page and, when the barcode format is accepted,
 * closes the scanner and loads products by code. Favorite and add-to-cart taps need a valid token
 * and show the login otherwise.
 */
using FFImageLoading.Forms;
using System;
using System.Collections.Generic;
using GalsaVo.Model;
using GalsaVo.Services;
using GalsaVo.ViewModels;
using System.ComponentModel;
using System.Threading;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using System.Threading.Tasks;
using GalsaVo.Util;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using ZXing.Net.Mobile.Forms;
using GalsaVo.Shared;
using GalsaVo.Controls.ui;
using Device = Xamarin.Forms.Device;
using System.Linq;
using GalsaVo.Controls;
using ZXingScannerPage = ZXing.Net.Mobile.Forms.ZXingScannerPage;
using Xamarin.CommunityToolkit.Extensions;
using GalsaVo.Services.Abstraction;

namespace GalsaVo.Views
{
    [DesignTimeVisible(false)]
    public partial class ItemsPage : ContentPage
    {

        /// <summary>
        /// Each constructor resolves these services once, before InitializeComponent.
        /// </summary>
        IProductService _productService;
        ICartService _cartService ;
        IFirebaseAnalyticsService _analyticsService;
        CancellationTokenSource _tokenSource;

        ItemsViewModel _viewModel;
        /// <summary>
        /// Holds the most recently created scanner page so that its result handler can turn
        /// scanning off on it.
        /// </summary>
        ZXingScannerPage scanner;
        public ItemsViewModel ViewModel
        {
            get { return _viewModel; }
        }

        /// <summary>
        /// This constructor shows the navigation bar and starts loading at once. The parameterless
        /// one hides the bar and leaves the first load to the timer in OnAppearing.
        /// </summary>
        public ItemsPage(ItemsViewModel viewModel)
        {
            _productService = DependencyService.Get<IProductService>();
            _cartService = DependencyService.Get<ICartService>();
            _analyticsService = DependencyService.Get<IFirebaseAnalyticsService>();
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, true);
            // The XAML bindings and the code-behind handlers must see the same view model
            // instance, so one assignment sets both.
            BindingContext = _viewModel = viewModel;
            // The handler is subscribed before the load runs, so a not-found result during this
            // first load already shows the popup.
            _viewModel.ProductNotFound += _viewModel_ProductNotFound;
            _viewModel.LoadProductsCommand.Execute(null);
        }
        public ItemsPage()
        {
            _productService = DependencyService.Get<IProductService>();
            _cartService =  DependencyService.Get<ICartService>();
            _analyticsService = DependencyService.Get<IFirebaseAnalyticsService>();
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = _viewModel = new ItemsViewModel();
            _viewModel.ProductNotFound += _viewModel_ProductNotFound;
        }


        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // The check runs once, 100 ms after the page appears, because the timer callback
            // returns false. Unless LastNavigatedPage is in ViewsListNoLoad and the page holds
            // products, the category is cleared and promotions are reloaded. Coming back from a
            // listed page keeps the current results.
            Device.StartTimer(TimeSpan.FromMilliseconds(100),
               () =>
               {

                   if( !_viewModel.ViewsListNoLoad.Contains(_viewModel.LastNavigatedPage) || _viewModel.Products.Count == 0)
                   {
                       _viewModel.Category = string.Empty;
                       _viewModel.IsPromotion = true;
                       _viewModel.LoadProductsCommand.Execute(null);
                   }
                   return false;
               });

            // This runs before the 100 ms timer fires. With an empty list, IsBusy is cleared so
            // the page does not stay marked busy.
            if (_viewModel.Products.Count == 0)
            {
                _viewModel.IsBusy = false;
            }

            // Because of ConfigureAwait(false), any code after this await could resume off the UI
            // thread; nothing follows it here.
            await TabNavigation.LoadCartCount().ConfigureAwait(false);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Leaving for a page not in ViewsListNoLoad clears the navigation marker and the
            // category. Leaving for a listed page keeps them, so OnAppearing skips the reload on
            // return.
            if (!_viewModel.ViewsListNoLoad.Contains(_viewModel.LastNavigatedPage))
            {
                _viewModel.LastNavigatedPage = string.Empty;
                _viewModel.Category = string.Empty;
            }
            // ScannedText is cleared every time, and HasProducts is recomputed from the current
            // count. For example, 0 products gives false.
            _viewModel.ScannedText = string.Empty;
            _viewModel.HasProducts = _viewModel.Products.Count > 0;
        }

        /// <summary>
        /// Returns at once when access is already Granted. Otherwise it may show the rationale
        /// alert first, then asks once and returns whatever status the user chose.
        /// </summary>
        private async Task<PermissionStatus> RequestPermissions()
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
            if (status != PermissionStatus.Granted)
            {
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Camera))
                {

                    await DisplayAlert(LocalizationResourceManager.Instance["AccessCamaraTitle"],
                                       LocalizationResourceManager.Instance["AccessCamaraDescription"],
                                       "OK");
                }
                status = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
            }
            return status;
        }

        /// <summary>
        /// Shows an error-style popup with the NoProductFound text, passing 5 as the popup's second
        /// argument.
        /// </summary>
        private async void _viewModel_ProductNotFound(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new CustomMessagesPopup(new CustomMessagesViewModel(isSuccessMessage: false) { Message = LocalizationResourceManager.Instance["NoProductFound"] }, 5));
        }

        /// <summary>
        /// The tapped element's BindingContext is the Product. Recording ProductDetailPage as
        /// LastNavigatedPage is what OnDisappearing and OnAppearing use to decide about reloading.
        /// The push goes through the tabbed page's navigation, not this page's.
        /// </summary>
        async void OnItemSelected(object sender, EventArgs args)
        {
            var product = (Product)((BindableObject)sender).BindingContext;
            _viewModel.LastNavigatedPage = nameof(ProductDetailPage);
            await TabNavigation.TabbedPage.Navigation.PushAsync(new ProductDetailPage(product));
        }

        private async void CameraButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                var status = await RequestPermissions();

                if (status != PermissionStatus.Granted)
                {
                    await GalsaVo.Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["AccessCamaraTakePhoto"]);
                    return;
                }

                // The overlay's close action pops the modal scanner.
                BarcodeScannerConfiguration.CreateCustomViewOverlay(async () => await Navigation.PopModalAsync());
                scanner = new ZXingScannerPage(BarcodeScannerConfiguration.BehaiviorOptions, BarcodeScannerConfiguration.overlay);
                scanner.IsScanning = true;
                await Navigation.PushModalAsync(scanner);
                scanner.OnScanResult += (ZXing.Result result) =>
                {
                    // Scanning is switched off as soon as any result arrives, before the format
                    // check below.
                    scanner.IsScanning = false;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // A null result gives an empty format string. TryParse then fails and
                        // format keeps its default, so it is the empty-string check that rejects
                        // this case.
                        var resultFormat = result?.BarcodeFormat.ToString() ?? string.Empty;
                        Enum.TryParse(resultFormat, out ZXing.BarcodeFormat format);
                        Logs.Log($"barcode format: {resultFormat}");

                        // Only formats listed in ZXingBarcodeFormats are accepted. The scanned
                        // text becomes the view model's Code, "Scanned" is recorded as the
                        // navigation marker, and the products are loaded by that code.
                        if (!string.IsNullOrEmpty(resultFormat) && BarcodeScannerConfiguration.ZXingBarcodeFormats.Contains(format))
                        {
                            Navigation.PopModalAsync(true);
                            _viewModel.LastNavigatedPage = "Scanned";
                            _viewModel.Code = result.Text;
                            _viewModel.LoadProductsByCodeCommand.Execute(null);
                        }


                    });
                };
            }
            catch (Exception ex)
            {
                // Failures from the permission check or navigation are only written to the
                // console.
                Console.WriteLine("Error: " + ex.Message);
            }

        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

            if (TokenStore.IsValidToken())
            {
                var product = (Product)((BindableObject)sender).BindingContext;
                // was keeps the state before the toggle and chooses the call: a favorite is
                // removed by barcode, and a non-favorite is added with its description. The flag
                // flips before the service answers, so the view changes at once.
                var was = product.IsFavorite;
                product.IsFavorite = !product.IsFavorite;
                var responseService = was ? await _productService.RemoveFavorite(product.BarCode) : await _productService.AddFavorite(product.BarCode, product.Description);

                // Only a successful add shows a confirmation; a removal shows none.
                if (!was && responseService.Success)
                {
                    await PopupNavigation.Instance.PushAsync(new CustomMessagesPopup(new CustomMessagesViewModel(isSuccessMessage: true) { Message = LocalizationResourceManager.Instance["AddedAsFavorite"] }, 5));
                }
            }
            else
            {
                await TabNavigation.ShowLogin();
            }

        }

        private async void AddProductButton_Clicked(object sender, EventArgs e)
        {
            // IsBusy also guards against repeated taps. It is set before the await and cleared
            // after it, whether or not the add succeeded.
            if (_viewModel.IsBusy) return;
            if (TokenStore.IsValidToken())
            {
                _viewModel.IsBusy = true;
                var button = (BindableObject)sender;
                var product = (Product)button.BindingContext;
                // Adds one unit of the product, identified by its barcode.
                var result = await _cartService.AddCartItem(product.BarCode, 1);

                if (result.Success)
                {
                    await PopupNavigation.Instance.PushAsync(new CustomMessagesPopup(new CustomMessagesViewModel(isSuccessMessage: true) { Message = LocalizationResourceManager.Instance["ProductAdded"] }, 5));

                    // The null-conditional call skips analytics when no service is registered.
                    _analyticsService?.LogEvent("add_to_cart", new Dictionary<string, string>
                    {
                        { "item_name", product.Description },
                        { "item_category", product.Category }
                    });
                    await TabNavigation.LoadCartCount();
                    // A prescription product gets an extra alert, shown after the confirmation and
                    // the cart count refresh.
                    if (product.Prescription)
                    {
                        await PopupNavigation.Instance.PushAsync(new PrescriptionAlertPoupPage());                        
                    }
                }

                _viewModel.IsBusy = false;
            }
            else
            {
                await TabNavigation.ShowLogin();
            }

        }

        private void ItemsCollectionView_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            // Scroll events are only passed to the logging helper.
            ScrollHandler.LogScrollEvent();
        }

        private async void OnSearchInputClicked(object sender, EventArgs e)
        {
            // Opens search on the tabbed page's stack with an empty initial query, the same as
            // SearchEntry_Tapped does.
            await TabNavigation.TabbedPage.Navigation.PushAsync( new SearchPage(""));

        }

        private async void SearchEntry_Tapped(object sender, EventArgs e)
        {
            await TabNavigation.TabbedPage.Navigation.PushAsync(new SearchPage(""));
        }
    }

}

/*
 * Code-behind for the home screen. The constructor builds item templates for the ad carousel and
 * the horizontal stacks. Each appearance runs HomeViewModel's LoadCommand, and the stacks are
 * filled only when the view model raises LoadedComplete. OnAppearing also checks a forced log-off
 * flag, starts a 10-second auto-advance timer for the carousel and chains the start-up popups
 * (forced upgrade, OTP, rating or order status, card registration). Tap handlers navigate through
 * Util.TabNavigation, several only with a valid token. OnDisappearing stops the timer and removes
 * the localization handler that OnAppearing adds, so the two must stay paired.
 */
using GalsaVo.Locales;
using GalsaVo.Model.Transport;
using GalsaVo.Services.Abstraction;
using GalsaVo.ViewModels;
using FFImageLoading.Forms;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static ZXing.Net.Mobile.Forms.ZXingScannerPage;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        private readonly ICartService _cartService;
        private readonly IProductService _productService;
        private readonly IUserService _userService;
        private readonly HomeViewModel _viewModel;
        /// <summary>
        /// True while a carousel timer runs for the current appearance, so OnAppearing starts at
        /// most one; OnDisappearing resets it to false.
        /// </summary>
        bool _alreadySlider;
        /// <summary>
        /// Checked by the running timer on each tick; setting it false in OnDisappearing makes the
        /// timer callback return false and stop.
        /// </summary>
        bool _continueSlider;
        /// <summary>
        /// Each new timer captures an incremented value and stops once a newer timer exists.
        /// Example: appear (generation 1), disappear, appear again within 10 seconds (generation
        /// 2); timer 1 sees 1 != 2 and stops even though _continueSlider is true again.
        /// </summary>
        int _sliderGeneration;
        /// <summary>
        /// Held in a field so the OnScanResult handler can reach the same instance;
        /// CameraButton_Clicked replaces it on every click.
        /// </summary>
        private ZXing.Net.Mobile.Forms.ZXingScannerPage scanner;

        public HomePage()
        {
            // Services are resolved from DependencyService before InitializeComponent, so the
            // handlers can use them as soon as the page exists.
            _cartService = DependencyService.Get<ICartService>();
            _productService = DependencyService.Get<IProductService>();
            _userService = DependencyService.Get<IUserService>();
            _continueSlider = true;
            InitializeComponent();
            // The templates are assigned in code after InitializeComponent, because the named
            // controls exist only once it has run.
            MainCarousel.ItemTemplate = CreateMainCarouselItemTemplate();
            // The chained assignment gives the three product stacks the same DataTemplate instance
            // from one LoadDataTemplate call.
            FeaturedProductsDynamicStack.ItemTemplate = LastShoppingDynamicStack.ItemTemplate = TopRankingDynamicStack.ItemTemplate = LoadDataTemplate();
            ActionsDynamicStack.ItemTemplate = CreateActionTemplate();
            AlliancesDynamicStack.ItemTemplate = CreateImageLinkTemplate();
            NavigationPage.SetHasNavigationBar(this, false);
            // The stacks stay empty until LoadedComplete fires; ViewModel_LoadedComplete binds
            // their sources then.
            BindingContext = _viewModel = new HomeViewModel();
            _viewModel.LoadedComplete += ViewModel_LoadedComplete;
        }

        /// <summary>
        /// An async void override: the caller does not wait, so everything after the first await
        /// runs later on the continuation.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // The forced log-off flag is read first. When it is set, the page shows the
            // expired-session error, logs out and returns, skipping the load, the timer and the
            // popups.
            if (await Util.TokenStore.GetData<bool>("ForceLogOff"))
            {
                await Util.DisplayAlert.ShowErrorAsync(Util.LocalizationResourceManager.Instance[nameof(AppResources.ExpiredSession)]);
                Util.TabNavigation.Logout();
                return;
            }
            Util.DynamicLink.ExceuteDynamicLink();
            // Runs on every appearance, so the home data is reloaded each time the page comes back
            // into view.
            _viewModel.LoadCommand.Execute(null);
            // Subscribed on each appearance and removed in OnDisappearing, so there is one
            // subscription while the page is visible.
            Util.LocalizationResourceManager.Instance.PropertyChanged += Instance_PropertyChanged;
            Focus();
          
            if (!_alreadySlider)
            {
                _continueSlider = true;
                int generation = ++_sliderGeneration;
                // Device.StartTimer repeats the callback every 10 seconds for as long as the
                // callback returns true.
                Device.StartTimer(TimeSpan.FromSeconds(10), () =>
                {
                    if (_continueSlider && generation == _sliderGeneration)
                    {
                        // The position change is posted to the main thread because it updates a UI
                        // control.
                        Device.BeginInvokeOnMainThread(() => 
                        {
                            // The count check avoids a modulo by zero while the ad list is still
                            // empty.
                            if (_viewModel.Ads.Count > 0)
                            {
                                // Wraps around the ads: with 3 ads the position runs 0, 1, 2, 0.
                                MainCarousel.Position = (MainCarousel.Position + 1) % _viewModel.Ads.Count;
                            }
                        });
                    }
                    // The return value decides whether the timer keeps running: both the continue
                    // flag and the generation must still match.
                    return _continueSlider && generation == _sliderGeneration;
                });
                _alreadySlider = true;
            }
            // Awaited last, so the timer is already running while the popups show.
            await ShowPopups();
        }

        protected async override void OnDisappearing()
        {
            // Open popups are cleared first, then the timer flags are reset so the next appearance
            // starts a fresh timer.
            await Util.PopupHelper.PopAndCleanStack();
            _continueSlider = false;
            _alreadySlider = false;
            _viewModel.ShowSuggestions = false;
            // Resets the carousel to the first ad for the next appearance.
            MainCarousel.Position = 0;
            Util.LocalizationResourceManager.Instance.PropertyChanged -= Instance_PropertyChanged;
        }

        /// <summary>
        /// Raised by the view model when loading completes. Each stack gets its ItemsSource and
        /// then CreateStack, in that order, for featured, actions, last shopping, top ranking and
        /// alliances.
        /// </summary>
        private void ViewModel_LoadedComplete(object sender, EventArgs e)
        {
            FeaturedProductsDynamicStack.ItemsSource = _viewModel.FeaturedProducts;
            FeaturedProductsDynamicStack.CreateStack();
            ActionsDynamicStack.ItemsSource = _viewModel.Actions;
            ActionsDynamicStack.CreateStack();
            LastShoppingDynamicStack.ItemsSource = _viewModel.LastShoppingProducts;
            LastShoppingDynamicStack.CreateStack();
            TopRankingDynamicStack.ItemsSource = _viewModel.TopRankingProducts;
            TopRankingDynamicStack.CreateStack();
            AlliancesDynamicStack.ItemsSource = _viewModel.TopAlliances;
            AlliancesDynamicStack.CreateStack();
        }

        /// <summary>
        /// Takes one of three branches. A pending forced upgrade shows only that popup. A pending
        /// OTP defers the order-info load and the card popup until the OTP popup's callback.
        /// Otherwise both run directly.
        /// </summary>
        async Task ShowPopups()
        {
            if (await Util.TokenStore.GetData<bool>("IS_UPDATE_REQUIRED"))
            {
                await PopupNavigation.Instance.PushAsync(new ForceUpgradePopupPage(), true);
            }
            else if (IsOtpRequired())
            {
                // The OTP popup gets the email claim from the token. Its callback refreshes the
                // token first and then runs the same steps as the else branch.
                await PopupNavigation.Instance.PushAsync(new OTPValidationPopupPage(Util.TokenStore.GetClaim("email"), async () =>
                {
                    await _userService.ForceRefreshToken();
                    // ShowOrderInProcessPopup is passed to the command as an Action instead of
                    // being awaited here, so ShowGalnoViaIfRequired starts without waiting for it.
                    _viewModel.LoadOrderClientInfoCommand.Execute(new System.Action(async () =>
                    {
                        await ShowOrderInProcessPopup();
                    }));
                    await ShowGalnoViaIfRequired();
                }), true);
            }
            else
            {
                _viewModel.LoadOrderClientInfoCommand.Execute(new System.Action(async () =>
                {
                    await ShowOrderInProcessPopup();
                }));
                await ShowGalnoViaIfRequired();
            }
        }

        /// <summary>
        /// Returns true only when the token is valid, IsOtpValid parses as true, IsOtpVerified is
        /// not true, and the current time falls in the OTP window.
        /// </summary>
        private bool IsOtpRequired()
        {
            if (!Util.TokenStore.IsValidToken())
            {
                return false;
            }
            bool isOtpValid;
            // If TryParse fails, the out value is false: a missing IsOtpValid claim means no OTP,
            // and a missing IsOtpVerified claim counts as not verified.
            bool.TryParse(Util.TokenStore.GetClaim("IsOtpValid"), out isOtpValid);
            bool isOtpVerified;
            bool.TryParse(Util.TokenStore.GetClaim("IsOtpVerified"), out isOtpVerified);

            if (!isOtpValid)
            {
                return false;
            }

            if (isOtpVerified)
            {
                return false;
            }

            DateTime now = DateTime.Now;
            var start = Util.TokenStore.GetClaim("OtpStartTime");
            var end = Util.TokenStore.GetClaim("OtpEndTime");
            // The claims are read as times of day, and TimeSpan.Parse throws if a claim is absent
            // or not in a time format. Both times are applied to today's date.
            TimeSpan startSpan = TimeSpan.Parse(start);
            TimeSpan endSpan = TimeSpan.Parse(end);
            DateTime startDate = now.Date + startSpan;
            DateTime endDate = now.Date + endSpan;

            // The end is extended by six hours. Example: start 08:00 and end 14:00 give true from
            // 08:00 to 20:00 today.
            if (now >= startDate && now <= endDate.AddHours(6)) //Si esta dentro del rango de la hora y la fecha
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The rating popup for an unrated order is pushed first, then the order status popup, if
        /// each piece of data is present.
        /// </summary>
        private async Task ShowOrderInProcessPopup()
        {
            if (_viewModel.OrderRatingStatus != null)
            {
                if (!_viewModel.OrderRatingStatus.IsRated)
                {
                    await PopupNavigation.Instance.PushAsync(new RatingPopupPage(_viewModel.OrderRatingStatus.OrderNumber), true);
                }
            }
            if (_viewModel.OrderInProcess != null)
            {
                OrderInProcess order = _viewModel.OrderInProcess;

                // Hides the status popup for an "Entregado" order completed at least 10 minutes
                // ago. Example: completed at 12:00, it still shows at 12:05 but not at 12:10. An
                // "Entregado" order without CompletedDate still shows.
                if (order.Status == "Entregado" && order.CompletedDate.HasValue && order.CompletedDate.Value.AddMinutes(10) <= DateTime.Now)
                {
                    return;
                }

                // Only these five fields are copied from the order into the popup's view model.
                OrderStatusPopupViewModel vm = new OrderStatusPopupViewModel()
                {
                    OrderNumber = order.OrderNumber,
                    Status = order.Status,
                    SadOrder = order.SadOrder,
                    PickupCode = order.PickupCode,
                    OrderTrackingURL = order.OrderTrackingURL
                };
                await PopupNavigation.Instance.PushAsync(new OrderStatusPopupPage(vm), true);
            }
        }

        private async void MainCarouselGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The tapped layout's BindingContext is the carousel's ad. Its BarCode is searched,
            // the first match opens the product detail, and no match does nothing.
            var model = (InitAd)((BindableObject)sender).BindingContext;
            var productModel = (await _productService.SearchProductByCode(model.BarCode)).FirstOrDefault();
            if (productModel != null)
                await Util.TabNavigation.TabbedPage.Navigation.PushAsync(new ProductDetailPage(productModel));
        }

        private async void FavoriteTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (Util.TokenStore.IsValidToken())
            {
                var model = (Model.Product)((BindableObject)sender).BindingContext;
                // The local flag is flipped before the server call so the heart updates at once;
                // "was" decides between remove and add.
                bool was = model.IsFavorite;
                model.IsFavorite = !model.IsFavorite;
                Model.ServiceResult sr = was ? await _productService.RemoveFavorite(model.BarCode) : await _productService.AddFavorite(model.BarCode, model.Description);
                // A confirmation is shown only when an add succeeds; removals show nothing.
                if (!was && sr.Success)
                    await Util.DisplayAlert.ShowAsync(Util.LocalizationResourceManager.Instance[nameof(AppResources.AddedAsFavorite)]);
            }
            else
            {
                await Util.TabNavigation.ShowLogin();
            }
        }

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on the localization manager triggers a reload 100 ms later.
            // Returning false makes the timer fire once.
            Device.StartTimer(TimeSpan.FromMilliseconds(100), () =>
            {
                _viewModel.LoadCommand.Execute(null);
                return false;
            });
        }

        /// <summary>
        /// Show the popup to register the card
        /// </summary>
        async Task ShowGalnoViaIfRequired()
        {
            // The registration popup shows only with a valid token, no stored card number and the
            // already-shown flag unset.
            var isValidToken = Util.TokenStore.IsValidToken();
            var card = await Util.TokenStore.GetData<string>("cardnumber");
            var alredyShowed = await Util.TokenStore.GetData<bool>("galnovia-alreadyshowed");
            if (isValidToken && !alredyShowed && string.IsNullOrEmpty(card))
            {
                // Waits 3 seconds before pushing, so this popup comes after the others started in
                // ShowPopups.
                await Task.Delay(TimeSpan.FromSeconds(3));
                await PopupNavigation.Instance.PushAsync(new RegisterGalnoViaPopupPage(async (CardValidateResponse result) =>
                 {
                     // A failure with a message shows that message. A success shows a confirmation
                     // and sets the flag. A failure without a message does nothing and leaves the
                     // flag unset, so the popup can return on a later appearance.
                     if (!result.RegisterSuccess && !string.IsNullOrEmpty(result.Message))
                     {
                         await Util.DisplayAlert.ShowErrorAsync(result.Message);
                     }
                     else if (result.RegisterSuccess)
                     {
                         await Util.DisplayAlert.ShowAsync(Util.LocalizationResourceManager.Instance[nameof(AppResources.GalnoViaRegistered)]);
                         await Util.TokenStore.SaveData("galnovia-alreadyshowed", true);
                     }
                 }, async () =>
                 {
                     // The second callback sets the flag without any registration, so after that
                     // path the popup is not offered again.
                     await Util.TokenStore.SaveData("galnovia-alreadyshowed", true);
                 }), true);
            }
        }
      
        /// <summary>
        /// Checks the camera permission, shows the rationale alert when the plugin says to, then
        /// asks. It returns the final status, which can still be denied.
        /// </summary>
        private async Task<PermissionStatus> RequestPermissions()
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
            if (status != PermissionStatus.Granted)
            {
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Camera))
                {
                    await DisplayAlert(Util.LocalizationResourceManager.Instance[nameof(AppResources.AccessCamaraTitle)], Util.LocalizationResourceManager.Instance[nameof(AppResources.AccessCamaraDescription)], "OK");
                }

                status = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();

            }

            return status;
        }


        /// <summary>
        /// Carousel main events
        /// </summary>
        private void ItemsCarousel_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            // Scroll events are only passed to the shared scroll handler for logging.
            Util.ScrollHandler.LogScrollEvent();
        }

        private async void ViewMore_Clicked(object sender, EventArgs e)
        {
            // The sender's Name picks the target section. The three product cases open the items
            // tab with a search type and start its load.
            var label = (Controls.ExtendedLabel)sender;
            switch (label.Name)
            {
                case "FeaturedProducts":
                    var featured_products_page = Util.TabNavigation.LoadTab<ItemsPage>();
                    // Marks the home screen as the page the items tab came from.
                    featured_products_page.ViewModel.LastNavigatedPage = "HomePageSearch";
                    featured_products_page.ViewModel.ItemsSearchType = ItemsSearchType.Featured;
                    featured_products_page.ViewModel.LoadProductsCommand.Execute(null);
                break;

                case "LastShopping":
                    var last_shopping_products_page = Util.TabNavigation.LoadTab<ItemsPage>();
                    last_shopping_products_page.ViewModel.LastNavigatedPage = "HomePageSearch";
                    last_shopping_products_page.ViewModel.ItemsSearchType = ItemsSearchType.LastShopping;
                    last_shopping_products_page.ViewModel.LoadProductsCommand.Execute(null);
                    break;

                case "TopRanking":
                    var top_ranking_products_page = Util.TabNavigation.LoadTab<ItemsPage>();
                    top_ranking_products_page.ViewModel.LastNavigatedPage = "HomePageSearch";
                    top_ranking_products_page.ViewModel.ItemsSearchType = ItemsSearchType.TopSales;
                    top_ranking_products_page.ViewModel.LoadProductsCommand.Execute(null);
                    break;

                case "Alliances":
                    // Alliances and Actions need a logged-in user; without a valid token the login
                    // is shown instead.
                    if (Util.TokenStore.IsValidToken())
                    {
                        await Util.TabNavigation.TabbedPage.Navigation.PushAsync(new AlliancesPage());
                        NavigationPage.SetBackButtonTitle(Util.TabNavigation.TabbedPage, Util.LocalizationResourceManager.Instance["Back"]);
                    }
                    else
                    {
                        await Util.TabNavigation.ShowLogin();
                    }                    
                    break;

                case "Actions":
                    if (Util.TokenStore.IsValidToken())
                    {
                        await Util.TabNavigation.TabbedPage.Navigation.PushAsync(new ServicesPage());
                        NavigationPage.SetBackButtonTitle(Util.TabNavigation.TabbedPage, Util.LocalizationResourceManager.Instance["Back"]);
                    }
                    else
                    {
                        await Util.TabNavigation.ShowLogin();
                    }
                    break;

                default:
                    // A label Name not matched above shows an alert containing that name.
                    await DisplayAlert("Alert", label.Name, "OK");
                    break;
            }
        }

        private async void Loyalty_Tap(object sender, EventArgs e)
        {
            await Util.TabNavigation.TabbedPage.Navigation.PushAsync(new LoyaltiesPage());
        }

        private async void TapAction_Tapped(object sender, EventArgs e)
        {
            var model = (Model.Transport.Action)((BindableObject)sender).BindingContext;

            // The action's Description string picks the page; two values share the map page, and
            // four need a valid token.
            switch (model.Description)
            {
                case "Inmedica":
                case "Sucursales":
                    await Util.TabNavigation.TabbedPage.Navigation.PushAsync(new MapPage());
                    break;
                case "SAD":
                    await Util.TabNavigation.TabbedPage.Navigation.PushAsync(new AboutPage());
                    break;
                case "Boletos":
                    if (Util.TokenStore.IsValidToken())
                    {
                        await Util.TabNavigation.TabbedPage.Navigation.PushAsync(new EventsListPage());
                        NavigationPage.SetBackButtonTitle(Util.TabNavigation.TabbedPage, Util.LocalizationResourceManager.Instance["Back"]);
                    }
                    else
                    {
                        await Util.TabNavigation.ShowLogin();
                    }
                    break;
                case "TarjetaAlnotro":
                    if (Util.TokenStore.IsValidToken())
                    {
                        await Util.TabNavigation.TabbedPage.Navigation.PushAsync(new GalnoViaPage());
                        NavigationPage.SetBackButtonTitle(Util.TabNavigation.TabbedPage, Util.LocalizationResourceManager.Instance["Back"]);
                    }
                    else
                    {
                        await Util.TabNavigation.ShowLogin();
                    }
                    break;
                case "Recargas":
                    if (Util.TokenStore.IsValidToken())
                    {
                        await Util.TabNavigation.TabbedPage.Navigation.PushAsync(new ServicesListPage("Prepaid"));
                        NavigationPage.SetBackButtonTitle(Util.TabNavigation.TabbedPage, Util.LocalizationResourceManager.Instance["Back"]);
                    }
                    else
                    {
                        await Util.TabNavigation.ShowLogin();
                    }
                    break;
                case "Servicios":
                    if (Util.TokenStore.IsValidToken())
                    {
                        await Util.TabNavigation.TabbedPage.Navigation.PushAsync(new ServicesListPage("Service"));
                        NavigationPage.SetBackButtonTitle(Util.TabNavigation.TabbedPage, Util.LocalizationResourceManager.Instance["Back"]);
                    }
                    else
                    {
                        await Util.TabNavigation.ShowLogin();
                    }
                    break;
                default:
                    var itemsPage = Util.TabNavigation.LoadTab<ItemsPage>();
                    itemsPage.ViewModel.LastNavigatedPage = "HomePageSearch";
                    // Any other description is used as a lowercase category, e.g. "Vitaminas"
                    // becomes "vitaminas", for the items tab search.
                    itemsPage.ViewModel.Category = model.Description.ToLower();
                    itemsPage.ViewModel.LoadProductsCommand.Execute(null);
                    break;
            }
        }

        private async void AddProductButton_Clicked(object sender, EventArgs e)
        {
            if (Util.TokenStore.IsValidToken())
            {
                var button = (BindableObject)sender;
                var product = (Model.Product)button.BindingContext;
                // Adds one unit by barcode. On success it shows a confirmation, refreshes the cart
                // count and, for a prescription product, shows the prescription alert. A failed
                // result shows nothing.
                var result = await _cartService.AddCartItem(product.BarCode, 1);
                if (result.Success)
                {
                    await Util.DisplayAlert.ShowAsync(Util.LocalizationResourceManager.Instance[nameof(AppResources.ProductAdded)]);
                    await Util.TabNavigation.LoadCartCount();
                    if (product.Prescription)
                    {
                        await PopupNavigation.Instance.PushAsync(new PrescriptionAlertPoupPage(), true);
                    }
                }
            }
            else
            {
                await Util.TabNavigation.ShowLogin();
            }
        }

        async void CameraButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Stops with an error message unless the camera permission ends up granted.
                var status = await RequestPermissions();
                if (status != PermissionStatus.Granted)
                {
                    await Util.DisplayAlert.ShowErrorAsync(Util.LocalizationResourceManager.Instance[nameof(AppResources.AccessCamaraTakePhoto)]);
                    return;
                }

                // The overlay's close action pops the modal scanner page.
                Util.BarcodeScannerConfiguration.CreateCustomViewOverlay(async () =>
                {
                    await this.Navigation.PopModalAsync();
                });
                // A new scanner page is created on every click and then pushed modally.
                scanner = new ZXing.Net.Mobile.Forms.ZXingScannerPage(Util.BarcodeScannerConfiguration.BehaiviorOptions, Util.BarcodeScannerConfiguration.overlay);
                scanner.IsScanning = true;
                await this.Navigation.PushModalAsync(scanner, true);
                // The handler is attached after the push. Scanning stops at once, then the modal
                // is popped and the search opened on the main thread.
                scanner.OnScanResult += (result) =>
                {
                    scanner.IsScanning = false;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await this.Navigation.PopModalAsync();
                        // A null or empty scan result only closes the scanner.
                        if (result != null && !string.IsNullOrEmpty(result.Text))
                        {
                            await Util.TabNavigation.TabbedPage.Navigation.PushAsync(new SearchPage(result.Text));
                        }
                    });
                };
            }
            catch (Exception ex)
            {

                // Any exception in this flow is only written to the console.
                System.Console.WriteLine("Error: " + ex.Message);
            }
        }

        private async void OnItemSelected(object sender, EventArgs args)
        {
            // The tapped element's BindingContext is the product opened in the detail page.
            var model = (Model.Product)((BindableObject)sender).BindingContext;
            await Util.TabNavigation.TabbedPage.Navigation.PushAsync(new ProductDetailPage(model));
        }

        private async void TapGestureRecognizerTickets_Tapped(object sender, EventArgs e)
        {
            // Both cart taps call ShowCart, with true for tickets and false for the cart.
            await Util.TabNavigation.ShowCart(true);
        }

        private async void TapGestureRecognizerCart_Tapped(object sender, EventArgs e)
        {
            await Util.TabNavigation.ShowCart(false);
        }

        private async void TopImage_Tapped(object sender, EventArgs e)
        {
            // An empty click action does nothing. Otherwise the value must match the http/https
            // pattern to be opened; Regex.IsMatch is not anchored, so a match anywhere in the
            // string is enough.
            if (string.IsNullOrEmpty(_viewModel.TopImageClickAction))
                return;
            if (Regex.IsMatch(_viewModel.TopImageClickAction, @"https?:\/\/(www\.)?[-a-zA-Z0-9@:%._\+~#=]{2,256}\.[a-z]{2,4}\b([-a-zA-Z0-9@:%_\+.~#?&//=]*)"))
            {
                await Util.TabNavigation.OpenUrl(_viewModel.TopImageClickAction);
            }
            else
            {
                await Util.DisplayAlert.ShowErrorAsync(Util.LocalizationResourceManager.Instance[nameof(AppResources.UrlNotValid)]);
            }
        }

        private async void BottomImage_Tapped(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(_viewModel.BottomImageClickAction))
                return;
            // Same rule as TopImage_Tapped, applied to the bottom banner's action.
            if (Regex.IsMatch(_viewModel.BottomImageClickAction, @"https?:\/\/(www\.)?[-a-zA-Z0-9@:%._\+~#=]{2,256}\.[a-z]{2,4}\b([-a-zA-Z0-9@:%_\+.~#?&//=]*)"))
            {
                await Util.TabNavigation.OpenUrl(_viewModel.BottomImageClickAction);
            }
            else
            {
                await Util.DisplayAlert.ShowErrorAsync(Util.LocalizationResourceManager.Instance[nameof(AppResources.UrlNotValid)]);
            }
        }

        private async void OnSearchInputClicked(object sender, EventArgs e)
        {
            // Opens the search page with an empty query.
            await Util.TabNavigation.TabbedPage.Navigation.PushAsync(new SearchPage(""));
        }

        private DataTemplate CreateMainCarouselItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // Each templated item gets its own recognizer, and all of them share one handler
                // that reads the tapped banner from the sender's BindingContext.
                var tapGestureRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                tapGestureRecognizer.Tapped += MainCarouselGestureRecognizer_Tapped;

                // Banners are 216 high and fill their area. Only on iOS the image gets a negative
                // top-left margin.
                var image = new Image
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 216,
                    Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(-1, -1, 0, 0) : new Thickness(0)
                };
                // Binds the image source to the ad's ImageRoute.
                image.SetBinding(Image.SourceProperty, "ImageRoute");

                var layout = new StackLayout
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    Spacing = 0
                };
                layout.GestureRecognizers.Add(tapGestureRecognizer);
                layout.Children.Add(image);

                return layout;
            });
        }

        private DataTemplate CreateActionTemplate()
        {
            return new DataTemplate(() =>
            {
                // Each action tile gets its own recognizer. All of them share TapAction_Tapped,
                // which reads the Action from the frame's BindingContext.
                var tapAction = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                tapAction.Tapped += TapAction_Tapped;

                // A cached image downsampled to the view size; a fixed remote placeholder is shown
                // when loading fails.
                var image = new CachedImage
                {
                    Aspect = Aspect.AspectFit,
                    DownsampleToViewSize = true,
                    ErrorPlaceholder = ImageSource.FromUri(new Uri("https://images.example/app/NoDisponible.jpg"))
                };
                // Binds the image source to the action's ImageLink1.
                image.SetBinding(CachedImage.SourceProperty, "ImageLink1");

                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 130,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                grid.Children.Add(image);

                // A 130 by 130 frame with rounded corners. The recognizer sits on the frame, so
                // the whole tile takes taps.
                var frame = new Frame
                {
                    CornerRadius = 12,
                    Margin = new Thickness(5),
                    Padding = new Thickness(0),
                    WidthRequest = 130,
                    HeightRequest = 130,
                    HasShadow = false,
                    BackgroundColor = Color.Transparent,
                    Content = grid
                };
                frame.GestureRecognizers.Add(tapAction);

                return frame;
            });
        }
    }
}

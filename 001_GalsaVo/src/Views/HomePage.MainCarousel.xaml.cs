/*
 * Drives the home page's main image carousel and its search bar. The constructor builds the
 * carousel's item template in code and subscribes handlers to the reorder events of five dynamic
 * stacks. Tapping a carousel item finds the item at the carousel's current position and branches
 * on its Target string: it navigates to a page, opens a link in the browser, or runs link and
 * share steps on the view model of the AlliancePage held as the application's main page. A text
 * search opens a modal filter page. A barcode scan opens a modal scanner and, for an accepted
 * format, loads the products tab with the scanned code.
 */
using System;
using System.Linq;
using GalsaVo.Util;
using Xamarin.Forms;
using Xamarin.Essentials;
using GalsaVo.Views.Orders;
using GalsaVo.Converters;
using ZXing;
using ZXing.Net.Mobile.Forms;
using System.Threading.Tasks;
using GalsaVo.Model.CarouselItem;
using GalsaVo.Professional.ViewModels.Customers;
using GalsaVo.Controls;
using GalsaVo.Professional.ViewModels.Alliances;
using GalsaVo.Professional.Views.Alliances;
using GalsaVo.Professional.Views.Alliance;
using GalsaVo.Professional.ViewModels.Alliance;
using GalsaVo.Professional.Views.Alliances.Video;
using GalsaVo.Professional.Views.Sales.Offers;
using GalsaVo.Professional.View.Customers.SearchCustomer;
using System.ComponentModel;

namespace GalsaVo.Views
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// InitializeComponent must run first, because it creates MainCarousel and the dynamic
        /// stacks that the next lines use.
        /// </summary>
        public HomePage()
        {
            InitializeComponent();

            // The item template is built in code. Each realized item gets its own tap recognizer
            // that routes to MainCarouselGestureRecognizer_Tapped.
            MainCarousel.ItemTemplate = CreateMainCarouselItemTemplate();

            // Each dynamic stack raises OrderChanged when its order changes. All five are wired
            // here, once per page instance.
            FeaturedProductsDynamicStack.OrderChanged += FeaturedProductsDynamicStack_OrderChanged;
            ActionsDynamicStack.OrderChanged += ActionsDynamicStack_OrderChanged;
            LastShoppingDynamicStack.OrderChanged += LastShoppingDynamicStack_OrderChanged;
            TopRankingDynamicStack.OrderChanged += TopRankingDynamicStack_OrderChanged;
            AlliancesDynamicStack.OrderChanged += AlliancesDynamicStack_OrderChanged;
        }

        private FieldSalesAppViewModel _viewModel { get; set; }

        #region Products

        #region carousel

        /// <summary>
        /// The factory lambda runs once for each item the carousel realizes, so every item gets a
        /// fresh Image and TapGestureRecognizer. The bound CarouselItem becomes the item's binding
        /// context and supplies ImageRoute.
        /// </summary>
        private DataTemplate CreateMainCarouselItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var tapGestureRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The handler is not given the tapped item. It reads MainCarousel.Position
                // instead.
                tapGestureRecognizer.Tapped += MainCarouselGestureRecognizer_Tapped;

                var image = new Image
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 216,
                    Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(-1, -1, 0, 0) : new Thickness(0)
                };
                image.SetBinding(Image.SourceProperty, "ImageRoute");

                var layout = new StackLayout
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    Spacing = 0
                };
                // The recognizer sits on the layout, so a tap anywhere on the item triggers it.
                // The layout holds only the image.
                layout.GestureRecognizers.Add(tapGestureRecognizer);
                layout.Children.Add(image);

                return layout;
            });
        }

        /// <summary>
        /// Dispatches on the tapped item's Target. Named targets are checked first in the if/else
        /// chain. Any other non-null Target goes to the switch below, and a null Target falls
        /// through to the final Site check.
        /// </summary>
        private async void MainCarouselGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (MainCarousel != null)
            {
                if (MainCarousel.ItemsSource != null)
                {
                    // Position indexes the list after OfType filtering. For items [A, B, C] at
                    // Position 2, param is C.
                    var param = (CarouselItem)MainCarousel.ItemsSource.OfType<CarouselItem>().ToList()[MainCarousel.Position];
                    if (param?.Target == "BuySupplies")
                    {
                        // BuySupplies opens ProductDetail for featured products, passing IdTarget
                        // as text.
                        await Navigation.NavigateToTopAsync<ProductDetail>(ViewModel.ViewModel.ForFeaturedProducts, param?.IdTarget.ToString());
                    }
                    else if (param?.Target == "AllianceDownload")
                    {
                        ((AlliancePage)Application.Current.MainPage).ViewModel.ResetLinkValue();

                        // ResetLinkValue runs and TryAddBonus is awaited before IsNewLinkFormat is
                        // read, so the branch sees the state left after both calls.
                        await ((AlliancePage)Application.Current.MainPage).ViewModel.TryAddBonus(true);

                        // In the old format, the item's Link opens in the browser. In the new
                        // format, the link is reset again, the share-file option is hidden and the
                        // alliance for IdTarget is shown.
                        if (!((AlliancePage)Application.Current.MainPage).ViewModel.IsNewLinkFormat)
                        {
                            await Browser.OpenAsync(param?.Link, new BrowserLaunchOptions
                            {
                                LaunchMode = BrowserLaunchMode.SystemPreferred
                            });
                        }
                        else
                        {
                            ((AlliancePage)Application.Current.MainPage).ViewModel.ResetLinkValue();
                            ((AlliancePage)Application.Current.MainPage).ViewModel.IsShareFileVisible = false;
                            ((AlliancePage)Application.Current.MainPage).ViewModel.ShowAlliance(param?.IdTarget.ToString());
                        }
                    }
                    else if (param?.Target == "AllianceProduct")
                    {
                        // int.Parse needs IdTarget's text to be a whole number. For example, "42"
                        // gives SelectedAlianceId 42.
                        await Navigation.PushAsync(new AlliancesPage(new AlliancesPageViewModel()
                        {
                            SelectedAlianceId = int.Parse(param?.IdTarget.ToString()),
                            IsViewOpenedFromAlliances = false
                        }));
                    }
                    else if (param?.Target == "AllianceProductWithCode")
                    {
                        // Same as AllianceProduct, but the parsed id goes to
                        // SelectedSponsorProductId instead.
                        await Navigation.PushAsync(new AlliancesPage(new AlliancesPageViewModel()
                        {
                            SelectedSponsorProductId = int.Parse(param?.IdTarget.ToString()),
                            IsViewOpenedFromAlliances = false
                        }));
                    }
                    else if (param?.Target == "AllianceProductWithCodeOrder")
                    {
                        // The order page receives IdTarget as a string, with no parsing.
                        await Navigation.PushAsync(new AlliancesOrdenPage(param?.IdTarget.ToString()));
                    }
                    else if (param?.Target == "AllianceStoreProduct")
                    {
                        // This replaces the whole main page rather than pushing onto the stack, so
                        // the current navigation stack is dropped.
                        Application.Current.MainPage = new AlliancePage(param?.IdTarget.ToString());
                    }
                    else if (param?.Target == "AllianceWebPage")
                    {
                        // AllianceWebPage pushes a WebPage with flags (true, false).
                        // AllianceWebPageOwn below uses NavigateToTopAsync with (false, true).
                        // Both carry BonusPageIdTarget in a BonusPageViewModel.
                        await Navigation.PushAsync(new WebPage(param?.Link, param?.Title, true, false, new BonusPageViewModel() { BonusPageId = param?.BonusPageIdTarget }));
                    }
                    else if (param?.Target == "AllianceWebPageOwn")
                    {
                        await Navigation.NavigateToTopAsync<WebPage>(param?.Link, param?.Title, false, true, new BonusPageViewModel() { BonusPageId = param?.BonusPageIdTarget });
                    }
                    else if (param?.Target == "AllianceVideo")
                    {
                        // The videos page gets the alliance id as text and the item's Title.
                        await Navigation.PushAsync(new VideosPage(param?.IdTarget.ToString(), param?.Title));
                    }
                    else if (param?.Target == "AllianceOffers")
                    {
                        // CampaignType 1 selects the quantity campaign. Any other value, for
                        // example 2, selects the money campaign.
                        if (param.CampaignType == 1)
                            await Navigation.PushAsync(new CampaignQuantity(Convert.ToInt32(param?.IdTarget.ToString())));
                        else
                            await Navigation.PushAsync(new CampaignMoney(Convert.ToInt32(param?.IdTarget.ToString())));

                        // After navigation, banners are refreshed on a thread-pool task. The
                        // handler waits for that task before returning.
                        await Task.Run(() => { ((AlliancePage)Application.Current.MainPage).ViewModel.GetBannersCommandExecute(); });
                    }
                    else if (param?.Target == "ShareText")
                    {
                        ((AlliancePage)Application.Current.MainPage).ViewModel.ResetLinkValue();

                        // ShareText follows the same reset-and-bonus steps, then assigns FinalLink
                        // before LinkElaborationValue and the share command run. The command
                        // receives Share.RequestAsync as its parameter.
                        await ((AlliancePage)Application.Current.MainPage).ViewModel.TryAddBonus(true);

                        ((AlliancePage)Application.Current.MainPage).ViewModel.FinalLink = param?.Link;
                        ((AlliancePage)Application.Current.MainPage).ViewModel.LinkElaborationValue();
                        ((AlliancePage)Application.Current.MainPage).ViewModel.ShareLinkCommand.Execute(Share.RequestAsync);
                    }
                    else if (param?.Target == "ShareFile")
                    {
                        ((AlliancePage)Application.Current.MainPage).ViewModel.ResetLinkValue();

                        await ((AlliancePage)Application.Current.MainPage).ViewModel.TryAddBonus(true);

                        ((AlliancePage)Application.Current.MainPage).ViewModel.FinalLink = param?.Link;

                        // In the old format, the file is shared through ShareFileCommand. In the
                        // new format, the link is elaborated first and ShareFileLink opens in the
                        // browser.
                        if (!((AlliancePage)Application.Current.MainPage).ViewModel.IsNewLinkFormat)
                        {
                            ((AlliancePage)Application.Current.MainPage).ViewModel.ShareFileCommand.Execute(Share.RequestAsync);
                        }
                        else
                        {
                            ((AlliancePage)Application.Current.MainPage).ViewModel.LinkElaborationValue();

                            await Browser.OpenAsync(((AlliancePage)Application.Current.MainPage).ViewModel.ShareFileLink,
                                new BrowserLaunchOptions
                                {
                                    LaunchMode = BrowserLaunchMode.SystemPreferred
                                });
                        }
                    }
                    else if (param?.Target == "AllianceSales")
                    {
                        // Unlike the other alliance targets, AllianceSales passes the item's Id,
                        // not IdTarget.
                        await Navigation.NavigateToTopAsync<SalesPage>(param?.Id.ToString());

                        await Task.Run(() => { ((AlliancePage)Application.Current.MainPage).ViewModel.GetBannersCommandExecute(); });
                    }
                    else if (param?.Target != null)
                    {
                        // Handles every non-null Target not matched above.
                        switch (param?.Target)
                        {
                            case "Login":
                                // A logged-out user's session is cleared before the login modal
                                // opens. A logged-in user gets an informative message instead.
                                if (!Settings.IsLogged)
                                {
                                    await Settings.Details.ClearSessionAsync();
                                    await Navigation.NavigateToModal<LoginPage>();
                                }
                                else
                                {
                                    await Navigation.NavigateToModal<InformativeMessage>(
                                        "Ya has iniciado sesión.");
                                }

                                break;
                            case "Products":
                                // Requires login. The query string carries Settings.Xferial and
                                // the item's IdTarget. Without login, a message asks the user to
                                // sign in.
                                if (Settings.IsLogged)
                                    await Browser.OpenAsync(new Uri($"https://shop.example/MiPedido.aspx?s={Settings.Xferial}&distribuidor={param?.IdTarget.ToString()}"), new BrowserLaunchOptions
                                    {
                                        LaunchMode = BrowserLaunchMode.SystemPreferred
                                    });
                                else await Navigation.NavigateToModal<InformativeMessage>("Primero es necesario iniciar sesión.");
                                break;
                            case "Profile":
                                // Requires login. The profile link carries Settings.CustomerId.
                                if (Settings.IsLogged)
                                    await Browser.OpenAsync(new Uri($"https://shop.example/perfilcliente?Customer_ID={Settings.CustomerId}"), new BrowserLaunchOptions
                                    {
                                        LaunchMode = BrowserLaunchMode.SystemPreferred
                                    });
                                else await Navigation.NavigateToModal<InformativeMessage>("Primero es necesario iniciar sesión.");
                                break;
                            case "Brands":
                                // Opens a fixed page whether or not the user is logged in.
                                await Browser.OpenAsync("https://www.shop.example/Default.aspx?p=marcas&d=1", new BrowserLaunchOptions
                                {
                                    LaunchMode = BrowserLaunchMode.SystemPreferred
                                });
                                break;
                            case "Whatsapp":
                                if (Settings.IsLogged)
                                {
                                    // Logged-in users get a breadcrumb and a chat registration
                                    // call first. The chat link below opens in every case.
                                    await Log.TriggerBreadCrumb("Clicked on whatsapp", ("Mobile/Component", "HomePage.xaml.cs/MainCarouselTapGestureRecognizer_Tapped"));
                                    var response = await GalsaVoService.Service.ChatRegisterMessageAsync(Settings.Details.Model);
                                }
                                await Browser.OpenAsync(new Uri($"https://wa.me/5215550000000?text=Hola!%20Estoy%20interesado%20en%20conocer%20m%C3%A1s%20acerca%20de%20Tienda%20Ejemplo"), new BrowserLaunchOptions
                                {
                                    LaunchMode = BrowserLaunchMode.SystemPreferred
                                });
                                break;
                            case "Facebook":
                                // Opens a fixed page with no login check.
                                await Browser.OpenAsync("https://facebook.com/tiendaejemplo", new BrowserLaunchOptions
                                {
                                    LaunchMode = BrowserLaunchMode.SystemPreferred
                                });
                                break;
                            default:
                                // An unrecognized Target opens Link only when Site is 2. Any other
                                // Site does nothing.
                                if (param.Site == 2)
                                    await Browser.OpenAsync(param?.Link, new BrowserLaunchOptions
                                    {
                                        LaunchMode = BrowserLaunchMode.SystemPreferred
                                    });
                                break;
                        }
                    }
                    else if (param?.Site == 2 && !string.IsNullOrEmpty(param?.Link))
                    {
                        // A null Target opens Link only when Site is 2 and Link is not empty.
                        await Browser.OpenAsync(param?.Link, new BrowserLaunchOptions
                        {
                            LaunchMode = BrowserLaunchMode.SystemPreferred
                        });
                    }
                }
            }
        }
        #endregion

        #endregion

        #region SearchBar

        private readonly TapGestureRecognizer _scanSearchReconizer = new TapGestureRecognizer();

        /// <summary>
        /// Holds the most recently opened scanner page. It is assigned just before that page is
        /// shown.
        /// </summary>
        private ZXingScannerPage _scanPage;

        /// <summary>
        /// The search text is null when SearchEntry is null. SearchFilters opens inside its own
        /// NavigationPage as a modal.
        /// </summary>
        private async Task SearchProducts()
        {
            await Log.TriggerBreadCrumb("Clicked on SearchProducts", ("Mobile/Component", "HomePage.xaml.cs/SearchProducts"));
            var param = SearchEntry?.Text;
            await Navigation.PushModalAsync(new NavigationPage(new SearchFilters(param)) { Icon = TabIcons.GetOrderPreviewIcon() });
        }

        private async void SearchButton_Pressed(object sender, TappedEventArgs e)
        {
            // The search button and the entry's Completed event share the same path.
            await SearchProducts();
        }

        private async void SearchEntry_Completed(object sender, EventArgs s)
        {
            await SearchProducts();
        }

        /// <summary>
        /// Builds the scanner page, attaches the result callback and shows the page modally. Any
        /// exception raised while building or configuring the page is logged.
        /// </summary>
        private void OnScanBarcodePressed(object sender, TappedEventArgs e)
        {
            try
            {
                // Options and overlay come from the shared BarcodeScannerConfiguration. The
                // overlay shows alignment instructions at the top and no bottom text.
                var scanPage = new ZXingScannerPage(BarcodeScannerConfiguration.ZXingScannerOptions, BarcodeScannerConfiguration.ZXingScannerOverlay)
                {
                    DefaultOverlayTopText = "Alinea el codigo debajo del cuadro visible",
                    DefaultOverlayShowFlashButton = true,
                    DefaultOverlayBottomText = string.Empty
                };

                BarcodeScannerConfiguration.ToggleFlashButtonVisibilty(scanPage);

                // The callback body runs on the main thread because it pops a modal and sets view
                // model state.
                scanPage.OnScanResult += async (result) => await Device.InvokeOnMainThreadAsync(async () =>
                {
                    // Scanning stops before the result is examined or any navigation happens.
                    BarcodeScannerConfiguration.StopScanning(scanPage);

                    var formatString = result.BarcodeFormat.ToString();
                    ZXing.BarcodeFormat format;
                    // The format name is parsed back into ZXing.BarcodeFormat. The return value of
                    // TryParse is ignored, so on failure format holds the enum's default value.
                    Enum.TryParse(formatString, out format);

                    Logs.Log("barcode format: " + formatString);
                    // Only formats listed in ZXingBarcodeFormats go on. Any other format is only
                    // logged.
                    if (!string.IsNullOrEmpty(formatString)
                        && BarcodeScannerConfiguration.ZXingBarcodeFormats.Contains(format))
                    {
                        // The scanner modal is popped before the products tab loads.
                        await Navigation.PopModalAsync();

                        var productsPage = TabNavigation.LoadTab<ItemsPage>();
                        productsPage.ViewModel.LastNavigatedPage = NavPages.Scanned;
                        // LastNavigatedPage and Code are set before LoadProductsByCodeCommand
                        // runs, so the load uses the scanned text.
                        productsPage.ViewModel.Code = result.Text;

                        productsPage.ViewModel.LoadProductsByCodeCommand.Execute(null);
                    }
                });

                _scanPage = scanPage;

                Navigation.PushModalAsync(scanPage);
            }
            catch (Exception ex)
            {
                Logs.Log(ex);
            }
        }

        #endregion
    }
}

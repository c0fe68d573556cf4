/*
 * Runs the cart screen: it lists the cart items held by a CartViewModel and lets the user change
 * quantities, delete items, toggle favourites and go on to checkout. Each time the page appears it
 * reloads the products and may open popups asking the user to register a card or to add a campaign
 * product. The Next button checks stock and prescriptions before it moves on to the pickup or
 * address page. The same view model instance is passed to those pages, so they share the cart
 * state built here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Services.Abstraction;
using GalsaVo.Shared;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartPage : ContentPage
    {
        /// <summary>
        /// Upper limit on tickets when the view model is in ticket checkout; it applies to a single
        /// item and to the sum of units across the cart.
        /// </summary>
        private const int MAX_TICKETS = 4;
        private readonly CartViewModel _viewModel;
        /// <summary>
        /// Used only as a lock so that the plus and minus handlers do not change unit counts at the
        /// same time.
        /// </summary>
        private object _countItems;
        private readonly IProductService _productService;
        private readonly ICartService _cartService;
        private readonly IFirebaseAnalyticsService _analyticsService;

        public CartPage(CartViewModel viewModel)
        {
            _countItems = new object();
            _productService = DependencyService.Get<IProductService>();
            _cartService = DependencyService.Get<ICartService>();
            _analyticsService = DependencyService.Get<IFirebaseAnalyticsService>();

            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, LocalizationResourceManager.Instance["Back"]);
            // A new CartViewModel is created when none is supplied, so _viewModel is never null
            // after construction.
            this.BindingContext = _viewModel = viewModel ?? new CartViewModel();
        }

        /// <summary>
        /// Reads the stored card number and campaign flag, then shows the register-card popup if no
        /// card is stored and the campaign popup if the flag is set; both can be shown, register
        /// first.
        /// </summary>
        private async Task ShowDialogsIfRequired()
        {
            var card = await TokenStore.GetData<string>("cardnumber");
            var isActive = await TokenStore.GetData<bool>("ACTIVE_CAMPAIGN");

            if (string.IsNullOrEmpty(card))
            {
                await ShowRegisterCard();
            }

            if (isActive)
            {
                await ShowCampaignActive();
            }
        }

        private async Task ShowRegisterCard()
        {
            // The callback runs when the popup reports back: a null result means no code was
            // obtained, and an Errorid above zero shows the server message; any other result
            // counts as success.
            await PopupNavigation.Instance.PushAsync(new RegisterGalnoViaPopupPage(async result =>
            {
                if (result == null)
                {
                    await Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["GalnoViaNoCode"]);
                    return;
                }

                if (result.Errorid > 0)
                {
                    await Util.DisplayAlert.ShowErrorAsync(result.Message);
                    return;
                }

                await Util.DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["GalnoViaRegistered"]);

            }, null), true);
        }

        private async Task ShowCampaignActive()
        {
            await PopupNavigation.Instance.PushAsync(new ActiveCampaignPopupPage(async units =>
            {
                // A zero or negative unit count means the user chose nothing, so nothing is added.
                if (units <= 0)
                {
                    return;
                }

                // Adding to the cart needs a logged-in user; otherwise the login screen is shown
                // instead.
                if (TokenStore.IsValidToken())
                {
                    var product = await TokenStore.GetData<Product>("ACTIVE_CAMPAIGN_PRODUCT");

                    // The barcode comes from the campaign product kept in TokenStore under
                    // ACTIVE_CAMPAIGN_PRODUCT, not from the cart list.
                    var result = await _cartService.AddCartItem(product.BarCode, units);    

                    if (result.Success)
                    {
                        // The plural message is used for more than one unit, for example 3 units
                        // shows ProductsAdded and 1 unit shows ProductAdded.
                        if (units > 1)
                        {
                            await Util.DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["ProductsAdded"]);
                        }
                        else
                        {
                            await Util.DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["ProductAdded"]);
                        }

                        _analyticsService?.LogEvent("add_to_cart", new Dictionary<string, string>
                        {
                            { "item_name", product.Description },
                            { "item_category", product.Category },
                        });

                        // Reloads the cart so the newly added campaign item shows in the list.
                        _viewModel.LoadProductsCommand.Execute(null);
                    }
                }
                else
                {
                    await TabNavigation.ShowLogin();
                }

            }), true);
        }

        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            // This is a deferred LINQ query, so Any, Count, FirstOrDefault and ForEach below each
            // re-scan the product list.
            var productsWithOutOfStock = _viewModel.Products.Where(p => p.IsOutOfStock);

            if (productsWithOutOfStock.Any())
            {
                if (productsWithOutOfStock.Count() == 1)
                {
                    var product = productsWithOutOfStock.FirstOrDefault();
                    await Util.DisplayAlert.ShowErrorAsync(string.Format(LocalizationResourceManager.Instance["ProductOutOfStock"], product.Description));
                }
                else
                {
                    var productsListMessage = string.Empty;
                    // Builds one line per product, for example two items A and B give a newline,
                    // "- A ", a newline and "- B ".
                    productsWithOutOfStock.ForEach(p =>
                    {
                        productsListMessage += Environment.NewLine + "- " + p.Description + " ";
                    });
                    await Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["ProductsOutOfStock"] + " " + productsListMessage);
                } 

                // Checkout stops while any item is out of stock.
                return;
            }

            var productsWithPrescription = _viewModel.Products.Where(p => p.Prescription);

            if (productsWithPrescription.Any())
            {
                // The popup starts from the prescription data already on the view model and gets
                // only the items that need a prescription.
                await PopupNavigation.Instance.PushAsync(new RequirePrescriptionPopupPage(_viewModel.PrescriptionModel, async (model) =>
                {
                    // At least one of the two images is required; only then is the model stored
                    // and checkout continued.
                    if (model.HasImage1 || model.HasImage2)
                    {
                        _viewModel.PrescriptionModel = model;

                        if (_viewModel.IsPickup)
                        {
                            await Navigation.PushAsync(new CartPickupPage(_viewModel));
                        }
                        else
                        {

                            await Navigation.PushAsync(new CartAddressPage(_viewModel));
                        }
                    }
                    else
                    {
                        await Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["MedicalPrescriptionNeeded"]);
                    }

                }, productsWithPrescription.ToList()), true);

                // The prescription callback does the navigation, so the normal path below is
                // skipped.
                return;
            }

            // Records the whole cart total as the bank card amount, with the employee card and
            // GalnoVia amounts set to zero.
            await TokenStore.SaveData("LastOnlineMethodSaved", new LastPaymentAmounts
            {
                BankCardAmount = _viewModel.Total,
                EmployeeCardAmount = 0,
                GalnoViaAmount = 0
            });


            if (_viewModel.IsPickup)
            {
                await Navigation.PushAsync(new CartPickupPage(_viewModel));
            }
            else
            {
                await Navigation.PushAsync(new CartAddressPage(_viewModel));
            }
        }

        /// <summary>
        /// Syncs a picker's chosen quantity into the product bound to that row.
        /// </summary>
        private void picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            var product = (Product)(sender as BindableObject).BindingContext;

            if (product == null)
            {
                return;
            }

            var selectedValue = (int)(sender as Picker).SelectedItem;

            // The command runs only when the value really changed, so a picker set to the current
            // units triggers no update.
            if (product.Units != selectedValue)
            {
                product.Units = selectedValue;
                _viewModel.UpdateProductUnitsCommand.Execute(product);
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Products are reloaded every time the page appears, so changes made on other pages
            // are reflected.
            _viewModel.LoadProductsCommand.Execute(null);

            await this.ShowDialogsIfRequired();
        }

        private void MinusTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            lock (this._countItems)
            {
                var product = (Product)(sender as BindableObject).BindingContext;

                if (product == null)
                {
                    return;
                }

                // Going below one unit removes the item instead, for example Units 1 gives 0,
                // which is less than 1, so DeleteProductCommand runs.
                if (product.Units - 1 < 1)
                {
                    this._viewModel.DeleteProductCommand.Execute(product); 
                    return;
                }

                product.Units--;

                // Asks the view model to refresh its counters after the unit change.
                this._viewModel.SetupCounters();
            }
        }

        private void PlusTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            lock (this._countItems)
            {
                var product = (Product)(sender as BindableObject).BindingContext;

                if (product == null)
                {
                    return;
                }

                if(this._viewModel.IsTicketsCheckout && product.Units >= MAX_TICKETS)
                {
                    return;
                }

                // Blocks the increase once the cart holds the limit in total, for example two
                // items with 2 units each sum to 4.
                if (this._viewModel.IsTicketsCheckout && this._viewModel.Products.Sum(p => p.Units) >= MAX_TICKETS)
                {
                    return;
                }

                product.Units++;

                this._viewModel.SetupCounters();
            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (TokenStore.IsValidToken())
            {
                var product = (Product)(sender as BindableObject).BindingContext;

                // The flag is flipped in the UI before the service call; the old value picks
                // remove or add.
                var was = product.IsFavorite;

                product.IsFavorite = !product.IsFavorite;

                var result = was ? await _productService.RemoveFavorite(product.BarCode) : await _productService.AddFavorite(product.BarCode, product.Description);

                // A confirmation is shown only after a successful add, never after a removal.
                if(!was && result.Success)
                {
                    await Util.DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["AddedAsFavorite"]);
                }
            }
            else
            {
                await TabNavigation.ShowLogin();
            }
        }

        private void ItemsCollectionView_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            // Every scroll of the item list is passed to ScrollHandler for logging.
            ScrollHandler.LogScrollEvent();
        }
    }
}

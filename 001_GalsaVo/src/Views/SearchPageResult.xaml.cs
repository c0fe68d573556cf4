/*
 * Code-behind for a search results page that loads products for a suggestion and lets the user
 * filter them, mark favorites, add to the cart or open a product's details. The constructor
 * resolves the product, cart and analytics services, binds a new view model and starts the first
 * load. Every handler works on that one view model, reading or replacing its Products and
 * OriginalSearch lists. Favorite and cart actions require a valid token and otherwise open the
 * login screen.
 */
using System;
using System.Collections.Generic;
using GalsaVo.Services.Abstraction;
using GalsaVo.ViewModels;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using GalsaVo.Util;
using System.Linq;
using System.Threading;
using GalsaVo.Model;

namespace GalsaVo.Views
{
    public partial class SearchPageResult : ContentPage
    {
        /// <summary>
        /// Serves both as the page's BindingContext and as the state each handler reads and
        /// changes.
        /// </summary>
        SearchPageResultViewModel _viewModel;
        private readonly IProductService _productService;
        private readonly ICartService _cartService;
        private readonly GalsaVo.Shared.IFirebaseAnalyticsService _analyticsService;
        private CancellationTokenSource _tokenSource;
        public SearchPageResult(string suggestion, string section = null)
        {
            _productService = DependencyService.Get<IProductService>();
            _cartService = DependencyService.Get<ICartService>();
            _analyticsService = DependencyService.Get<GalsaVo.Shared.IFirebaseAnalyticsService>();
            InitializeComponent();
            BindingContext = _viewModel = new SearchPageResultViewModel();
            // Suggestion is stored apart from SearchText so the filter page's clear path can
            // reload this same query later.
            _viewModel.Suggestion = suggestion;
            // The Sugerencias branch and the default branch do the same thing; only
            // ActiveSubstance starts a different load command.
            if (section == Search.Sugerencias)
            {
                _viewModel.SearchText = suggestion;
                _viewModel.LoadProductsCommand.Execute(null);
            }
            else if (section == Search.ActiveSubstance)
            {
                _viewModel.SearchText = suggestion;
                _viewModel.LoadActiveSubstanceCommand.Execute(null);
            }
            else
            {
                _viewModel.SearchText = suggestion;
                _viewModel.LoadProductsCommand.Execute(null);
            }
        }

        private async void OnClickFilterButton(object sender, EventArgs e)
        {
            try
            {
                // An empty list, for example one left by an earlier filter, is replaced by the
                // original search before the range and brands are computed. If OriginalSearch is
                // also empty, First() below throws and the catch shows the error alert.
                if (_viewModel.Products.Count == 0)
                {
                    _viewModel.Products = _viewModel.OriginalSearch;
                }
                
                // Get price range
                List<Product> priceRangeSearch = _viewModel.Products.OrderBy(p => p.FinalPrice).ToList();
                
                // Get unique brands from products
                List<string> uniqueBrands = _viewModel.Products
                    .Where(p => !string.IsNullOrEmpty(p.Brand))
                    .Select(p => p.Brand)
                    .Distinct()
                    .OrderBy(b => b)
                    .ToList();
                
                int from = 1; // Default min
                int to = 1000; // Default max
                
                if (priceRangeSearch != null)
                {
                    // The int cast drops any fractional part of the price.
                    from = (int)(priceRangeSearch.First()?.FinalPrice);
                    to = (int)(priceRangeSearch.Last()?.FinalPrice);
                    
                    // Ensure we have valid values for the range selector
                    if (from == 0) from = 1;
                    // A zero bound is replaced with the defaults, so all-free results give a range
                    // of 1 to 1000.
                    if (to == 0) to = 1000;
                }
                
                await TabNavigation.TabbedPage.Navigation.PushAsync(new FilterItemsPage(from, to, uniqueBrands,
                    async filterOptions =>
                    {
                        // A null result from the filter page reloads the search for the stored
                        // Suggestion.
                        if (filterOptions != null)
                        {
                            await _viewModel.ApplyFilter(filterOptions);
                        }
                        else
                        {
                            if (_viewModel.LoadProductsCommand != null && _viewModel.LoadProductsCommand.CanExecute(_viewModel.Suggestion))
                            {
                                _viewModel.SearchText = _viewModel.Suggestion;
                                _viewModel.LoadProductsCommand.Execute(_viewModel.Suggestion);
                            }
                        }
                    }, async filterOptions =>
                    {
                        // Products is restored to the full result set before filtering, so the new
                        // options narrow the original search and not the already filtered list.
                        _viewModel.Products = _viewModel.OriginalSearch;
                        await _viewModel.ApplyFilter(filterOptions);
                    }));
            }
            catch (Exception exc)
            {
                await Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["Error"]);
                Logs.Exception(exc);
            }
        }
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (TokenStore.IsValidToken())
            {
                // The tapped element's BindingContext is the Product shown by its template.
                Product product = ((Product)((BindableObject)sender).BindingContext);
                bool was = product.IsFavorite;
                // The flag is flipped before the service call, so the icon changes at once; was
                // keeps the earlier state to choose between removing and adding.
                product.IsFavorite = !product.IsFavorite;
                var result = was ? await _productService.RemoveFavorite(product.BarCode) :
                    await _productService.AddFavorite(product.BarCode, product.Description);
                // The confirmation popup appears only when a new favorite was saved.
                if (!was && result.Success)
                    await PopupNavigation.Instance.PushAsync(new Views.CustomMessagesPopup(new CustomMessagesViewModel(true)
                    {
                        Message = LocalizationResourceManager.Instance["AddedAsFavorite"]
                    }, 5d), true);
            }
            else
            {
                await TabNavigation.ShowLogin();
            }
        }
        async void AddProductButton_Clicked(object sender, EventArgs e)
        {
            // Stops a second tap from starting another add while one is still running.
            if (_viewModel.IsBusy)
            {
                return;
            }

            if (TokenStore.IsValidToken())
            {
                _viewModel.IsBusy = true;
                var button = (BindableObject)sender;
                var product = ((Product)button.BindingContext);
                var result = await _cartService.AddCartItem(product.BarCode);
                // If the add fails, no popup, analytics event or count reload happens, but IsBusy
                // is still cleared below.
                if (result.Success)
                {
                    await PopupNavigation.Instance.PushAsync(new Views.CustomMessagesPopup(new CustomMessagesViewModel(true)
                    {
                        Message = LocalizationResourceManager.Instance["ProductAdded"]
                    }, 5d), true);
                    // 📊 Conversion event: add_to_cart desde resultados de búsqueda
                    _analyticsService?.LogEvent("add_to_cart", new Dictionary<string, string>
                    {
                        { "item_name", product.Description },
                        { "item_category", product.Category }
                    });
                    // Later code resumes on the UI thread, and that includes the prescription
                    // popup and resetting IsBusy.
                    await TabNavigation.LoadCartCount();

                    // The prescription notice comes after the cart count has been reloaded.
                    if (product.Prescription)
                    {
                        await PopupNavigation.Instance.PushAsync(new Views.PrescriptionAlertPoupPage(), true);
                    }
                }

                _viewModel.IsBusy = false;
            }
            else
            {
                await TabNavigation.ShowLogin();
            }
        }
        async void OnItemSelected(object sender, EventArgs args)
        {
            var product = ((Product)((BindableObject)sender).BindingContext);
            // Records the detail page in the view model before it is pushed.
            _viewModel.LastNavigatedPage = "ProductDetailPage";
            await TabNavigation.TabbedPage.Navigation.PushAsync(new ProductDetailPage(product));
        }

        private void ItemsCollectionView_Scrolled(object sender, Xamarin.Forms.ItemsViewScrolledEventArgs e)
        {
            // Each scroll event of the results list is passed to the shared scroll logger.
            GalsaVo.Util.ScrollHandler.LogScrollEvent();
        }
    }
}

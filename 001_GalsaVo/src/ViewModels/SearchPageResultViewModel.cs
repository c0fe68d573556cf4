/*
 * Runs product searches for the results page by free text, active substance or category, fills the
 * Products collection, and lets the user narrow it with price, generic/patent and brand filters.
 * Each loader clears and refills Products under a lock, points OriginalSearch at it and updates
 * HasProducts. Text and substance loads also set favorite flags, raise ProductNotFound on an empty
 * result and refresh the result-count label. Service failures are swallowed by EatException, which
 * returns a null response that stops the load.
 */
using GalsaVo.Model;
using GalsaVo.Util;
using GalsaVo.Views;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class SearchPageResultViewModel : BaseViewModel
    {
        public ObservableCollection<Product> Products { get; set; }
        /// <summary>
        /// After a load this refers to the same instance as Products; ApplyFilter assigns new
        /// collections to Products, leaving this one as the unfiltered base.
        /// </summary>
        public ObservableCollection<Product> OriginalSearch { get; set; }
        public ICommand LoadProductsCommand { get; set; }
        public ICommand LoadActiveSubstanceCommand { get; set; }
        public event EventHandler ProductNotFound;

        public string Category { get; set; }

        public bool IsPromotion { get; set; }

        public ItemsSearchType ItemsSearchType { get; set; }

        public string SearchText { get; set; }

        public string Suggestion { get; set; }

        /// <summary>
        /// Set just before a category or text load starts and reset when the load command finishes;
        /// together with IsBusy it makes the load command skip a call that arrives while its own
        /// load is still busy.
        /// </summary>
        private bool _loaded = false;

        private string _lastNavigatedPage;

        public string LastNavigatedPage
        {
            get { return _lastNavigatedPage; }
            set { SetProperty(ref _lastNavigatedPage, value); }
        }

        public string _scannedText = string.Empty;

        public string ScannedText
        {
            get { return _scannedText; }
            set { SetProperty(ref _scannedText, value); }
        }

        private bool _hasProducts;

        public bool HasProducts
        {
            get { return _hasProducts; }
            set { SetProperty(ref _hasProducts, value); }
        }

        private bool _showSuggestions;
        public bool ShowSuggestions
        {
            get { return _showSuggestions; }
            set { SetProperty(ref _showSuggestions, value); }
        }

        private double _suggestionBoxHeight = 350;

        public double SuggestionBoxHeight
        {
            get { return _suggestionBoxHeight; }
            set { SetProperty(ref _suggestionBoxHeight, value); }
        }

        /// <summary>
        /// ResultCountLabel is a localized format string whose first placeholder receives the
        /// product count, starting at zero.
        /// </summary>
        private string _searchResult = string.Format(LocalizationResourceManager.Instance["ResultCountLabel"], 0);

        public string SearchResult
        {
            get { return _searchResult; }
            set { SetProperty(ref _searchResult, value); }
        }

        public object load = new object();
        public SearchPageResultViewModel()
        {
            Products = new ObservableCollection<Product>();
            OriginalSearch = new ObservableCollection<Product>();
            // Both properties start as the same empty collection, so a filter applied before any
            // load works on an empty set.
            OriginalSearch = Products;
            LoadProductsCommand = new Command(async(s) => await ExcecuteLoadProductsCommand());
            LoadActiveSubstanceCommand = new Command(async (s) => await ExcecuteActiveSubstanceCommand());
        }

        public async Task ApplyFilter(FilterOptions filterOptions)
        {
            IsBusy = true;

            // Filtering restarts from the unfiltered set each time, so a new call replaces earlier
            // filters instead of narrowing them further.
            Products = OriginalSearch;

            // The price filter runs whenever the minimum is zero or more or the maximum is
            // positive. Bounds are inclusive with one unit added to the maximum: min 10 and max 50
            // keep products priced 10 through 51.
            if (filterOptions.SelectedMinPrice >= 0 || filterOptions.SelectedMaxPrice > 0)
            {
                Products = new ObservableCollection<Product>(Products.Where(p => p.FinalPrice >= ((decimal)filterOptions.SelectedMinPrice) &&
                                                    p.FinalPrice <= ((decimal)filterOptions.SelectedMaxPrice + decimal.One)));
            }

            if (!string.IsNullOrWhiteSpace(filterOptions.SelectedGenericOrPatent))
            {
                // The selected option is compared with the localized generic label, so any other
                // non-blank choice keeps only non-generic products.
                var isGeneric = filterOptions.SelectedGenericOrPatent == LocalizationResourceManager.Instance["ProductTypeGeneric"];
                Products = new ObservableCollection<Product>(Products.Where(p => p.IsGeneric == isGeneric));
            }

            if(!string.IsNullOrWhiteSpace(filterOptions.SelectedBrand))
            {
                Products = new ObservableCollection<Product>(Products.Where(p => p.Brand == filterOptions.SelectedBrand));
            }

            // Products is a plain auto-property, so the view only picks up the reassigned
            // collection through this explicit notification.
            OnPropertyChanged(nameof(Products));

            SearchResult = string.Format(LocalizationResourceManager.Instance["ResultCountLabel"], Products.Count);

            IsBusy = false;
        }

        /// <summary>
        /// Chooses one source: a category load when Category is set, SearchText is empty and
        /// IsPromotion is false, otherwise a text search when SearchText is set. Afterwards _loaded
        /// is reset and SearchText is cleared and announced, so each search text drives one load
        /// only.
        /// </summary>
        private async Task ExcecuteLoadProductsCommand()
        {
            if (_loaded && IsBusy)
                return;

            var isCategory = !string.IsNullOrEmpty(Category) && string.IsNullOrEmpty(SearchText) && !IsPromotion;

            if (isCategory)
            {
                IsPromotion = false;
                _loaded = true;
                await ExecuteLoadProductsByCategoryCommand();
            }

            if (!isCategory && !string.IsNullOrEmpty(SearchText))
            {
                IsPromotion = false;
                _loaded = true;
                await ExecuteLoadProductsCommand();
            }

            // When neither branch ran, no loader cleared IsBusy, so it is cleared here.
            if (!_loaded)
            {
                IsBusy = false;
            }

            _loaded = false;
            SearchText = string.Empty;
            OnPropertyChanged(nameof(SearchText));
        }

        /// <summary>
        /// Requires a non-empty SearchText but, unlike the text search, no minimum length. A null
        /// response, including one produced by a swallowed exception, ends the load with IsBusy
        /// cleared and Products untouched.
        /// </summary>
        private async Task ExcecuteActiveSubstanceCommand()
        {
            if (string.IsNullOrEmpty(SearchText))
                return;

            IsBusy = true;

            Logs.Log(SearchText);

            var response = await EatException(() => _productService.GetProductsByActiveSubstance(SearchText));

            Logs.Log("Items", response);

            if (response == null)
            {
                IsBusy = false;
                return;
            }

            lock (load)
            {
                try
                {
                    Products.Clear();

                    foreach (var product in response)
                    {
                        product.IsFavorite = _favoriteService.IsFavorite(product.BarCode);
                        Products.Add(product);
                    }

                    OriginalSearch = Products;
                    HasProducts = Products.Any();

                    if (!HasProducts)
                    {
                        // Raised only after a call that returned an empty list, not when the call
                        // failed.
                        ProductNotFound?.Invoke(this, new EventArgs());
                    }

                    SearchResult = string.Format(LocalizationResourceManager.Instance["ResultCountLabel"], Products.Count);
                }
                catch (Exception ex)
                {
                    Logs.Exception(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        private async Task ExecuteLoadProductsCommand()
        {
            if (string.IsNullOrEmpty(SearchText))
                return;

            // Texts of one or two characters send no request; e.g. "as" returns here while "asp"
            // is searched.
            if (SearchText.Length < 3)
                return;

            IsBusy = true;

            var response = await EatException(() => _productService.SearchProduct(SearchText));

            if (response == null)
            {
                IsBusy = false;
                return;
            }

            lock (load)
            {
                try
                {
                    Products.Clear();

                    foreach (var product in response)
                    {
                        product.IsFavorite = _favoriteService.IsFavorite(product.BarCode);
                        Products.Add(product);
                    }

                    OriginalSearch = Products;
                    HasProducts = Products.Any();

                    if (!HasProducts)
                    {
                        ProductNotFound?.Invoke(this, new EventArgs());
                    }

                    SearchResult = string.Format(LocalizationResourceManager.Instance["ResultCountLabel"], Products.Count);
                }
                catch (Exception ex)
                {
                    Logs.Exception(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Category results are copied as they are: favorite flags are not set, ProductNotFound is
        /// not raised and SearchResult is not updated here.
        /// </summary>
        private async Task ExecuteLoadProductsByCategoryCommand()
        {
            if (string.IsNullOrEmpty(Category))
                return;

            IsBusy = true;

            var response = await EatException(() => _productService.GetProductsByCategory(Category));

            if (response == null)
            {
                IsBusy = false;
                return;
            }

            lock (load)
            {
                try
                {
                    Products.Clear();

                    foreach (var product in response)
                    {
                        Products.Add(product);
                    }

                    OriginalSearch = Products;
                    HasProducts = Products.Any();
                }
                catch (Exception ex)
                {
                    Logs.Exception(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Awaits the given call and returns its result. On any exception it clears IsBusy and
        /// returns default(T), null for reference types, which the loaders treat as no response.
        /// </summary>
        public async Task<T> EatException<T>(System.Func<Task<T>> f)
        {
            try
            {
                return await f();
            }
            catch (System.Exception)
            {
                IsBusy = false;
            }

            return default(T);
        }
    }
}

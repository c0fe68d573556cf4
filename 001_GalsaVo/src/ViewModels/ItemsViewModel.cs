/*
 * Drives the product list page. It fills one shared Products collection from whichever source the
 * page was opened for: a category, a text search, promotions, a scanned code, or the featured,
 * last-shopping and top-sales lists. It also maintains the predictive search suggestions.
 * ExcecuteLoadProductsCommand picks the source from Category, SearchText, IsPromotion and
 * ItemsSearchType, which callers set before invoking LoadProductsCommand, and the one-shot flags
 * are reset after use. Every loader calls its service through EatException, which turns a failure
 * into a null result, then clears and refills Products inside a lock on load. ProductNotFound is
 * raised when a text search, code lookup or one of the three list loads ends with no products.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.CommunityToolkit.ObjectModel;

using GalsaVo.Views;
using GalsaVo.Model;
using GalsaVo.Util;
using GalsaVo.Services;
using System.Net.Http;
using GalsaVo.Model.Transport;

namespace GalsaVo.ViewModels
{
    public class ItemsViewModel : BaseViewModel
    {
        private string _lastNavigatedPage;
        public string LastNavigatedPage
        {
            get
            {
                return _lastNavigatedPage;
            }
            set
            {
                SetProperty(ref _lastNavigatedPage, value);
            }
        }

        public List<string> ViewsListNoLoad = new List<string>
        {
            "HomePageSearch",
            "ProductDetailPage",
            "CategoriesPageSelected",
            "CategoriesPageSearch",
            "Scanned"
        };

        public ObservableCollection<Product> Products { get; set; }
        public string SearchText { get; set; }
        public ObservableCollection<string> Suggestions { get; set; }
        public string _scannedText = string.Empty;
        public string ScannedText
        {
            get => _scannedText;
            set
            {
                SetProperty(ref _scannedText, value);
            }
        }
        private string _code = string.Empty;
        public string Code
        {
            get => _code;
            set
            {
                SetProperty(ref _code, value);
            }
        }

        /// <summary>
        /// Every loader and the suggestion update take this lock around clearing and refilling
        /// their collections.
        /// </summary>
        public object load = new object();

        /// <summary>
        /// Counter incremented on every predictive request. A response is applied only if no newer
        /// request started while it was awaited.
        /// </summary>
        private int _predictiveRequest;

        private double _suggestionBoxHeight = 350;
        public double SuggestionBoxHeight
        {
            get => _suggestionBoxHeight;
            set
            {
                SetProperty(ref _suggestionBoxHeight, value);
            }
        }

        public string Category { get; set; }
        public bool IsPromotion { get; set; }
        public ItemsSearchType ItemsSearchType { get; set; }

        public Command LoadProductsCommand { get; set; }
        public Command LoadProductsByCodeCommand { get; set; }
        public Command LoadPredictiveListCommand { get; set; }

        public event EventHandler ProductNotFound;

        private bool _hasProducts;
        public bool HasProducts
        {
            get => _hasProducts;
            set
            {
                SetProperty(ref _hasProducts, value);
            }
        }

        private bool _showSuggestions;
        public bool ShowSuggestions
        {
            get => _showSuggestions;
            set
            {
                SetProperty(ref _showSuggestions, value);
            }
        }

        /// <summary>
        /// Set while the current ExcecuteLoadProductsCommand call has started a loader. Together
        /// with IsBusy, it turns away a second call that arrives while a load is running. It is
        /// cleared at the end of every call.
        /// </summary>
        bool _loaded;

        public ItemsViewModel()
        {
            Products = new ObservableCollection<Product>();
            Suggestions = new ObservableCollection<string>();
            LoadProductsCommand = new Command(async (object s) => await ExcecuteLoadProductsCommand());
            LoadPredictiveListCommand = new Command(async (object s) => await ExecuteLoadPredictiveListCommand((string)s));
            LoadProductsByCodeCommand = new Command(async (object s) => await ExecuteLoadProductsByCodeCommand());
        }

        async Task ExcecuteLoadProductsCommand()
        {
            /// fix for iPhone. 
            /// workaround for when filtering by category and by description at the same time.
            if (_loaded && IsBusy)
            {
                return;
            }

            ClearSuggestions();

            // Category is chosen only when there is no search text and no promotion flag. For
            // example, Category set with SearchText "abc" goes to the text search instead.
            var isCategory = !String.IsNullOrEmpty(Category) && String.IsNullOrEmpty(SearchText) && !IsPromotion;

            if (isCategory)
            {
                IsPromotion = false;
                _loaded = true;
                await ExecuteLoadProductsByCategoryCommand();
            }

            if (!isCategory && !String.IsNullOrEmpty(SearchText))
            {
                IsPromotion = false;
                _loaded = true;
                await ExecuteLoadProductsCommand();
            }

            // Promotion can run only when SearchText is empty, because the category branch
            // requires IsPromotion to be false and the text branch clears it. The flag is cleared
            // again after loading, so it applies to one call only.
            if (IsPromotion)
            {
                _loaded = true;
                await ExecuteLoadPromotionProductsCommand();
                IsPromotion = false;
            }

            // Each list source is consumed once: every case resets ItemsSearchType to None before
            // loading, so the next call won't repeat it. It can still run after one of the
            // branches above and reload Products a second time.
            switch (ItemsSearchType)
            {
                case ItemsSearchType.Featured:
                    IsPromotion = false;
                    _loaded = true;
                    ItemsSearchType = ItemsSearchType.None;
                    await ExecuteLoadFeaturedProductsCommand();
                    break;
                case ItemsSearchType.LastShopping:
                    IsPromotion = false;
                    _loaded = true;
                    ItemsSearchType = ItemsSearchType.None;
                    await ExecuteLoadLastShoppingProductsCommand();
                    break;
                case ItemsSearchType.TopSales:
                    IsPromotion = false;
                    _loaded = true;
                    ItemsSearchType = ItemsSearchType.None;
                    await ExecuteLoadTopSalesAppCommand();
                    break;
            }

            // When no loader ran, nothing else clears IsBusy, so it is cleared here.
            if (!_loaded)
            {
                IsBusy = false;
            }

            _loaded = false;

            // The search text is cleared after every call, so a later load without new text won't
            // repeat the search.
            SearchText = string.Empty;
            OnPropertyChanged("SearchText");
        }

        public void ClearSuggestions()
        {
            ShowSuggestions = false;
            Suggestions.Clear();
        }

        async Task ExecuteLoadProductsCommand()
        {
            // A search needs at least three characters. For example, "ab" only clears IsBusy and
            // leaves Products unchanged.
            if (string.IsNullOrEmpty(SearchText)) return;
            if (SearchText.Length < 3) { IsBusy = false; return; }
            IsBusy = true;

            var products = await EatException(() => _productService.SearchProduct(SearchText));

            if(products == null) {
                IsBusy = false;
                return;
            }

            lock(load)
            {
                try
                {
                    Products.Clear();

                    foreach (var product in products)
                    {
                        // Marks each result with the favorite state the favorite service reports
                        // for its bar code. The other loaders do not set this flag.
                        product.IsFavorite = _favoriteService.IsFavorite(product.BarCode);
                        Products.Add(product);
                    }

                    HasProducts = Products.Any();

                    if (!HasProducts)
                    {
                        ProductNotFound?.Invoke(this, new EventArgs());
                    }
                }
                catch (Exception exception)
                {
                    Logs.Exception(exception);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        async Task ExecuteLoadPromotionProductsCommand()
        {
            IsBusy = true;

            var products = await EatException(_productService.GetPromotionProducts);

            if (products == null) {
                IsBusy = false;
                return;
            }

            lock (load)
            {
                try
                {
                    Products.Clear();
                    foreach (var product in products)
                    {
                        Products.Add(product);
                    }
                    HasProducts = Products.Any();
                }
                catch (Exception exception)
                {
                    Logs.Exception(exception);
                }
                finally
                {
                    IsBusy = false;
                }
            }

        }

        async Task ExecuteLoadProductsByCategoryCommand()
        {
            if (string.IsNullOrEmpty(Category)) return;
            IsBusy = true;

            var products = await EatException(() => _productService.GetProductsByCategory(Category));

            if(products == null) {
                IsBusy = false;
                return;
            }

            lock(load)
            {
                try
                {
                    Products.Clear();
                    foreach (var product in products)
                    {
                        Products.Add(product);
                    }
                    HasProducts = Products.Any();
                }
                catch (Exception exception)
                {
                    Logs.Exception(exception);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        async Task ExecuteLoadProductsByCodeCommand()
        {
            if (string.IsNullOrEmpty(Code)) return;

            IsBusy = true;

            // Shows the scanned code through the localized ScannedText format, then pauses half a
            // second before the lookup.
            ScannedText = string.Format(LocalizationResourceManager.Instance["ScannedText"], Code);
            await Task.Delay(TimeSpan.FromSeconds(0.5));

            var items = await EatException(() => _productService.SearchProductByCode(Code));

            if(items == null) {
                IsBusy = false;
                return;
            }

            lock(load)
            {
                try
                {
                    Products.Clear();
                    foreach (var product in items)
                    {
                        // Null entries in the service result are skipped, so the not-found check
                        // counts only real products. The featured, last-shopping and top-sales
                        // loaders below do the same.
                        if (product != null)
                        {
                            Products.Add(product);
                        }
                    }

                    if (Products.Count == 0)
                    {
                        ProductNotFound?.Invoke(this, new EventArgs());
                    }
                }
                catch (Exception exception)
                {
                    Logs.Exception(exception);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        async Task ExecuteLoadFeaturedProductsCommand()
        {
            IsBusy = true;

            var others = await EatException(() => _productService.GetFeaturedProducts());

            if(others == null) {
                IsBusy = false;
                return;
            }

            lock (load)
            {
                try
                {
                    Products.Clear();

                    foreach (var product in others)
                    {
                        if (product != null)
                        {
                            Products.Add(product);
                        }
                    }

                    if (Products.Count == 0)
                    {
                        ProductNotFound?.Invoke(this, new EventArgs());
                    }

                }
                catch (Exception exception)
                {
                    Logs.Exception(exception);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        async Task ExecuteLoadLastShoppingProductsCommand()
        {
            IsBusy = true;

            var others = await EatException(() => _productService.GetLastShopping("grid"));

            if(others == null) {
                IsBusy = false;
                return;
            }

            lock(load)
            {
                try
                {
                    Products.Clear();
                    foreach (var product in others)
                    {
                        if (product != null)
                        {
                            Products.Add(product);
                        }
                    }
                    if (Products.Count == 0)
                    {
                        ProductNotFound?.Invoke(this, new EventArgs());
                    }
                }
                catch (Exception exception)
                {
                    Logs.Exception(exception);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        async Task ExecuteLoadTopSalesAppCommand()
        {
            IsBusy = true;

            var others = await EatException(() => _productService.GetTopSalesAppProducts());

            if(others == null) {
                IsBusy = false;
                return;
            }

            lock (load)
            {
                try
                {
                    Products.Clear();
                    foreach (var product in others)
                    {
                        if (product != null)
                        {
                            Products.Add(product);
                        }
                    }
                    if (Products.Count == 0)
                    {
                        ProductNotFound?.Invoke(this, new EventArgs());
                    }
                }
                catch (Exception exception)
                {
                    Logs.Exception(exception);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        async Task ExecuteLoadPredictiveListCommand(string text)
        {
            // Suggestions are cleared before the request number is taken, so an empty text clears
            // the box and also makes any pending response stale.
            Suggestions.Clear();
            var request = ++_predictiveRequest;

            if (String.IsNullOrEmpty(text)) return;

            _analyticsService.LogEvent("view_search_results", new System.Collections.Generic.Dictionary<string, string>() {
                { "search_term", text }
            });

            PredectiveListWithSugerenceResponse predectiveListResponse =
            await EatException(() => _productService.GetPredictiveListWithSugerence(text));

            // A newer request started while this one was awaited. For example, typing "asp" then
            // "aspi" makes the "asp" response arrive with request 1 while _predictiveRequest is 2,
            // so that response is discarded.
            if (request != _predictiveRequest) return;

            // Without products no suggestions are shown, even if a suggested term came back.
            if(predectiveListResponse == null || predectiveListResponse.Result == null || predectiveListResponse.Result.Products == null || !predectiveListResponse.Result.Products.Any()){
                IsBusy = false;
                return;
            }

            lock (load) {
                try {
                    // The box height is the product count times a row height of 38 on Android and
                    // 45 elsewhere; 4 products on Android give 152. The extra suggested term is
                    // not counted in the height.
                    SuggestionBoxHeight = predectiveListResponse.Result.Products.Count() * (Device.RuntimePlatform == "Android" ? 38 : 45);

                    if (!String.IsNullOrEmpty(predectiveListResponse.Result.Sugerence)) {
                        Suggestions.Add(predectiveListResponse.Result.Sugerence);
                    }

                    if (predectiveListResponse.Result.Products != null) {
                        predectiveListResponse.Result.Products.ForEach(p => Suggestions.Add(p));
                    }

                    ShowSuggestions = true;
                }
                catch (Exception exception) {
                    Logs.Exception(exception);
                }
                finally {
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Returns default(T), which is null for reference types, when the call throws, and clears
        /// IsBusy. Callers treat null as failure and stop.
        /// </summary>
        public async Task<T> EatException<T>(Func<Task<T>> a) {
            try {
                return await a();
            }
            catch (Exception) {
                IsBusy = false;
            }
            return default(T);
        }
    }
}

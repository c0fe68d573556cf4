/*
 * Shows one product's details and lets the user add it or related products to the cart, mark it as
 * a favorite, zoom its images and search by its active substance. The constructor resolves the
 * services, sets the item templates, binds a ProductDetailViewModel, logs a select_item event and
 * asks the view model to load details by barcode. The tap handlers then act on that shared view
 * model. Tapping a related product reloads the same page for it instead of opening a new one. Cart
 * and favorite actions first check the token and open login when it is not valid.
 */
using GalsaVo.Services.Abstraction;
using GalsaVo.Shared;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDetailPage : ContentPage
    {
        /// <summary>
        /// Shared by every handler, and replaced only in the constructor; its Product and Units
        /// hold the current selection.
        /// </summary>
        public ProductDetailViewModel _viewModel;
        /// <summary>
        /// Serves only as the lock object for the unit counter handlers, so it must exist before
        /// any tap can arrive.
        /// </summary>
        private object _countItems;
        private ICartService _cartService;
        private IProductService _productService;
        private IFirebaseAnalyticsService _analyticsService;

        public ProductDetailPage(Model.Product product)
        {
            _cartService = DependencyService.Get<ICartService>();
            _productService = DependencyService.Get<IProductService>();
            _analyticsService = DependencyService.Get<IFirebaseAnalyticsService>();
            _countItems = new object();
            InitializeComponent();
            // Templates are assigned before BindingContext so the bound collections render with
            // them as soon as the view model supplies data.
            ProductImagesCarousel.ItemTemplate = CreateProductImageTemplate();
            BindableLayout.SetItemTemplate(ProductInformationStack, new DataTemplate(CreateSectionTemplate));
            BindableLayout.SetItemTemplate(ProductsOfInterestStack, new DataTemplate(LoadProductOfInterestTemplate));
            BindableLayout.SetItemTemplate(OrderAgainStack, new DataTemplate(LoadProductItemTemplate));
            BindableLayout.SetItemTemplate(MostSoldStack, new DataTemplate(LoadProductItemTemplate));

            BindingContext = _viewModel = new ProductDetailViewModel(product);
            _analyticsService?.LogEvent("select_item", new Dictionary<string, string>
            {
                { "item_name", product.Description },
                { "item_category", product.Category },
            });
            // Starts the cart badge refresh without waiting for it, so construction is not blocked
            // by the call.
            TabNavigation.LoadCartCount().ConfigureAwait(false);
            _viewModel.ExcecuteGetProductDetails.Execute(product.BarCode);

        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await TabNavigation.LoadCartCount();
            // The page name is recorded on both appearing and disappearing, so ItemsPage sees this
            // page as the last one either way.
            TabNavigation.ExcecuteTabFuncionts<ItemsPage>().ViewModel.LastNavigatedPage = nameof(ProductDetailPage);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            TabNavigation.ExcecuteTabFuncionts<ItemsPage>().ViewModel.LastNavigatedPage = nameof(ProductDetailPage);
        }
        private void MinusTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            lock (_countItems)
            {
                if (_viewModel.Product == null)
                    return;

                // Keeps Units at least 1: with Units at 1, 1 - 1 = 0 is below 1, so the tap is
                // ignored.
                if (_viewModel.Units - 1 < 1)
                    return;

                _viewModel.Units -= 1;
            }
        }

        private void PlusTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            lock (_countItems)
            {
                if (_viewModel.Product == null)
                    return;

                // No upper bound is enforced here; the only guard is that a product has loaded.
                _viewModel.Units += 1;
            }
        }

        private async System.Threading.Tasks.Task AddProdutToCart(Model.Product product, bool isSuggested)
        {
            // The main Add button passes true, so it adds the chosen Units (for example 3). A
            // product-of-interest button passes false and always adds 1.
            var units = isSuggested ? _viewModel.Units : 1;

            var serviceResult = await _cartService.AddCartItem(product.BarCode, units);
            if (serviceResult.Success)
            {
                // The plural text is chosen only when more than one unit was added, so 3 units
                // gives ProductsAdded and 1 gives ProductAdded.
                var message = units > 1 ? LocalizationResourceManager.Instance["ProductsAdded"] : LocalizationResourceManager.Instance["ProductAdded"];
                await PopupNavigation.Instance.PushAsync(new CustomMessagesPopup(new CustomMessagesViewModel(isSuccessMessage: true) { Message = message }, 5), true);
                await TabNavigation.LoadCartCount();
                // The prescription alert is pushed after the success popup, so both can be
                // stacked.
                if (product.Prescription)
                    await PopupNavigation.Instance.PushAsync(new PrescriptionAlertPoupPage(), true);

                _analyticsService?.LogEvent("add_to_cart", new Dictionary<string, string>
                {
                    { "item_name", product.Description },
                    { "item_category", product.Category },
                });
            }

            // A true flag clears the page's busy state and a false one clears the suggested
            // product's own flag, whether or not the add succeeded.
            if (isSuggested)
                _viewModel.IsBussyAddingProduct = false;
            else
                product.IsBussySuggestAddingProduct = false;
        }

        private async void AddCartButton_Clicked(object sender, EventArgs e)
        {
            if (TokenStore.IsValidToken())
            {
                _viewModel.IsBussyAddingProduct = true;
                var product = _viewModel.Product;
                await AddProdutToCart(product, true);
            }
            else
                await TabNavigation.ShowLogin();
        }

        private async void AddProductOfInterestToCart_Clicked(object sender, EventArgs e)
        {
            if (TokenStore.IsValidToken())
            {
                // Each product-of-interest button is templated with its Model.Product as
                // BindingContext, which is what gets added.
                var product = (Model.Product)(sender as BindableObject).BindingContext;

                product.IsBussySuggestAddingProduct = true;
                await AddProdutToCart(product, false);
            }
            else
                await TabNavigation.ShowLogin();
        }

        private async void ProductFavorite_Tapped(object sender, EventArgs e)
        {
            if (TokenStore.IsValidToken())
            {
                var product = (sender as BindableObject).BindingContext as ProductDetailViewModel;

                Model.Product itemFavorite = product.Product;

                // The flag is flipped before the service call so the icon changes at once. The
                // earlier value picks the call: true removes the favorite, false adds it.
                bool was = itemFavorite.IsFavorite;

                itemFavorite.IsFavorite = !itemFavorite.IsFavorite;

                var serviceResult = was ? await _productService.RemoveFavorite(product.Product.BarCode) : await _productService.AddFavorite(product.Product.BarCode, product.Product.Description);

                // A confirmation is shown only for a successful add, never for a removal.
                if (!was && serviceResult.Success)
                    await PopupNavigation.Instance.PushAsync(new Views.CustomMessagesPopup(new ViewModels.CustomMessagesViewModel(true) { Message = LocalizationResourceManager.Instance["AddedAsFavorite"] }, 5d), true);
            }
            else
            {
                await TabNavigation.ShowLogin();
            }
        }

        private async void OnItemSelected(object sender, EventArgs e)
        {

            // Jumps to the top without animation, because the same page is then refilled with the
            // tapped product.
            await ProductDetailScroll.ScrollToAsync(ProductDetailScroll, ScrollToPosition.Start, false);
            var product = (Model.Product)(sender as BindableObject).BindingContext;


            _analyticsService?.LogEvent("select_item", new Dictionary<string, string>
            {
                { "item_name", product.Description },
                { "item_category", product.Category },
            });
            _viewModel.ExcecuteGetProductDetails.Execute(product.BarCode);
        }

        private async void ZoomProductImagenTapped(object sender, EventArgs e)
        {
            // The carousel binds each item to its image URL string, and a null or empty URL opens
            // no zoom popup.
            string imageUrl = (string)(sender as BindableObject).BindingContext;

            if (!string.IsNullOrEmpty(imageUrl))
            {
                await PopupNavigation.Instance.PushAsync(new ProductDetailImageZoomPopupPage(imageUrl), true);
            }
        }
        private async void ActiveSubstanceGesture_Tapped(object sender, EventArgs e)
        {
            // Pushes onto the tabbed page's navigation stack, so the search results open within
            // the current tab flow.
            await TabNavigation.TabbedPage.Navigation.PushAsync(new SearchPageResult(_viewModel.Product.ActiveSubstance, Search.ActiveSubstance));
        }
    }
}

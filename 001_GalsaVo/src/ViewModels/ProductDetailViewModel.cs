/*
 * Drives a product detail screen. The constructor stores the given product with its favorite flag,
 * and the ExcecuteGetProductDetails command reloads everything for a barcode from the product
 * service. A load resets the units and clears the image and information collections, then fetches
 * the detail and checks each image URL over HTTP. It then swaps in the fetched product and
 * rebuilds the legal, active-substance and information sections that the view binds to. IsBusy
 * guards the whole load so only one runs at a time, and every failure ends in the same not-found
 * alert.
 */
using System;
using GalsaVo.Model;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;
using GalsaVo.Util;
using System.Threading.Tasks;
using GalsaVo.Model.Transport;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.ComponentModel.DataAnnotations;

namespace GalsaVo.ViewModels
{
    public class ProductDetailViewModel:BaseViewModel
    {
        /// <summary>
        /// Bullet placed before each legal entry's text with a space between, so a label X is shown
        /// as "• X".
        /// </summary>
        private const char ListBulletCharset = '•';
        private const int MaxImagesArray = 3;

        public bool _isBussyAddingProduct = false;
        private Product _product = null;
        private string _barcodeMessage = null;

        private List<Product> _productsOfInteres = new List<Product>();
        private List<Product> _orderAgain = new List<Product>();
        private List<Product> _mostSold = new List<Product>();
        private ObservableCollection<string> _productImages = new ObservableCollection<string>();
        private int _units = 1;
        private bool _isProductMedicine = false;
        private ObservableCollection<ProductInformationContent> _productLegals = new ObservableCollection<ProductInformationContent>();
        private ObservableCollection<ProductInformationContent> _productInformation = new ObservableCollection<ProductInformationContent>();
        private ObservableCollection<ProductInformationContent> _productActiveSusbtance = new ObservableCollection<ProductInformationContent>();

        public bool IsBussyAddingProduct
        {
            get { return _isBussyAddingProduct; }
            set { SetProperty(ref _isBussyAddingProduct, value); }
        }

        public Product Product
        {
            get { return _product; }
            set { SetProperty(ref _product, value); }
        }

        /// <summary>
        /// ProductsOfInterest, OrderAgain and MostSold are plain lists, so bindings are notified
        /// only when a whole list is replaced, not when a list is edited in place.
        /// </summary>
        public List<Product> ProductsOfInterest
        {
            get { return _productsOfInteres; }
            set { SetProperty(ref _productsOfInteres, value); }
        }

        public List<Product> OrderAgain
        {
            get { return _orderAgain; }
            set { SetProperty(ref _orderAgain, value); }
        }

        public List<Product> MostSold
        {
            get { return _mostSold; }
            set { SetProperty(ref _mostSold, value); }
        }

        public ObservableCollection<string> ProductImages
        {
            get { return _productImages; }
            set { SetProperty(ref _productImages, value); }
        }

        public int Units
        {
            get { return _units; }
            set { SetProperty(ref _units, value); }
        }

        public string BarCodeMessage
        {
            get { return _barcodeMessage; }
            set { SetProperty(ref _barcodeMessage, value); }
        }

        public ObservableCollection<ProductInformationContent> ProductLegals
        {
            get { return _productLegals; }
            set { SetProperty(ref _productLegals, value); }
        }

        public ObservableCollection<ProductInformationContent> ProductInformation 
        {
            get { return _productInformation; }
            set { SetProperty(ref _productInformation, value); }
        }

        public ObservableCollection<ProductInformationContent> ProductActiveSusbtance
        {
            get { return _productActiveSusbtance; }
            set { SetProperty(ref _productActiveSusbtance, value); }
        }
        public bool IsProductMedicine
        {
            get { return _isProductMedicine; }
            set { SetProperty(ref _isProductMedicine, value); }
        }

        /// <summary>
        /// Created once in the constructor. Its parameter is cast to string and used as the
        /// barcode, and a null parameter leads to the not-found alert.
        /// </summary>
        public Command ExcecuteGetProductDetails;

        public ProductDetailViewModel(Product product)
        {
            // The favorite state is looked up by barcode and written onto the caller's product
            // object before that object is exposed as Product.
            product.IsFavorite = _favoriteService.IsFavorite(product.BarCode);
            Product = product;
            ExcecuteGetProductDetails = new Command(async (barCode) => await ExceuteGetProductDetailsCommand((string)barCode));
        }

        async Task ExceuteGetProductDetailsCommand(string barcode)
        {
            // A second run while a load is in progress returns at once, so its clears can't
            // interleave with the running fill.
            if (IsBusy)
            {
                return;
            }

            try
            {
                IsBusy = true;

                // Resets the quantity and empties the collections before anything is fetched, so a
                // rejected or failed lookup shows no sections or images from the previous product.
                // The explicit notifications make bindings re-read the emptied collections.
                Units = 1;
                ProductsOfInterest.Clear();
                ProductImages.Clear();
                ProductInformation.Clear();
                ProductLegals.Clear();
                ProductActiveSusbtance.Clear();

                OnPropertyChanged("ProductLegals");
                OnPropertyChanged("ProductActiveSusbtance");
                OnPropertyChanged("ProductInformation");
                OnPropertyChanged("ProductImages");



                if (string.IsNullOrEmpty(barcode))
                {
                    await DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["NoProductFound"]);
                    // IsBusy is reset by hand on each early return, because these returns skip the
                    // reset at the end of the try.
                    IsBusy = false;
                    return;
                }

                var productDetails = await _productService.GetProductDetail(barcode);

                // A detail without a product barcode counts as not found, for example a response
                // whose Product is null or whose BarCode is "".
                if (productDetails == null || String.IsNullOrEmpty(productDetails.Product?.BarCode))
                {
                    await DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["NoProductFound"]);
                    IsBusy = false;
                    return;
                }

                // Runs before Product is replaced; the fallback image inside FillImageArray is
                // built from the fetched product's barcode.
                await FillImageArray(productDetails);

                Product = productDetails.Product;


                // For example, barcode 7501 gives "(SKU) 7501".
                BarCodeMessage = "(SKU) " + Product.BarCode;
                ProductsOfInterest = productDetails.SameActiveSubstance;
                OrderAgain = productDetails.LastShopping;
                MostSold = productDetails.SameCategory;
             
                // One legal section with two ordered lines: first the generic or patent icon with
                // the medicine type, then the prescription notice, each with the bullet in front.
                ProductLegals.Add(
                    new ProductInformationContent() {
                        Title = LocalizationResourceManager.Instance["LegalsTitle"],
                        IconSource="icon_book.png",
                        Items = new List<ProductItemList>() {
                            new ProductItemList{ IconSource=Product.GenericOrPattentIcon, Content=string.Format("{0} {1}",ListBulletCharset,Product.MedicineTypeLabel), Order=0 },
                            new ProductItemList{ IconSource="icon_envelope_exclamation.png", Content=string.Format("{0} {1}",ListBulletCharset,Product.NeedsPrescriptionText), Order=1}

                        }

                    }
                );

                ProductActiveSusbtance.Add(
                    new ProductInformationContent()
                    {
                        Title = LocalizationResourceManager.Instance["ActiveSubstanceTitle"],
                        Content = Product.ActiveSubstance,
                        IconSource = "icon_send.png",
                        Order = 0,
                    }
                );

                // The short and long descriptions become two information entries ordered 0 and 1.
                // An empty description keeps its entry but hides it through IsVisible.
                ProductInformation.Add(
                    new ProductInformationContent() {
                        Title = LocalizationResourceManager.Instance["InformationTitle"],
                        IconSource="icon_information.png",
                        Content = Product.ShortDescription,
                        IsVisible = !string.IsNullOrEmpty(Product.ShortDescription),
                        Order = 0,

                    }
                );

                ProductInformation.Add(
                    new ProductInformationContent()
                    {
                        Title = LocalizationResourceManager.Instance["ProductDetailsTitle"],
                        IconSource = "icon_medicine_information.png",
                        Content = Product.LongDescription,
                        IsVisible = !string.IsNullOrEmpty(Product.LongDescription),
                        Order = 1
                    }
                );

                // Raised after filling, so bindings that read these collections as whole
                // properties pick up the new entries.
                OnPropertyChanged("ProductLegals");
                OnPropertyChanged("ProductActiveSusbtance");
                OnPropertyChanged("ProductInformation");

                IsBusy = false;
            }
            catch (Exception e)
            {
                // Any exception, including one from the service call or the image checks, resets
                // IsBusy and shows the same alert as a missing product.
                _ = e;
                IsBusy = false;
                await DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["NoProductFound"]);
            }

        }
        /// <summary>
        /// Builds a fresh image list. Null or empty URLs are dropped, and each remaining URL is
        /// checked one after another with its own request; only URLs that answer as images are
        /// kept. Example: ["a", "", "b"] where "b" returns 404 yields ["a"]. If none survive, a
        /// single URL built from the fetched product's barcode is added, so the gallery never ends
        /// up empty. A null ProductImages list makes Where throw, and the caller's catch turns that
        /// into the not-found alert.
        /// </summary>
        private async Task FillImageArray(ProductDetail productDetails)
        {

            ObservableCollection<string> productImages = new ObservableCollection<string>();

            List<string> images = productDetails
                                    .ProductImages
                                    .Where((img) => !string.IsNullOrEmpty(img))
                                    .ToList();

            foreach (var image in images) 
            {
                bool isValidImage = await IsValidImageUrl(image);

                if (isValidImage) 
                {

                    productImages.Add(image);

                }


            }
           

            // The new collection replaces the old one instead of being filled in place, so the
            // view sees one property change.
            ProductImages = productImages;

            if(ProductImages.Count() == 0) {

                ProductImages.Add("https://images.example/products/" + productDetails.Product.BarCode + ".png");

            }
          
            OnPropertyChanged("ProductImages");


        }

        /// <summary>
        /// True only for a non-blank URL whose GET succeeds with a Content-Type starting with
        /// "image/". A 200 with image/png passes, while a 200 with text/html or any 404 fails. A
        /// response with no Content-Type header throws on the null access and ends in the catch as
        /// false, the same as network errors and malformed URLs. Each call creates and disposes its
        /// own HttpClient and reads the whole response body.
        /// </summary>
        private async Task<bool> IsValidImageUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return false;
            }

           

            using (var httpClient = new HttpClient())
            {
                try
                {

                  
                    HttpResponseMessage response = await httpClient.GetAsync(url);
                    return response.IsSuccessStatusCode && response.Content.Headers.ContentType.MediaType.StartsWith("image/");
                }
                catch
                {
                    return false;
                }
            }
        }

    }
}

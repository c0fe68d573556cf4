/*
 * Backs the cart and checkout screens: it pulls the cart, or the ticket cart when
 * IsTicketsCheckout is set, from the cart service into Products. SetupCounters then derives the
 * unit count, discount, subtotal, points and totals, and LoadUSDTotal converts the total with the
 * configured exchange rate. Deletions and unit changes go to the service first and are followed by
 * a full reload, so the totals are recomputed from a fresh server list. While
 * UpdateAllProductsItems pushes every line's units, _isUpdatingProducts makes reloads return
 * early. The class also holds checkout choices such as the payment option, pickup store, date and
 * hour, and the prescription image state.
 */
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class CartViewModel : BaseViewModel
    {
        public CartViewModel()
        {
            PickupDate = DateTime.Now;

            // A prescription counts as attached only when the path is non-empty and the file
            // exists; otherwise the path is cleared and the label shows no check mark.
            bool isNotNullOrEmpty = !string.IsNullOrEmpty(PrescriptionImagePath);
            var fileExists = isNotNullOrEmpty && System.IO.File.Exists(PrescriptionImagePath);
            if (!fileExists)
                PrescriptionImagePath = null;

            PrescriptionLabel = fileExists && isNotNullOrEmpty ? "Receta Médica ✔" : "Receta Médica";

            Products = new ObservableCollection<Product>();
            LoadProductsCommand = new Command(async (s) => await ExecuteLoadProductsCommand());
            // IsBusy is raised before the service call; the reload that follows clears it again in
            // its finally block.
            DeleteProductCommand = new Command(async (s) =>
            {
                IsBusy = true;
                await DeleteProduct(s as Product);
                await ExecuteLoadProductsCommand();
            });
            // The parameter is cast directly to Product; ExecuteUpdateProductUnitsCommand reloads
            // the cart afterwards, which resets IsBusy.
            UpdateProductUnitsCommand = new Command(async (s) =>
            {
                IsBusy = true;
                await ExecuteUpdateProductUnitsCommand((Product)s);
            });
            LoadImagesCommand = new Command(async () => await ExecuteLoadImages());
        }

        #region Images
        private ImageSource homeImage;
        public ImageSource HomeImage
        {
            get { return homeImage; }
            set { SetProperty(ref homeImage, value); }
        }

        private ImageSource storeImage;
        public ImageSource StoreImage
        {
            get { return storeImage; }
            set { SetProperty(ref storeImage, value); }
        }
        #endregion

        #region PrescriptionActions

        private void OnDelete()
        {
            PrescriptionImagePath = null;
            PrescriptionLabel = "Receta Médica";
        }

        /// <summary>
        /// A path that is empty or points to no existing file is ignored, leaving any earlier
        /// prescription and its label unchanged.
        /// </summary>
        private void OnConfirmPicture(string imagePath)
        {
            if (!string.IsNullOrEmpty(imagePath) && System.IO.File.Exists(imagePath))
            {
                PrescriptionImagePath = imagePath;
                PrescriptionLabel = "Receta Médica ✔";
            }
        }
        #endregion

        /// <summary>
        /// Define if is PickUp Order
        /// </summary>
        public bool IsPickup { get; set; }

        /// <summary>
        /// This delegate defines the FinishCheckout delegate method
        /// </summary>
        public Action<bool> FinishCheckout { get; set; }

        /// <summary>
        /// Defins the selected address
        /// </summary>
        public Address SelectedAddress { get; set; }

        /// <summary>
        /// Defines the selected billing address
        /// </summary>
        public Billing SelectedBilling { get; set; }

        private Store _selectedStore;

        /// <summary>
        /// Define the selected pickup store
        /// </summary>
        public Store SelectedStore
        {
            get { return _selectedStore; }
            set { SetProperty(ref _selectedStore, value); }
        }

        private DateTime _pickupDate;

        /// <summary>
        /// Define the pickup date
        /// </summary>
        public DateTime PickupDate
        {
            get { return _pickupDate; }
            set { SetProperty(ref _pickupDate, value); }
        }

        /// <summary>
        /// PrescriptionModel
        /// </summary>
        public TakePictureViewModel PrescriptionModel { get; set; }

        /// <summary>
        /// These are the values PaymentOption can take; PaymentOptionDescription, IsOfflinePayment
        /// and IsCreditPayment compare against them, and any other value is described as N/A.
        /// </summary>
        private const string ONLINE_PAYMENT = "online";
        private const string OFFLINE_PAYMENT = "offline";
        private const string CREDIT_PAYMENT = "credit";
        private const string GALNOVIA_PAYMENT = "galnovia";

        public string PaymentOption { get; set; } = ONLINE_PAYMENT;

        public string SubPaymentOption { get; set; }

        public bool WithBilling { get; set; }

        public string PaymentOptionDescription
        {
            get
            {
                // Example: PaymentOption "offline" with SubPaymentOption "offline_efectivo" gives
                // "Contra entrega (Efectivo)"; any other sub-option, null included, gives "Contra
                // entrega (Terminal)".
                switch (PaymentOption)
                {
                    case ONLINE_PAYMENT:
                        return "En línea";
                    case OFFLINE_PAYMENT:
                        var description = SubPaymentOption == "offline_efectivo" ? "Efectivo" : "Terminal";
                        return $"Contra entrega ({description})";
                    case CREDIT_PAYMENT: return "Crédito colaborador";
                    case GALNOVIA_PAYMENT: return "Tarjeta Alnotro";
                    default: return "N/A";
                }
            }
        }

        public string SubPaymentOptionDescription
        {
            get
            {
                // Uses the same rule as the offline case above: only "offline_efectivo" maps to
                // Efectivo and anything else maps to Terminal, whatever the main payment option
                // is.
                return SubPaymentOption == "offline_efectivo" ? "Efectivo" : "Terminal";
            }
        }

        public bool IsOfflinePayment => PaymentOption == OFFLINE_PAYMENT;

        public bool IsCreditPayment => PaymentOption == CREDIT_PAYMENT;

        public ObservableCollection<Product> Products { get; set; }

        /// <summary>
        /// These totals are plain properties; SetupCounters raises their change notifications
        /// itself after recomputing them.
        /// </summary>
        public int CountProducts { get; set; }

        public decimal SubTotal { get; set; }

        public decimal Discount { get; set; }

        public decimal AlnotroPoints { get; set; }

        public decimal Total { get; set; }

        public decimal TotalUSD { get; set; }

        public string PrescriptionImagePath { get; set; }

        public bool IsTicketsCheckout { get; set; }

        public Command LoadProductsCommand { get; set; }

        public Command DeleteProductCommand { get; set; }

        public Command UpdateProductUnitsCommand { get; set; }

        public Command LoadImagesCommand { get; set; }

        public Command CapturePresciption { get; set; }

        public bool HasProducts
        {
            get { return CountProducts > 0; }
        }

        private string _prescriptionLabel;

        /// <summary>
        /// Raises change notification on every assignment, even when the value is unchanged.
        /// </summary>
        public string PrescriptionLabel
        {
            set
            {
                _prescriptionLabel = value;
                OnPropertyChanged(nameof(PrescriptionLabel));
            }
            get { return this._prescriptionLabel; }
        }

        private ScheduledHour _SelectedScheduledHour;

        public ScheduledHour SelectedSheduledHour
        {
            get => _SelectedScheduledHour;
            set => SetProperty(ref _SelectedScheduledHour, value);
        }

        /// <summary>
        /// False when no hour is selected, because the null-conditional chain yields a null string;
        /// otherwise it follows the string form of StartTime.
        /// </summary>
        public bool IsScheduleOrder => !string.IsNullOrEmpty(SelectedSheduledHour?.StartTime.ToString());

        /// <summary>
        /// A product counts as alcoholic only when its Alcoholic flag equals 1.
        /// </summary>
        public bool HasAlcoholicDrink => Products.Any(p => p.Alcoholic == 1);

        /// <summary>
        /// Serializes the Clear and Add calls of concurrent reloads so they do not interleave on
        /// Products.
        /// </summary>
        public object load = new object();

        /// <summary>
        /// While true, ExecuteLoadProductsCommand returns at once, so no reload replaces Products
        /// during the sync.
        /// </summary>
        private bool _isUpdatingProducts;

        /// <summary>
        /// Last positive exchange rate read by LoadUSDTotal; SetupCounters divides by it, or by 1
        /// before any rate has been loaded.
        /// </summary>
        private decimal? _lastUSDValue;

        public async Task UpdateAllProductsItems()
        {
            _isUpdatingProducts = true;
            IsBusy = true;
            // Snapshots bar code and units into new objects, so the values sent are those present
            // when the sync started.
            var objects = Products.Select(p => new Product
            {
                BarCode = p.BarCode,
                Units = p.Units
            }).ToList();
            foreach (var item in objects)
            {
                // Each line is sent and awaited one at a time, in collection order, to the item or
                // ticket endpoint.
                if (!IsTicketsCheckout)
                {
                    await _cartService.UpdateUnitItem(item.BarCode, item.Units);
                }
                else
                {
                    await _cartService.UpdateUnitTicket(item.BarCode, item.Units);
                }
            }
            IsBusy = false;
            _isUpdatingProducts = false;
        }

        public async Task LoadUSDTotal()
        {
            // Only the first value stored under ExchangeRate is used.
            var configurationValue = (await _userService.GetAppConfigurationValues("ExchangeRate")).FirstOrDefault();
            if (configurationValue != null)
            {
                // A missing, unparsable, zero or negative rate leaves TotalUSD and the cached rate
                // as they were. Example: Total 1700 with rate 17 gives TotalUSD 100.
                if (decimal.TryParse(configurationValue.Value, out var exchangeRate) && exchangeRate > 0)
                {
                    _lastUSDValue = exchangeRate;
                    TotalUSD = Total / exchangeRate;
                    OnPropertyChanged(nameof(TotalUSD));
                }
            }
        }

        async Task ExecuteLoadProductsCommand()
        {
            if (_isUpdatingProducts)
            {
                return;
            }
            IsBusy = true;
            List<Product> products;
            if (!IsTicketsCheckout)
            {
                products = await _cartService.GetCart();
            }
            else
            {
                products = await _cartService.GetCartTickets();
            }

            // The awaits stay outside the lock because C# forbids await inside a lock block; a
            // failure while filling is logged and keeps whatever products were added before it.
            lock (load)
            {
                try
                {
                    Products.Clear();
                    foreach (var product in products)
                    {
                        // Favorite state is looked up per bar code from the favorite service, not
                        // taken from the cart response.
                        product.IsFavorite = _favoriteService.IsFavorite(product.BarCode);
                        Products.Add(product);
                    }

                    SetupCounters();
                }
                catch (Exception ex)
                {
                    Util.Logs.Exception(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            }
            // Runs after the counters so TotalUSD is recomputed from the fresh Total with the
            // newest rate.
            await LoadUSDTotal();
        }

        public void SetupCounters()
        {
            // CountProducts sums units, not lines: two lines of 2 and 3 units give 5. Discount and
            // points multiply per-unit values by units, while SubTotal and Total add each
            // product's own totals.
            CountProducts = Products.Sum(p => p.Units);
            Discount = Products.Sum(p => p.Units * p.FinalDiscount);
            SubTotal = Products.Sum(p => p.SubTotal);
            AlnotroPoints = Products.Sum(p => p.Units * p.TrCustomerPoints);
            Total = Products.Sum(p => p.Total);
            // Before any rate is cached the divisor is 1, so TotalUSD equals Total until
            // LoadUSDTotal succeeds.
            TotalUSD = Total / (_lastUSDValue ?? 1);

            OnPropertyChanged(nameof(CountProducts));
            OnPropertyChanged(nameof(SubTotal));
            OnPropertyChanged(nameof(Discount));
            OnPropertyChanged(nameof(AlnotroPoints));
            OnPropertyChanged(nameof(Total));
            // HasProducts is computed from CountProducts, so it is notified here along with it.
            OnPropertyChanged(nameof(HasProducts));
            OnPropertyChanged(nameof(TotalUSD));
        }

        async Task DeleteProduct(Product product)
        {
            // The analytics event is logged before the delete call. This method does not reload;
            // DeleteProductCommand does that afterwards.
            _analyticsService.LogEvent("remove_from_cart",
                    new Dictionary<string, string>
                    {
                        { "item_name", product.Description },
                        { "item_category", product.Category },
                    });
            if (!IsTicketsCheckout)
            {
                await _cartService.DeleteItem(product.BarCode);
            }
            else
            {
                await _cartService.DeleteTicket(product.BarCode);
            }
        }

        async Task ExecuteLoadImages()
        {
            IsBusy = true;
            var response = await _imageService.GetImagesByType("TypeDelivery");
            // Needs at least two images: the first becomes HomeImage and the second StoreImage,
            // and a null or shorter response keeps the previous images. Each route must be an
            // absolute URI.
            if (response?.Count >= 2)
            {
                HomeImage = ImageSource.FromUri(new Uri(response[0].ImageRoute, UriKind.Absolute));
                StoreImage = ImageSource.FromUri(new Uri(response[1].ImageRoute, UriKind.Absolute));
            }
            IsBusy = false;
        }

        async Task ExecuteUpdateProductUnitsCommand(Product product)
        {
            // Sends the units already set on the bound product, then reloads so the totals reflect
            // what the service stored.
            if (!IsTicketsCheckout)
            {
                await _cartService.UpdateUnitItem(product.BarCode, product.Units);
            }
            else
            {
                await _cartService.UpdateUnitTicket(product.BarCode, product.Units);
            }

            await ExecuteLoadProductsCommand();
        }
    }
}

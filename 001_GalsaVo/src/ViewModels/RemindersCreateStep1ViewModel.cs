using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using GalsaVo.Model;
using GalsaVo.Util;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    /// <summary>
    /// Step 1 of a reminder: find the medicine by text or by a scanned bar code. It holds the
    /// reminder being made (a new one) or edited (the one given), which step 2 completes.
    /// </summary>
    public class RemindersCreateStep1ViewModel : BaseViewModel
    {
        private string searchText;
        private string code;

        public string SearchText { get => searchText; set => SetProperty(ref searchText, value); }

        public string Code { get => code; set => SetProperty(ref code, value); }

        public ObservableCollection<Product> Products { get; }

        public Product SelectedProduct { get; set; }

        public Reminder Reminder { get; }

        public bool IsEdit { get; }

        public Command LoadProductsCommand { get; }
        public Command LoadProductsByCodeCommand { get; }

        /// <summary>
        /// Raised when a search or a scan finds nothing.
        /// </summary>
        public event EventHandler ProductNotFound;

        public RemindersCreateStep1ViewModel() : this(null, null)
        {
        }

        public RemindersCreateStep1ViewModel(Product product, Reminder reminder)
        {
            Products = new ObservableCollection<Product>();
            LoadProductsCommand = new Command(async () => await LoadProducts(() => _productService.SearchProduct(SearchText.Trim()), SearchText));
            LoadProductsByCodeCommand = new Command(async () => await LoadProducts(() => _productService.SearchProductByCode(Code.Trim()), Code));

            SelectedProduct = product;
            IsEdit = reminder != null;
            Reminder = reminder ?? NewReminder();
        }

        /// <summary>
        /// A new reminder starts today at the current minute, one dose every 8 hours for 7 days;
        /// the values are among step 2's picker choices.
        /// </summary>
        private static Reminder NewReminder()
        {
            var now = DateTime.Now;
            return new Reminder
            {
                IdReminder = Guid.NewGuid().ToString(),
                FirstTakeDate = now.Date,
                FirstTakeHour = new TimeSpan(now.Hour, now.Minute, 0),
                FrequencyHours = 8,
                DurationDays = 7,
                Dose = 1,
                CreateDate = now
            };
        }

        private async Task LoadProducts(Func<Task<List<Product>>> search, string query)
        {
            if (string.IsNullOrWhiteSpace(query) || IsBusy)
                return;

            IsBusy = true;
            try
            {
                var products = await search();
                Products.Clear();
                foreach (var product in products ?? new List<Product>())
                {
                    if (product != null)
                        Products.Add(product);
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

            if (Products.Count == 0)
                ProductNotFound?.Invoke(this, EventArgs.Empty);
        }
    }
}

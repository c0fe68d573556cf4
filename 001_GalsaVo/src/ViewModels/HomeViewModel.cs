/*
 * Feeds the home screen from two sources. Ad banners come from the local TokenStore cache. Product
 * carousels, alliances, quick actions and three category images come from the product service, and
 * the current order status comes from the cart service. LoadCommand runs the cache load and the
 * service load together and raises LoadedComplete only after both finish. Each carousel collection
 * is cleared and refilled from the service response, and the category images change only when the
 * response carries at least three entries that all have an image route. Suggestions and
 * ShowSuggestions hold the suggestion box state, which ClearSuggestions resets.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Services;
using GalsaVo.Util;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using AppActions = GalsaVo.Model.Transport.Action;

namespace GalsaVo.ViewModels
{
    public class HomeViewModel : BaseViewModel
    {
        public ObservableCollection<InitAd> Ads { get; set; }
        public ObservableCollection<Product> FeaturedProducts { get; set; }
        public ObservableCollection<AppActions> Actions { get; set; }
        public ObservableCollection<Product> LastShoppingProducts { get; set; }
        public ObservableCollection<Product> TopRankingProducts { get; set; }
        public ObservableCollection<Alliance> TopAlliances { get; set; }
        public ObservableCollection<string> Suggestions { get; set; }
        public ObservableCollection<Grouping<string, object>> GroupingSuggestions { get; set; }
        public Command LoadCommand { get; set; }
        public ICommand LoadOrderClientInfoCommand { get; set; }

        /// <summary>
        /// The first in-process order, if any. It is set only when the cart service returns a
        /// non-null list.
        /// </summary>
        private OrderInProcess _orderInProcess;
        public OrderInProcess OrderInProcess {
            get => _orderInProcess;
            set {
                SetProperty(ref _orderInProcess, value);
            }
        }

        private LastOrderRatingStatus _orderRatingStatus;
        public LastOrderRatingStatus OrderRatingStatus
        {
            get => _orderRatingStatus;
            set
            {
                SetProperty(ref _orderRatingStatus, value);
            }
        }

        /// <summary>
        /// Guards Ads while the init loader rebuilds it; LoadCommand runs that loader in parallel
        /// with ExecuteHomeServices.
        /// </summary>
        private object load = new object();

        private string _topImage = "";
        public string TopImage {
            get => _topImage;
            set {
                SetProperty(ref _topImage, value);
            }
        }

        private string _topImageClickAction = String.Empty;
        public string TopImageClickAction
        {
            get => _topImageClickAction;
            set
            {
                SetProperty(ref _topImageClickAction, value);
            }
        }


        private string _middleImage = "";
        public string MiddleImage
        {
            get => _middleImage;
            set
            {
                SetProperty(ref _middleImage, value);
            }
        }

        private string _bottomImage = "";
        public string BottomImage
        {
            get => _bottomImage;
            set
            {
                SetProperty(ref _bottomImage, value);
            }
        }

        private string _bottomImageClickAction = String.Empty;
        public string BottomImageClickAction
        {
            get => _bottomImageClickAction;
            set
            {
                SetProperty(ref _bottomImageClickAction, value);
            }
        }

        private double _suggestionBoxHeight = 350;
        public double SuggestionBoxHeight
        {
            get => _suggestionBoxHeight;
            set
            {
                SetProperty(ref _suggestionBoxHeight, value);
            }
        }

        private bool _showSuggestions;
        public bool ShowSuggestions {
            get => _showSuggestions;
            set {
                SetProperty(ref _showSuggestions, value);
            }
        }

        /// <summary>
        /// Raised after both of LoadCommand's loads have completed, whether or not they filled
        /// anything.
        /// </summary>
        public event EventHandler LoadedComplete;

        public HomeViewModel()
        {
            Ads = new ObservableCollection<InitAd>();
            FeaturedProducts = new ObservableCollection<Product>();
            Actions = new ObservableCollection<AppActions>();
            LastShoppingProducts = new ObservableCollection<Product>();
            TopRankingProducts = new ObservableCollection<Product>();
            TopAlliances = new ObservableCollection<Alliance>();
            Suggestions = new ObservableCollection<string>();
            GroupingSuggestions = new ObservableCollection<Grouping<string, object>>();
            LoadCommand = new Command(async (object s) => {
                // Task.WhenAll runs both loads concurrently. If either throws, the await rethrows
                // and LoadedComplete is not raised.
                await Task.WhenAll(ExecuteLoadInit(), ExecuteHomeServices());
                LoadedComplete?.Invoke(this, new EventArgs());
            });
            // The command parameter must be a System.Action or null, since it is cast before
            // LoadOrderStatus is called.
            LoadOrderClientInfoCommand = new Command(async (callback) => await LoadOrderStatus((System.Action)callback));
        }

        /// <summary>
        /// Updates OrderInProcess and OrderRatingStatus only for the parts of the reply that are
        /// non-null, so earlier values persist when a part is missing. An empty OrdersInProcess
        /// list sets OrderInProcess to null through FirstOrDefault.
        /// </summary>
        public async Task LoadOrderStatus(System.Action action)
        {
            var ordersClientInfo = await _cartService.GetOrdersClientInfo();

            if(ordersClientInfo.OrdersInProcess != null)
            {
                OrderInProcess = ordersClientInfo.OrdersInProcess.FirstOrDefault();
            }

            if(ordersClientInfo.LastOrderRatingStatus != null)
            {
                OrderRatingStatus = ordersClientInfo.LastOrderRatingStatus;
            }

            // The callback runs only after the fetch completes; an exception from the cart service
            // skips it.
            action?.Invoke();
        }

        public void ClearSuggestions()
        {
            ShowSuggestions = false;
            Suggestions.Clear();
        }


        /// <summary>
        /// Loads the cached init ads. Actions is left to ExecuteHomeServices, which fills it.
        /// </summary>
        async Task ExecuteLoadInit()
        {
            // Both parallel loads set and clear the shared IsBusy flag, so it turns false as soon
            // as either of them finishes.
            IsBusy = true;
            var ads = await TokenStore.GetData<List<InitAd>>("ADS_INIT");
            lock (load)
            {
                // A missing cache entry leaves Ads as it was, so previously shown ads remain
                // visible.
                if (ads != null)
                {
                    Ads.Clear();
                    ads.ForEach(a => { Ads.Add(a); });
                    OnPropertyChanged("Ads");
                    OnPropertyChanged("Actions");
                }
            }
            IsBusy = false;
        }

        async Task ExecuteHomeServices()
        {
            IsBusy = true;
            var response = await EatExceptionGlobal(_productService.GetHomeServices);

            // The collections are cleared only after the response arrives, so the old items stay
            // on screen during the request.
            FeaturedProducts.Clear();
            LastShoppingProducts.Clear();
            TopRankingProducts.Clear();
            TopAlliances.Clear();
            Actions.Clear();

            if (response.FeaturedProducts != null)
            {
                response.FeaturedProducts.ForEach(FeaturedProducts.Add);
                OnPropertyChanged("FeaturedProducts");
            }
            if (response.LastShopping != null)
            {
                response.LastShopping.ForEach(LastShoppingProducts.Add);
                OnPropertyChanged("LastShoppingProducts");
            }
            if (response.TopRankingProducts != null)
            {
                response.TopRankingProducts.ForEach(TopRankingProducts.Add);
                OnPropertyChanged("TopRankingProducts");
            }
            if (response.TopAlliances != null)
            {
                response.TopAlliances.ForEach(TopAlliances.Add);
                OnPropertyChanged("TopAlliances");
            }
            if (response.Actions != null)
            {
                response.Actions.ForEach(Actions.Add);
                OnPropertyChanged("Actions");
            }
            if (response.ImagesCategory != null)
            {
                // Indexes 0, 1 and 2 feed the top, middle and bottom images, and only the top and
                // bottom ones carry a click action. With fewer than three entries, or any entry
                // without an image route, all three images keep their previous values.
                if (response.ImagesCategory.Count >= 3)
                {
                    var allHasImage = response.ImagesCategory.All(i => !String.IsNullOrEmpty(i.ImageRoute));
                    if (allHasImage)
                    {
                        var images = response.ImagesCategory;
                        TopImage = images[0].ImageRoute;
                        TopImageClickAction = images[0].ClickAction;
                        MiddleImage = images[1].ImageRoute;
                        BottomImage = images[2].ImageRoute;
                        BottomImageClickAction = images[2].ClickAction;
                    }
                }
            }
            IsBusy = false;
        }
    }
}

/*
 * Loads the user's order history and a header image for the orders screen. LoadOrdersCommand
 * refills Orders, fills in each order's missing scheduled flag and picks the first order marked
 * active. ActiveOrder and ExistsActiveOrder are plain properties, so their changes are announced
 * by hand. LoadImagesCommand fetches the "MyOrders" images and shows the first one. The two loads
 * use separate busy flags, IsLoadingOrders and IsBusy, so each can be tracked on its own.
 */
using GalsaVo.Model;
using GalsaVo.Util;
using MoreLinq;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class OrdersViewModel : BaseViewModel
    {
        private bool _isLoadingOrders;
        private ImageSource mainImage;
        public bool IsLoadingOrders { get => _isLoadingOrders; set => SetProperty(ref _isLoadingOrders, value); }
        public ImageSource MainImage { get => mainImage; set => SetProperty(ref mainImage, value); }

        public ObservableCollection<Model.Order> Orders { get; set; }

        public Model.Order ActiveOrder { get; set; }

        public bool ExistsActiveOrder { get; set; }

        public Command LoadOrdersCommand { get; set; }
        public Command LoadImagesCommand { get; set; }


        public OrdersViewModel()
        {
            Orders = new ObservableCollection<Order>();
            LoadOrdersCommand = new Command(async () => await ExecuteLoadOrdersCommand());
            LoadImagesCommand = new Command(async () => await ExecuteLoadImages());
        }

        private async Task ExecuteLoadOrdersCommand()
        {
            IsLoadingOrders = true;
            try
            {
                // Clearing before the await means a failed fetch leaves the list empty while
                // ActiveOrder keeps its previous value.
                Orders.Clear();
                var orders = await _cartService.GetOrders();

                foreach (var order in orders)
                {
                    // A null scheduled flag becomes false, so later reads never see null.
                    order.IsScheduledOrder = order.IsScheduledOrder ?? false;
                    Orders.Add(order);
                }

                // When several orders are active, the first in service order wins; when none is
                // active, ActiveOrder is null and ExistsActiveOrder is false.
                ActiveOrder = orders.FirstOrDefault(i => i.ActiveOrder);
                ExistsActiveOrder = ActiveOrder != null;
                OnPropertyChanged(nameof(ActiveOrder));
                OnPropertyChanged(nameof(ExistsActiveOrder));
            }
            catch (System.Exception ex)
            {
                Util.Logs.Exception(ex);
            }
            finally
            {
                IsLoadingOrders = false;
            }
        }

        private async Task ExecuteLoadImages()
        {
            IsBusy = true;
            try
            {
                var images = await _imageService.GetImagesByType("MyOrders");           
                // Only the first image is used. Its ImageRoute must be an absolute URI, or the Uri
                // constructor throws; the catch below logs that and leaves MainImage unchanged.
                if (images != null && images.Count >= 1)
                {
                    MainImage = Xamarin.Forms.ImageSource.FromUri(new System.Uri(images[0].ImageRoute, System.UriKind.Absolute));
                }
            }
            catch (System.Exception ex)
            {
                Util.Logs.Exception(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}

/*
 * Drives an order status popup. It maps the textual status to an image file name with a language
 * suffix, formats a status label with the order number, and forwards an arrival notice to the user
 * service. The status changes through ChangeStatusImageCommand, which stores the new value and
 * raises notifications for Status and OrderStatusImage. The image name is always recomputed from
 * Status when read.
 */
using GalsaVo.Model.Transport;
using GalsaVo.Util;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class OrderStatusPopupViewModel : BaseViewModel
    {
        private string _orderStatusImage;
        public ICommand ChangeStatusImageCommand;
        public string Status { get; set; }

        public string SadOrder { get; set; }

        public string OrderNumber { get; set; }
        public string PickupCode { get; set; }
        public string OrderTrackingURL { get; set; }

        /// <summary>
        /// True only for a pickup order whose status is exactly "En camino"; unlike GetStatusImage,
        /// this comparison is sensitive to case and spaces.
        /// </summary>
        public bool IsReadyToPickup => Status == "En camino" && IsPickup;
        public bool IsPickup => !string.IsNullOrEmpty(PickupCode);

        /// <summary>
        /// Gets the language suffix; in English this gives "OrderStatus_EstoyAqui_en.png".
        /// </summary>
        public string ImHereBotton => "OrderStatus_EstoyAqui" + GetPrefix() + ".png";
        public string OrderStatusLabel => string.Format(LocalizationResourceManager.Instance["OrderStatusMessage"], OrderNumber);
        public string OrderStatusImage
        {
            // The setter stores into _orderStatusImage, but the getter ignores that field and
            // recomputes the name from Status.
            get => GetStatusImage();
             private set => SetProperty(ref _orderStatusImage, value);
        }

        public OrderStatusPopupViewModel()
        {
            ChangeStatusImageCommand = new Command((s) =>
            {
                // The parameter must be a string or the cast throws; a null passes the cast, but
                // GetStatusImage then fails on ToLower.
                Status = (string)s;
                OnPropertyChanged(nameof(Status));
                OrderStatusImage = GetStatusImage();
                OnPropertyChanged(nameof(OrderStatusImage));
            });
        }

        private string GetStatusImage()
        {
            string fold = GetPrefix();
            string pickup = IsPickup? "_pickup": string.Empty;
            // Status is lower-cased and its spaces removed before matching, so "En camino" matches
            // "encamino". For an English pickup order that gives
            // "OrderStatus_Encamino_pickup_en.png"; unknown statuses fall back to the Recibido
            // image.
            switch (Status.ToLower().Replace(" ", string.Empty))
            {
                case "recibido": return "OrderStatus_Recibido" + pickup + fold + ".png";
                case "recolección": return "OrderStatus_Recoleccion" + pickup + fold + ".png";
                case "encamino": return "OrderStatus_Encamino" + pickup + fold + ".png";
                case "entregado": return "OrderStatus_Entregado" + pickup + fold + ".png";
                default: return "OrderStatus_Recibido" + pickup + fold +".png";
            }
        }

        private string GetPrefix()
        {
            // Reads the "localization" entry, blocking on .Result. Only "es", which is also used
            // when nothing is stored, gives no suffix; every other value gives "_en".
            string language = ((string)TokenStore.GetData<string>("localization").Result ?? "es");
            if (language == "es")
                return string.Empty;
            return "_en";
        }

        public async Task<GenericResponse> ImHere()
        {
            IsBusy = true;
            // Sends the stored SadOrder value to the user service and returns its response
            // unchanged.
            var response = await _userService.ImHere(SadOrder);
            IsBusy = false;
            return response;
        }
    }
}

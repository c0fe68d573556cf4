/*
 * Turns a failed order-creation response into lists and flags for a popup. It holds general status
 * messages, the ProdNoExist entries and the ProdNotCity entries. The two product sections show
 * according to the response's out-of-stock and out-of-city flags. All members are plain
 * auto-properties filled in the constructor, so changing them later raises no notification.
 */
using GalsaVo.Model.Transport;
using System.Collections.ObjectModel;

namespace GalsaVo.ViewModels
{
    public class OrderFailPopupViewModel
    {
        public ObservableCollection<string> MainMessages { get; set; }
        public ObservableCollection<string> MissingProducts { get; set; }
        public ObservableCollection<string> DelayProducts { get; set; }

        public bool ShowMissingSection { get; set; }
        public bool ShowDelaySection { get; set; }
        public bool WaitOrder { get; set; } = true;
        public bool RemoveMissingProducts { get; set; }
        public bool SplitOrder { get; set; }

        public bool IsJustOne { get; set; }

        public int TotalProductsOk { get; set; }


        public OrderFailPopupViewModel(CreateOrderResponse response, bool isJustOne)
        {
            MainMessages = new ObservableCollection<string>();
            MissingProducts = new ObservableCollection<string>();
            DelayProducts = new ObservableCollection<string>();

            ShowMissingSection = response.IsOutStock;
            ShowDelaySection = response.IsOutCity;
            // This overwrites WaitOrder's initial true, so the flag ends up equal to IsOutCity.
            WaitOrder = response.IsOutCity;

            // response and response.Message are used without checks; each list is copied only when
            // the response carries it, and stays empty otherwise.
            if (response.Message.OrderStat != null)
                foreach (var message in response.Message.OrderStat)
                    MainMessages.Add(message);

            if (response.Message.ProdNoExist != null)
                foreach (var noExist in response.Message.ProdNoExist)
                    MissingProducts.Add(noExist);

            if (response.Message.ProdNotCity != null)
                foreach (var city in response.Message.ProdNotCity)
                    DelayProducts.Add(city);

            IsJustOne = isJustOne;

            // Counts the products in the validation response and yields 0 when any link in the
            // chain is null; three entries in ProductosOk give 3.
            TotalProductsOk = response?.ShuttleProductValidationResponse?.ProductosOk?.Length ?? 0;
        }
    }
}

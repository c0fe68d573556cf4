/*
 * Extracts the confirmation text and the created order numbers from a successful order response.
 * The message is the first status entry or null, and the order list stays empty when the response
 * carries no numbers.
 */
using GalsaVo.Model.Transport;
using System.Collections.ObjectModel;
using System.Linq;

namespace GalsaVo.ViewModels
{
    public class OrderSuccessViewModel
    {
        public string Message { get; set; }

        public ObservableCollection<string> Orders { get; set; }

        public OrderSuccessViewModel(CreateOrderResponse response)
        {
            Message = response.Message?.OrderStat?.FirstOrDefault();
            Orders = new ObservableCollection<string>();

            if (response.OrderNumber != null)
                foreach (var order in response.OrderNumber)
                    Orders.Add(order);
        }
    }
}

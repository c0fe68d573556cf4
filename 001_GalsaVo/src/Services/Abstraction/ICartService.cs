/*
 * Defines cart and order operations: adding, updating and deleting cart items, creating, listing
 * and fetching orders, confirming delivery and rating. A parallel set of ticket methods mirrors
 * the cart item calls.
 */
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalsaVo.Services.Abstraction
{
    public interface ICartService
    {        
        /// <summary>
        /// units defaults to 1, so a call with only a barcode adds a single unit.
        /// </summary>
        Task<ServiceResult> AddCartItem(string barCode, int units = 1);

        Task<List<Product>> GetCart();

        Task<ServiceResult> DeleteItem(string barCode);

        Task<ServiceResult> UpdateUnitItem(string barCode, int units);

        Task<ServiceResult<CreateOrderResponse>> CreateOrder(CreateOrder model);

        Task<List<Order>> GetOrders();

        Task<OrderDetailResponse> GetOrder(int idOrder);

        Task<CreateOrderResponse> DeliveryOrderConfirmation(CheckoutReponse checkout);

        Task<bool> RegisterRating(long idOrder, int rating, string comments);

        Task<OrdersClientInfo> GetOrdersClientInfo();

        Task<ServiceResult> AddCartTicket(string barCode, int units = 1);
        Task<List<Product>> GetCartTickets();       
        Task<ServiceResult> UpdateUnitTicket(string barCode, int units);
        Task<ServiceResult> DeleteTicket(string barCode);
    }
}

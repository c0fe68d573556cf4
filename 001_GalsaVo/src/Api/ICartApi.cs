/*
 * Refit contract for cart, order and rating calls, each sending the Bearer token; POST and PUT
 * bodies are serialized as JSON by the Newtonsoft serializer set in Rest.
 */
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalsaVo.Api
{
    public interface ICartApi
    {
        /// <summary>
        /// Adding an item and changing its units both post an AddCarItem body.
        /// </summary>
        [Post("/api/ShoppingCart/CartItem")]
        [Headers("Authorization: Bearer")]
        Task<bool> AddCartItem([Body] AddCarItem addFavorite);

        [Get("/api/ShoppingCart/GetShoppingCart")]
        [Headers("Authorization: Bearer")]
        Task<List<Product>> GetCart([AliasAs("ClientId")] int idUser);

        [Post("/api/ShoppingCart/DeleteOrChangeUnitsOnItem")]
        [Headers("Authorization: Bearer")]
        Task<bool> DeleteOrChangeUnits([Body] AddCarItem addFavorite);

        /// <summary>
        /// The handler watches this path: a cancelled or timed-out AddOrders request sets the
        /// OrderFailure flag in TokenStore.
        /// </summary>
        [Post("/api/Order/AddOrders")]
        [Headers("Authorization: Bearer")]
        Task<CreateOrderResponse> CreateOrder([Body] CreateOrderRequest orderRequest);

        [Get("/api/Order/GetOrders")]
        [Headers("Authorization: Bearer")]
        Task<List<Order>> GetOrders([AliasAs("User_Id")] int idUser);

        /// <summary>
        /// Both ids go in the query string as User_Id and Order_Number.
        /// </summary>
        [Get("/api/Order/GetOrder")]
        [Headers("Authorization: Bearer")]
        Task<OrderDetailResponse> GetOrder([AliasAs("User_Id")] int idUser, [AliasAs("Order_Number")] int idOrder);

        [Post("/api/Order/DeliveryOrderConfirmation")]
        [Headers("Authorization: Bearer")]
        Task<GenericResponse<CreateOrderResponse>> DeliveryOrderConfirmation([Body] CheckoutReponse checkout);

        [Post("/api/Rating")]
        [Headers("Authorization: Bearer")]
        Task<RatingResponse<bool>> RegisterRating([Body] RatingRequest request);

        /// <summary>
        /// Same path and body as RegisterRating, sent with PUT instead of POST.
        /// </summary>
        [Put("/api/Rating")]
        [Headers("Authorization: Bearer")]
        Task<RatingResponse<bool>> RegisterRatingPUT([Body] RatingRequest request);

        [Get("/api/Order/GetClientOrdersInfo")]
        [Headers("Authorization: Bearer")]
        Task<GenericResponse<OrdersClientInfo>> GetClientOrdersInfo();

    }
}

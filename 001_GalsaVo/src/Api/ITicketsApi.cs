/*
 * Declares the Refit client for the ticket shopping cart, and every call carries the Bearer
 * Authorization header.
 */
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalsaVo.Api
{
    public interface ITicketsApi
    {
        [Post("/api/ShoppingCartTicket/CartItem")]
        [Headers("Authorization: Bearer")]
        Task<bool> AddCartItem([Body]AddCarItem addFavorite);

        [Get("/api/ShoppingCartTicket/GetShoppingCart")]
        [Headers("Authorization: Bearer")]
        Task<List<Product>> GetCart([AliasAs("ClientId")] int idUser);

        /// <summary>
        /// Shares the AddCarItem body type with AddCartItem, and this single endpoint covers both
        /// deleting an item and changing its unit count.
        /// </summary>
        [Post("/api/ShoppingCartTicket/DeleteOrChangeUnitsOnItem")]
        [Headers("Authorization: Bearer")]
        Task<bool> DeleteOrChangeUnits([Body]AddCarItem addFavorite);
    }
}

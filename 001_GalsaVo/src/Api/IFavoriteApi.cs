/*
 * Refit contract for a user's favorites, all behind the Bearer token; the user id and bar code
 * travel as the UserId and BarCode query keys.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using Refit;

namespace GalsaVo.Api
{
    public interface IFavoriteApi
    {
        [Get("/api/Favorite/GetFavorites")]
        [Headers("Authorization: Bearer")]
        Task<IList<Favorite>> GetAllFavorites([AliasAs("UserId")] int idUser);

        /// <summary>
        /// Removal is a GET that returns a bool.
        /// </summary>
        [Get("/api/Favorite/RemoveFavorite")]
        [Headers("Authorization: Bearer")]
        Task<bool> RemoveFavorite([AliasAs("UserId")] int idUser, [AliasAs("BarCode")] string barCode);

        [Get("/api/Favorite/GetFavorite")]
        [Headers("Authorization: Bearer")]
        Task<Product> GetFavorite([AliasAs("UserId")] int idUser, [AliasAs("BarCode")] string barCode);
    }
}

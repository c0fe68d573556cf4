/*
 * Defines favorite handling: a synchronous membership check by code, an async fetch that also
 * saves the favorites, removal and clearing.
 */
using GalsaVo.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalsaVo.Services.Abstraction
{
    public interface IFavoriteService
    {
        bool IsFavorite(string code);

        Task<IList<Favorite>> GetFavoritesAndSave();

        Task<ServiceResult> RemoveFavorite(string barCode);

        void RemoveAll();
    }
}

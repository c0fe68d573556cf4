/*
 * Defines local storage for favorite products, with a bulk save, clear, read all, and single add
 * or delete.
 */
using GalsaVo.Model.Transport;
using System.Collections.Generic;

namespace GalsaVo.DataAccess.Abstraction
{
    public interface IFavoriteRepository
    {
        void SaveAll(List<FavoriteProduct> favorites);
        void RemoveAll();
        List<FavoriteProduct> GetAllFavorites();
        void Add(FavoriteProduct favorite);
        void Delete(FavoriteProduct favorite);
    }
}

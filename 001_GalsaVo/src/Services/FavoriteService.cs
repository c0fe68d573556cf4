/*
 * Keeps the user's favorites in step between the favorites API and a local repository resolved
 * through Xamarin.Forms DependencyService. Each server call runs first, and the local store
 * changes only when that call succeeds, so a failed removal leaves the local copy intact.
 * IsFavorite reads only the local store, so it reflects the last successful fetch or removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalsaVo.Api;
using GalsaVo.DataAccess.Abstraction;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Services.Abstraction;
using MoreLinq;
using Xamarin.Forms;

namespace GalsaVo.Services
{
    public class FavoriteService : BaseService, IFavoriteService
    {
        readonly IFavoriteRepository _favoriteRepository = DependencyService.Get<IFavoriteRepository>();

        public async Task<IList<Favorite>> GetFavoritesAndSave()
        {
            var id = await GetUserId();

            var result = await Call<IFavoriteApi, IList<Model.Favorite>>(api => api.GetAllFavorites(id));

            if (result.Success)
            {
                // Only barcodes are stored locally, and SaveAll is given the whole server list on
                // each successful fetch.
                _favoriteRepository.SaveAll(result.Data.Select(f => new FavoriteProduct() { BarCode = f.BarCode }).ToList());
            }

            var isEmployee = await IsEmployee();

            // Runs even after a failed call; when Data is null the MoreLinq ForEach is skipped and
            // null is returned.
            result.Data?.ForEach(p => p.IsEmployee = isEmployee);

            return result.Data;
        }

        public bool IsFavorite(string code)
        {
            var isFavorite = _favoriteRepository.GetAllFavorites().Any(f => f.BarCode == code);

            return isFavorite;
        }

        public async Task<ServiceResult> RemoveFavorite(string barCode)
        {
            var Id = await GetUserId();

            var result = await Call<IFavoriteApi, bool>(api => api.RemoveFavorite(Id, barCode));

            if (result.Success)
            {
                _favoriteRepository.Delete(new FavoriteProduct() { BarCode = barCode });
            }

            return result;
        }

        public async Task<ServiceResult> GetFavorite(string barCode)
        {
            var Id = await GetUserId();

            var result = await Call<IFavoriteApi, Model.Product>(api => api.GetFavorite(Id, barCode));

            return result;
        }

        public void RemoveAll()
        {
            _favoriteRepository.RemoveAll();
        }
    }
}

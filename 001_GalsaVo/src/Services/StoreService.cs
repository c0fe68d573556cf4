/*
 * Fetches pharmacy stores from IStoreApi, either near a coordinate or all of them. Only the nearby
 * query falls back to an empty list when no data comes back.
 */
using GalsaVo.Api;
using GalsaVo.Model;
using GalsaVo.Services.Abstraction;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalsaVo.Services
{
    public class StoreService : BaseService, IStoreService
    {
        public async Task<List<Store>> GetStores(double latitude, double logitude)
        {
            var result = await Call<IStoreApi, List<Store>>(c => c.GetStoresNear(latitude, logitude));
            return result?.Data ?? new List<Store>();
        }

        public async Task<List<Store>> GetStores()
        {
            var result = await Call<IStoreApi, List<Store>>(c => c.GetStores());
            return result.Data;
        }
    }
}

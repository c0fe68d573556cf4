/*
 * Declares the Refit client for store lookup, returning either all stores or the stores near a
 * point sent as lat and longi query parameters.
 */
using GalsaVo.Model;
using System.Collections.Generic;
using System.Threading.Tasks;
using Refit;

namespace GalsaVo.Api
{
    public interface IStoreApi
    {
        [Get(@"/api/Stores/GetStoresNearMe")]
        Task<List<Store>> GetStoresNear([Query] double lat, [Query] double longi);

        [Get("/api/Stores/Get")]
        Task<List<Store>> GetStores();
    }
}

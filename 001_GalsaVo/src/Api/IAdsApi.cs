/*
 * Refit contract for two ad lists; neither method declares an Authorization header, so no token is
 * attached.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using Refit;

namespace GalsaVo.Api
{
    public interface IAdsApi
    {
        [Get("/api/Ads/GetAds")]
        Task<List<InitAd>> GetAds();

        [Get("/api/Ads/GetAdsCategories")]
        Task<List<InitAd>> GetAdsCategories();
    }
}

/*
 * Refit contract for location lists; GetCities sends idState as the State query key, e.g. 5 gives
 * /GetCities?State=5.
 */
using GalsaVo.Model.Transport;
using Refit;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;
using GalsaVo.Model;

namespace GalsaVo.Api
{
    public interface IAddressApi
    {
        [Get("/GetStates")]
        Task<List<State>> GetStates();

        [Get("/GetCities")]
        Task<List<City>> GetCities([AliasAs("State")] int idState);
    }
}

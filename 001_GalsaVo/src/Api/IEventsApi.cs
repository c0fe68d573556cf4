/*
 * Refit contract for events, both behind the Bearer token; GetEvent passes the barcode under the
 * barcode query key.
 */
using System.Threading.Tasks;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using Refit;

namespace GalsaVo.Api
{
    public interface IEventsApi
    {
        [Get("/api/events/GetAll")]
        [Headers("Authorization: Bearer")]
        Task<EventsResults> GetEvents();

        [Get("/api/events/GetByBarcode")]
        [Headers("Authorization: Bearer")]
        Task<EventResults> GetEvent([AliasAs("barcode")] string barcode);
    }
}

/*
 * Defines lookups for the event list and for one event's results by barcode.
 */
using GalsaVo.Model.Transport;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalsaVo.Services.Abstraction
{
    public interface IEventsService
    {
        Task<List<Event>> GetEvents();

        Task<EventResults> GetEvent(string barcode);
    }
}

/*
 * Wraps the events API behind the inherited Call helper and unwraps its transport payloads. The
 * list lookup yields null, not an empty list, when the call result, its data or its events are
 * missing.
 */
using GalsaVo.Api;
using GalsaVo.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GalsaVo.Services
{
    public class EventsService : BaseService, Abstraction.IEventsService
    {
        public EventsService()
        {
        }

        public async Task<List<Model.Transport.Event>> GetEvents()
        {
            var result = await Call<IEventsApi, Model.Transport.EventsResults>(s => s.GetEvents());

            return result?.Data?.Events?.ToList();
        }

        public async Task<Model.Transport.EventResults> GetEvent(string barcode)
        {

            ServiceResult<Model.Transport.EventResults> result = await Call<IEventsApi, Model.Transport.EventResults>(s =>
             {
                 return s.GetEvent(barcode);
             });
            if (!result.Success)
            {
                // A failed call that still carries an event keeps its data; otherwise the caller
                // gets an empty result whose Messages holds the failure text.
                if(result?.Data?.Event == null)
                {
                    result.Data = new Model.Transport.EventResults();
                    result.Data.Messages = result.Message;
                }
            }
            return result.Data;
        }

      
    }
}

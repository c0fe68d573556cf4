/*
 * Wraps event listings: EventsResults carries an array and EventResults a single Event, and both
 * add Success and Messages. Event mixes serialized fields with Xamarin.Forms Layout and Margin
 * values marked JsonIgnore, so a view can set them per item without them going to or coming from
 * JSON. CanAddToCart derives whether an event can be bought from its stock flag and status.
 */
using Newtonsoft.Json;
using System;
using Xamarin.Forms;

namespace GalsaVo.Model.Transport
{
    public class EventsResults
    {
        /// <summary>
        /// Both wrappers read the "Result" key, into an array here and into a single object in
        /// EventResults.
        /// </summary>
        [JsonProperty("Result")]
        public Event[] Events { get; set; }
    
        [JsonProperty("Success")]
        public bool Success { get; set; }
    
        [JsonProperty("Messages")]
        public string Messages { get; set; }
    }

    public class EventResults
    {
        [JsonProperty("Result")]
        public Event Event { get; set; }

        [JsonProperty("Success")]
        public bool Success { get; set; }

        [JsonProperty("Messages")]
        public string Messages { get; set; }
    }

    public class Event
    {
        [JsonIgnore]
        public LayoutOptions Layout { get; set; }

        [JsonIgnore]
        public Thickness Margin { get; set; }

        [JsonProperty("Id")]
        public long Id { get; set; }

        [JsonProperty("Name")]
        public string Name { get; set; }

        [JsonProperty("Barcode")]
        public string Barcode { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("ImageLink")]
        public Uri ImageLink { get; set; }

        [JsonProperty("LogoLink")]
        public Uri LogoLink { get; set; }

        [JsonProperty("Order")]
        public int Order { get; set; }

        [JsonProperty("RedirectURL")]
        public Uri RedirectUrl { get; set; }

        [JsonProperty("StartDate")]
        public DateTime StartDate { get; set; }

        [JsonProperty("EndDate")]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Starts as an empty string, but a JSON null still sets it to null, which CanAddToCart
        /// handles through ?.
        /// </summary>
        [JsonProperty("Status")]
        public string Status { get; set; } = "";

        [JsonProperty("EventType")]
        public string EventType { get; set; }

        [JsonProperty("Price")]
        public decimal Price { get; set; }

        [JsonProperty("EventPlace")]
        public string EventPlace { get; set; }

        [JsonProperty("EventDate")]
        public string EventDate { get; set; }

        [JsonProperty("TicketType")]
        public string TicketType { get; set; }

        /// <summary>
        /// Has no JsonProperty, so it binds to a key named "EventCity".
        /// </summary>
        public string EventCity { get; set; }

        [JsonProperty("OutOfStock")]
        public bool IsOutOfStock { get; set; }

        /// <summary>
        /// True only when in stock and Status is "A" or "S" in any letter case: "s" with
        /// IsOutOfStock false gives true, while null, empty or "X" gives false. ToUpper uses the
        /// current culture.
        /// </summary>
        [JsonIgnore]
        public bool CanAddToCart => !IsOutOfStock && (Status?.ToUpper() == "A" || Status?.ToUpper() == "S");
    }

}

/*
 * Describes one start-up ad: an image route, a description, a barcode, a display window given as
 * DateTimeOffset start and end, and an ordering number.
 */
using System;
using Newtonsoft.Json;


namespace GalsaVo.Model.Transport
{
    public class InitAd
    {
        [JsonProperty("ImageRoute")]
        public string ImageRoute { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("StartDate")]
        public DateTimeOffset StartDate { get; set; }

        [JsonProperty("EndDate")]
        public DateTimeOffset EndDate { get; set; }

        /// <summary>
        /// Ordering is a long; this class does no sorting with it.
        /// </summary>
        [JsonProperty("Ordering")]
        public long Ordering { get; set; }

        [JsonProperty("BarCode")]
        public string BarCode { get; set; }

    }
}

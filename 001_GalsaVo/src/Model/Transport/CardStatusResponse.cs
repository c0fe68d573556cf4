/*
 * Holds a card status reply: a transaction id, the card, its balance as a float, an error id, a
 * message and an operation date.
 */
using Newtonsoft.Json;
using System;

namespace GalsaVo.Model.Transport
{
    public class CardStatusResponse
    {
        [JsonProperty("Transactionid")]
        public string Transactionid { get; set; }

        [JsonProperty("Card")]
        public string Card { get; set; }

        [JsonProperty("Cardbalance")]
        public float Cardbalance { get; set; }

        /// <summary>
        /// Errorid is a long here, while CardValidateResponse stores the same key as an int.
        /// </summary>
        [JsonProperty("Errorid")]
        public long Errorid { get; set; }

        [JsonProperty("Message")]
        public string Message { get; set; }

        /// <summary>
        /// Newtonsoft converts a date string in the JSON into this DateTime. A missing key leaves
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("Operationdate")]
        public DateTime Operationdate { get; set; }
    }
}

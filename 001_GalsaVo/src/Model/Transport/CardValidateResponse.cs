/*
 * Holds a card validation reply with the same keys as the card status reply, plus one flag that
 * lives only in memory.
 */
using Newtonsoft.Json;
using System;

namespace GalsaVo.Model.Transport
{
    public class CardValidateResponse
    {
        [JsonProperty("Transactionid")]
        public string Transactionid { get; set; }

        [JsonProperty("Card")]
        public string Card { get; set; }

        [JsonProperty("Cardbalance")]
        public float Cardbalance { get; set; }

        [JsonProperty("Errorid")]
        public int Errorid { get; set; }

        [JsonProperty("Message")]
        public string Message { get; set; }

        [JsonProperty("Operationdate")]
        public DateTime Operationdate { get; set; }

        /// <summary>
        /// Excluded from JSON in both directions, so it is false after deserialization and changes
        /// only when code sets it.
        /// </summary>
        [JsonIgnore]
        public bool RegisterSuccess { get; set; }
    }
}

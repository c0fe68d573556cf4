/*
 * Maps a card reply: transaction id, card, decimal balance, an array of Cardbalancesheet entries,
 * an error id, a message and an operation date. Each entry records a store, an invoice, and the
 * points earned and redeemed as floats.
 */
using System;
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class TorvoVel
    {
        [JsonProperty("Transactionid")]
        public string Transactionid { get; set; }
        [JsonProperty("Card")]
        public string Card { get; set; }
        [JsonProperty("CardBalance")]
        public decimal CardBalance { get; set; }
        [JsonProperty("Cardbalancesheet")]
        public Cardbalancesheet[] Cardbalancesheet { get; set; }
        [JsonProperty("Errorid")]
        public long Errorid { get; set; }
        [JsonProperty("Message")]
        public string Message { get; set; }
        /// <summary>
        /// Typed DateTime, so Newtonsoft.Json parses it and fails on a value it cannot read as a
        /// date.
        /// </summary>
        [JsonProperty("Operationdate")]
        public DateTime Operationdate { get; set; }
    }

    public class Cardbalancesheet
    {
        /// <summary>
        /// Kept as a string, unlike Operationdate, so no date parsing happens here.
        /// </summary>
        [JsonProperty("Transactiondate")]
        public string Transactiondate { get; set; }
        [JsonProperty("Storename")]
        public string Storename { get; set; }
        [JsonProperty("Invoice")]
        public string Invoice { get; set; }
        [JsonProperty("Pointearned")]
        public float Pointearned { get; set; }
        [JsonProperty("Pointsredeem")]
        public float Pointsredeem { get; set; }
    }
}

/*
 * Maps a loyalty-card balance reply: an IsError flag, a message, and detail rows for each purchase
 * with date, pharmacy, code, presentation, counts of parts and gifts, and discount figures.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class LoyaltyCardBalance
    {
        [JsonProperty("Details")]
        public CardbalancesheetLoyalty[] Details { get; set; }

        [JsonProperty("IsError")]
        public bool IsError { get; set; }

        [JsonProperty("Message")]
        public string Message { get; set; }
    }

    public class CardbalancesheetLoyalty
    {
        /// <summary>
        /// Date arrives as a string and is not parsed here.
        /// </summary>
        [JsonProperty("Date")]
        public string Date { get; set; }

        [JsonProperty("Pharmacy")]
        public string Pharmacy { get; set; }

        [JsonProperty("Code")]
        public string Code { get; set; }

        [JsonProperty("Presentation")]
        public string Presentation { get; set; }

        [JsonProperty("PurchasedParts")]
        public long PurchasedParts { get; set; }

        [JsonProperty("GiftsGiven")]
        public long GiftsGiven { get; set; }

        /// <summary>
        /// Both discount figures are float, unlike the decimal money fields elsewhere, so they
        /// carry binary rounding.
        /// </summary>
        [JsonProperty("DiscountsAmount")]
        public float DiscountsAmount { get; set; }

        [JsonProperty("DiscountsPercentage")]
        public float DiscountsPercentage { get; set; }

        /// <summary>
        /// GiftsEarrings is a string, while the other counts are long.
        /// </summary>
        [JsonProperty("GiftsEarrings")]
        public string GiftsEarrings { get; set; }
    }
}

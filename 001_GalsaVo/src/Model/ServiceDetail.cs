/*
 * Models one payable service read from JSON through Newtonsoft.Json, with each stored property
 * bound to the JSON key of the same name. Two computed flags test EntryMode and Type against fixed
 * strings. Two properties excluded from JSON split Description at its hyphens to give a display
 * name and an amount. Amounts is also excluded from JSON, so any nested list has to be assigned in
 * code after deserialization.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace GalsaVo.Model
{
    public class ServiceDetail
    {
        [JsonProperty("Id")]
        public int Id { get; set; }

        [JsonProperty("Name")]
        public string Name { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("ImageLink")]
        public string ImageLink { get; set; }

        [JsonProperty("LogoLink")]
        public string LogoLink { get; set; }

        [JsonProperty("Order")]
        public int Order { get; set; }

        [JsonProperty("Strlength")]
        public int Strlength { get; set; }

        [JsonProperty("TranType")]
        public int TranType { get; set; }

        [JsonProperty("Emisor")]
        public int Emisor { get; set; }

        [JsonProperty("Commision")]
        public int Commision { get; set; }

        [JsonProperty("ReqConfirm")]
        public bool ReqConfirm { get; set; }

        [JsonProperty("Tax")]
        public float Tax { get; set; }

        [JsonProperty("Type")]
        public string Type { get; set; }

        [JsonProperty("Operator")]
        public string Operator { get; set; }

        [JsonProperty("EntryMode")]
        public string EntryMode { get; set; }

        [JsonProperty("Sku")]
        public string Sku { get; set; }

        [JsonProperty("Ticket")]
        public string Ticket { get; set; }

        /// <summary>
        /// This property is get-only and not marked JsonIgnore, so Newtonsoft writes it out on
        /// serialization but has nothing to set when reading. The match is exact and
        /// case-sensitive, so "line" gives false.
        /// </summary>
        public bool CanSearchAmount => EntryMode == "Line";

        /// <summary>
        /// Same exact, case-sensitive comparison: "Prepaid" gives true, while "prepaid" or null
        /// gives false.
        /// </summary>
        public bool IsPrepaid => Type == "Prepaid";

        [JsonIgnore]
        public string FinalName
        {
            get
            {
                // A null or empty Description gives an empty string rather than null.
                if (!string.IsNullOrEmpty(Description))
                {
                    // Keeps the text before the first hyphen, so "Recarga-100" gives "Recarga".
                    // With no hyphen, the whole Description comes back.
                    return Description.Split("-".ToCharArray())[0];
                }

                return string.Empty;
            }
        }

        [JsonIgnore]
        public decimal PhonePayAmount
        {
            get
            {
                decimal amount;
                if (!string.IsNullOrEmpty(Description))
                {
                    // Only the segment between the first and second hyphen is parsed, so
                    // "Recarga-100" and "Recarga-100-extra" both give 100.
                    var splitItems = Description.Split("-".ToCharArray());
                    // TryParse uses the current culture's number format, so the decimal separator
                    // depends on the device. A missing or non-numeric segment, as in "Recarga" or
                    // "Recarga-abc", falls through to zero.
                    if (splitItems.Length > 1 && decimal.TryParse(splitItems[1], out amount))
                    {
                        return amount;
                    }
                }

                return decimal.Zero;
            }
        }

        [JsonIgnore]
        public List<ServiceDetail> Amounts { get; set; }
    }
}

/*
 * Sends one card number under two JSON keys, Card and CardNumber, both of which read and write the
 * same field.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model.Transport
{
    public class GalnoViaRequest
    {
        /// <summary>
        /// Both properties share this field, so setting either changes what the other returns. When
        /// JSON holds both keys, whichever key comes later in the JSON wins on deserialization.
        /// </summary>
        private string _card;

        [JsonProperty("Card")]
        public string Card
        {
            get { return _card; }
            set { _card = value; }
        }

        [JsonProperty("CardNumber")]
        public string CardNumber
        {
            get { return _card; }
            set { _card = value; }
        }
    }
}

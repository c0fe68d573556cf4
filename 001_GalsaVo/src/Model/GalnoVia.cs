/*
 * Maps a JSON record for a client's card: client id, phone, card number and name, a decimal points
 * balance and a consult date kept as a raw string.
 */
using Newtonsoft.Json;

namespace GalsaVo.Model
{
	public class GalnoVia
	{
		[JsonProperty("idClient")]
		public long IdClient { get; set; }

		[JsonProperty("Phone")]
		public string Phone { get; set; }

		[JsonProperty("CardNumber")]
		public string CardNumber { get; set; }

		[JsonProperty("NameCard")]
		public string NameCard { get; set; }

		[JsonProperty("AlnotroPoints")]
		public decimal AlnotroPoints { get; set; }

		[JsonProperty("ConsultDate")]
		public string ConsultDate { get; set; }
	}
}

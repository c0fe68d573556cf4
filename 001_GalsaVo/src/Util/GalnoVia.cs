/*
 * Keeps a card balance cached in TokenStore under "torvoVel". GetTorvoVel reads it and returns
 * zero when nothing is stored. Both SaveGalnoViaBalace overloads write it, rounded down to a
 * multiple of Configuration.DefaultRoundDecimal.
 */
using GalsaVo.Services.Abstraction;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalsaVo.Util
{
    public static class GalnoVia
    {
        public static async Task<decimal> GetTorvoVel()
        {
            var balance = await TokenStore.GetData<decimal?>("torvoVel");

            return balance ?? 0.0m;
        }

		public static async Task SaveGalnoViaBalace()
		{
			decimal torvoVel = decimal.Zero;

			// Without a valid token or a stored card number, zero is saved, replacing any earlier
			// balance. A null API result also saves zero.
			if (TokenStore.IsValidToken())
			{
				var cardNumber = await TokenStore.GetData<string>("cardnumber");
				if (!string.IsNullOrEmpty(cardNumber))
				{
					var balanceApi = await DependencyService.Resolve<IGalnoViaService>().GetCardBalance(cardNumber);
					var sinRound = balanceApi?.CardBalance ?? decimal.Zero;
					torvoVel = Round.Amount(sinRound, Configuration.DefaultRoundDecimal, Round.Type.Down);
				}
			}
			await TokenStore.SaveData("torvoVel", torvoVel);
		}

		public static async Task<decimal> SaveGalnoViaBalace(Model.Transport.TorvoVel balance)
		{
			decimal torvoVel = decimal.Zero;

			if (balance != null)
			{
				torvoVel = Round.Amount(balance.CardBalance, Configuration.DefaultRoundDecimal, Round.Type.Down);
			}
			await TokenStore.SaveData("torvoVel", torvoVel);
			return torvoVel;
		}
	}
}

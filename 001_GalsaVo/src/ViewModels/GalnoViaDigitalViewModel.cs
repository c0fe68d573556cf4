/*
 * Fetches a one-time code for the loyalty card in Card and exposes it through Code and HasCard.
 * LoadDigitalCard checks Card, then calls the loyalty service while IsBusy is set. Each failure
 * path sets HasCard false and shows an alert, with text from FirstMessage or a localized fallback.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using GalsaVo.Util;

namespace GalsaVo.ViewModels
{
    /// <summary>
    /// Digital loyalty card: the card's bar code with a one-time code from the loyalty service.
    /// </summary>
    public class GalnoViaDigitalViewModel : BaseViewModel
    {
        private string card;
        private decimal points;
        private string code;
        private bool hasCard;

        public string Card { get => card; set => SetProperty(ref card, value); }

        public decimal Points { get => points; set => SetProperty(ref points, value); }

        public string Code { get => code; set => SetProperty(ref code, value); }

        public bool HasCard { get => hasCard; set => SetProperty(ref hasCard, value); }

        /// <summary>
        /// Asks for the card's code. False (after telling the user why) when there is no card or
        /// no code.
        /// </summary>
        public async Task<bool> LoadDigitalCard()
        {
            // An empty Card returns before IsBusy is set, so the service is never called.
            if (string.IsNullOrEmpty(Card))
            {
                HasCard = false;
                await DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["GalnoViaNoCode"]);
                return false;
            }

            IsBusy = true;
            try
            {
                var response = await _galnoViaService.GetDigitalCardCode(Card);

                // A null response and a null or empty Result both count as no code.
                if (!string.IsNullOrEmpty(response?.Result))
                {
                    Code = response.Result;
                    HasCard = true;
                    return true;
                }

                HasCard = false;
                await DisplayAlert.ShowErrorAsync(FirstMessage(response?.Messages) ?? LocalizationResourceManager.Instance["GalnoViaNoCode"]);
                return false;
            }
            catch (Exception exception)
            {
                Logs.Exception(exception);
                HasCard = false;
                await DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["GenericError"]);
                return false;
            }
            finally
            {
                // The alerts above are awaited before this runs, so IsBusy stays true while they
                // show.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Messages comes as a text or a list of texts.
        /// </summary>
        private static string FirstMessage(object messages)
        {
            // This check must come before IEnumerable, because a string is itself enumerable and
            // would otherwise give its first character.
            if (messages is string text)
                return string.IsNullOrEmpty(text) ? null : text;

            if (messages is IEnumerable list)
            {
                // Null or empty items are skipped, so [null, "", "Expired"] gives "Expired".
                foreach (var item in list)
                {
                    var message = item?.ToString();
                    if (!string.IsNullOrEmpty(message))
                        return message;
                }
            }
            // This null is what makes the caller fall back to the localized text.
            return null;
        }
    }
}

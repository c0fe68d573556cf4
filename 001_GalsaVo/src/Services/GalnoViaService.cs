/*
 * Validates a loyalty card through IGalnoViaApi and wraps the API's card balance, alliance,
 * loyalty, digital-code and virtual-affiliation calls. Both ValidateCardAndSave overloads build a
 * CardValidateRequest and send it through BaseService.Call with BadRequest in the status-code
 * list. They differ only in where the names, birthdate and email come from: the form view model or
 * the stored user profile. On a successful response that carries a card number, the card details
 * are written to TokenStore and a fresh login is run. The remaining methods make one Call each and
 * return the response data.
 */
using GalsaVo.Api;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalsaVo.Services
{
    public class GalnoViaService : BaseService, IGalnoViaService
    {
        /// <summary>
        /// Expression-bodied, so DependencyService is queried again on every access rather than
        /// once per service.
        /// </summary>
        private IUserService _userService => DependencyService.Get<IUserService>();       

        public GalnoViaService() : base()
        {

        }

        /// <summary>
        /// Form-based overload. Name maps to FirstName, LastNameFatherLastName to MiddleName and
        /// LastNameMotherName to LastName. The birthdate is sent already formatted by the view
        /// model.
        /// </summary>
        public async Task<ServiceResult<GenericResponse<CardValidateResponse>>> ValidateCardAndSave(GalnoViaRequestViewModel afiliationData)
        {
            var model = new CardValidateRequest
            {
                IdClient = await GetUserId(),
                FirstName = afiliationData.Name,
                MiddleName = afiliationData.LastNameFatherLastName,
                LastName = afiliationData.LastNameMotherName,
                Card = afiliationData.Card,
                Phone = afiliationData.Phone,
                Birthdate = afiliationData.FormatedBirthDate,
                Email = afiliationData.Email
            };

            var result = await Call<IGalnoViaApi, GenericResponse<CardValidateResponse>>(c => c.GetCardValidate(model),
                new[] { System.Net.HttpStatusCode.BadRequest });

            // Data is persisted only when a response body exists, Success is true and the returned
            // card is non-empty. The saved number is the card from the response, not the one that
            // was sent.
            if (result.Data != null && result.Data.Success && !string.IsNullOrEmpty(result.Data.Result.Card))
            {
                await TokenStore.SaveData("cardnumber", result.Data.Result.Card);
                await TokenStore.SaveData("cardphone", afiliationData.Phone);
                await TokenStore.SaveData("cardbirthdate", afiliationData.FormatedBirthDate);
                // Joins the three name parts with single spaces, so "A", "B", "C" becomes "A B C".
                // An empty part leaves a double space.
                await TokenStore.SaveData("cardname", $"{afiliationData.Name} {afiliationData.LastNameFatherLastName} {afiliationData.LastNameMotherName}");           
                // Runs after all four values are saved. Any exception from the re-login is
                // swallowed inside ForceRefreshToken, so the validation result is returned either
                // way.
                await ForceRefreshToken();
            }

            return result;
        }

        /// <summary>
        /// Profile-based overload. Names come from GetUserProfile and the email from the token's
        /// "email" claim. The birthdate is formatted as yyyyMMdd: four-digit year, two-digit month,
        /// two-digit day, with no separators.
        /// </summary>
        public async Task<ServiceResult<GenericResponse<CardValidateResponse>>> ValidateCardAndSave(string card, string phone, DateTime birthdate)
        {
            var user = await _userService.GetUserProfile();
            var model = new CardValidateRequest
            {
                IdClient = await GetUserId(),
                FirstName = user.Name,
                MiddleName = user.PaternalSurname,
                LastName = user.MotherSurname,
                Card = card,
                Phone = phone,
                Birthdate = birthdate.ToString("yyyyMMdd"),
                Email = TokenStore.GetClaim("email")
            };

            var result = await Call<IGalnoViaApi, GenericResponse<CardValidateResponse>>(c => c.GetCardValidate(model),
                new[] { System.Net.HttpStatusCode.BadRequest });

            if (result.Data != null && result.Data.Success && !string.IsNullOrEmpty(result.Data.Result.Card))
            {
                await TokenStore.SaveData("cardnumber", result.Data.Result.Card);
                await TokenStore.SaveData("cardphone", phone);
                // Uses the same yyyyMMdd format as the request, so the stored value matches what
                // was sent.
                await TokenStore.SaveData("cardbirthdate", birthdate.ToString("yyyyMMdd"));
                await TokenStore.SaveData("cardname", $"{user.Name} {user.PaternalSurname} {user.MotherSurname}");
                await ForceRefreshToken();
            }

            return result;
        }

        /// <summary>
        /// Logs in again with the email and password kept in TokenStore. The empty catch discards
        /// any failure, including missing stored credentials.
        /// </summary>
        private async Task ForceRefreshToken()
        {
            try
            {
                var username = await TokenStore.GetData<string>("email");
                var password = await TokenStore.GetData<string>("password");
                await _userService.Login(username, password);
            }
            catch { }
        }

        public async Task<TorvoVel> GetCardBalance(string card)
        {
            var result = await Call<IGalnoViaApi, GenericResponse<TorvoVel>>(c => c.GetCardBalance(
                new GalnoViaRequest
                {
                    Card = card
                }));

            // Returns null when the call yields no response body.
            return result.Data?.Result;
        }

        public async Task<List<Alliance>> GetAlliances()
        {
            var result = await Call<IGalnoViaApi, List<Alliance>>(c => c.GetAlliances());
            return result.Data;
        }

        public async Task<List<Alliance>> GetTopFiveAlliances()
        {
            var result = await Call<IGalnoViaApi, GenericResponse<List<Alliance>>>(c => c.GetTopFiveAlliances());
            // Falls back to an empty list when the result, its data or its inner result is null.
            return result?.Data?.Result ?? new List<Alliance>();
        }

        public async Task<List<Loyalty>> GetLoyalties()
        {
            var result = await Call<IGalnoViaApi, List<Loyalty>>(c => c.GetLoyalties());
            return result.Data;
        }

        public async Task<GenericResponse<LoyaltyCardBalance>> GetLoyaltyCardBalance(string loyaltyCard)
        {
            var result = await Call<IGalnoViaApi, GenericResponse<LoyaltyCardBalance>>(c =>
                c.GetLoyaltyCardBalance(new GalnoViaRequest { Card = loyaltyCard }));

            return result.Data;
        }

        public async Task<DigitalCardCodeResponse> GetDigitalCardCode(string card)
        {
            // BadRequest is in the status-code list here too, as in card validation.
            var result = await Call<IGalnoViaApi, DigitalCardCodeResponse>(c =>
                c.GetDigitalCardCode(new GalnoViaRequest { Card = card }),
                new[] { System.Net.HttpStatusCode.BadRequest });

            return result.Data;
        }

        public async Task<GenericResponseMultiple<CardAffiliationVirtualResponse>> GetCardAffiliationVirtual(CardAffiliationVirtualRequest model)
        {
            // Overwrites IdClient on the caller's own model object before sending it.
            model.IdClient = await GetUserId();
            var result = await Call<IGalnoViaApi, GenericResponseMultiple<CardAffiliationVirtualResponse>>(c => c.GetCardAffiliationVirtual(model));
            return result.Data;
        }
    }
}

/*
 * Performs the signed-in user's account operations by sending requests through the inherited Call
 * helper to the user and billing APIs and unwrapping the results. Most methods first read the
 * current user id with GetUserId and put it into the request, so they depend on state saved at
 * login. Login fills TokenStore: it saves the token, credentials, claim values and language, then
 * syncs language, balance and push token. ForceRefreshToken replays Login from the stored
 * credentials. Most mutating calls pass HttpStatusCode.BadRequest to Call, while most reads pass
 * null.
 */
using GalsaVo.Api;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using Plugin.FirebasePushNotification;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace GalsaVo.Services
{
    /// <summary>
    /// Uses Call, GetUserId and SaveToken from BaseService and keeps no fields of its own.
    /// </summary>
    public class UserService : BaseService, IUserService
    {        
        /// <summary>
        /// Login succeeds only when the call succeeds and returns a non-empty token. Anything else,
        /// including an empty token, goes to the error branch, which prefers the server's message
        /// over the generic one.
        /// </summary>
        public async Task<ServiceResult> Login(string email, string password)
        {
            ServiceResult<string> serviceResult = await Call<IUserApi, string>(api => api.Login(email, password), HttpStatusCode.BadRequest); 

            if (serviceResult.Success && !string.IsNullOrEmpty(serviceResult.Data))
            {
                // Save token 
                await SaveToken(serviceResult.Data);

                // Verificamos que no se haya removido al guardar el token por no tener permisos
                if (!TokenStore.IsValidToken())
                    return ServiceResult.GetErrorResult("Usuario y/o contraseña no válidos");


                // The credentials are kept so ForceRefreshToken can log in again without asking
                // the user.
                await TokenStore.SaveData("email", email);
                await TokenStore.SaveData("password", password);
                // Card numbers come from claims of the token just saved and are stored only when
                // the claim is present and non-empty.
                var cardNumber = TokenStore.GetClaim("GalnoVia");
                if (!string.IsNullOrEmpty(cardNumber))
                {
                    await TokenStore.SaveData("cardnumber", cardNumber);
                }

                // Save Employee Card 
                var employeeCard = TokenStore.GetClaim("BRIVERENCard");
                if (!string.IsNullOrEmpty(employeeCard))
                {
                    await TokenStore.SaveData("cdsocardnumber", employeeCard);
                }

                // Save language
                var language = TokenStore.GetClaim("Language");
                // A missing Language claim falls back to es.
                if (string.IsNullOrEmpty(language))
                    language = "es";

                await TokenStore.SaveData("localization", language);
                // SaveLanguage writes the same key again. Because the token was just validated, it
                // also sends the language to the server.
                await SaveLanguage(language);

                // Change culture language
                LocalizationResourceManager.Instance.SetCulture(CultureInfo.GetCultureInfo(language));

                // Save userId
                await GetUserId();

                // Actualizamos el saldo DE la galnovia
                await Util.GalnoVia.SaveGalnoViaBalace();

                // Any failure while reading or saving the push token is swallowed, so login still
                // reports success. SaveDeviceToken returns an error result, not an exception, when
                // the token is empty.
                try
                {
                    // Save push token for Firebase notifications
                    var fcmToken = CrossFirebasePushNotification.Current.Token;
                    await SaveDeviceToken(fcmToken);
                }
                catch { }

                return ServiceResult.GetSuccess();
            }
            else
                return ServiceResult.GetErrorResult(!string.IsNullOrEmpty(serviceResult?.Message) ? serviceResult.Message : "Usuario y/o contraseña no válidos");
        }

        /// <summary>
        /// An empty or null token returns an error without any server call. Otherwise the user id
        /// is sent, as a string, in ClientId.
        /// </summary>
        public async Task<ServiceResult> SaveDeviceToken(string token)
        {
            if (string.IsNullOrEmpty(token))
                return ServiceResult.GetErrorResult();

            var userId = await GetUserId();

            return await Call<IUserApi, GenericResponse<string>>(api => api.SaveDeviceToken(new DeviceTokenRequest() { ClientId = userId.ToString(), Token = token }), HttpStatusCode.BadRequest);
        }

        public async Task<ServiceResult> Register(Register register)
        {
            return await Call<IUserApi, bool>(api => api.RegisterUser(register), HttpStatusCode.BadRequest);
        }

        public async Task<ServiceResult> UpdateProfile(Register register)
        {
            // Language comes from local storage with the same es fallback as Login, and the
            // country code is always MX whatever the profile holds.
            var userId = await GetUserId();
            var language = await TokenStore.GetData<string>("localization");
            if (string.IsNullOrEmpty(language))
                language = "es";

            var request = new UpdateProfileRequest()
            {
                UserId = userId,
                FirstName = register.Name,
                PaternalSurname = register.PaternalSurname,
                MotherSurname = register.MotherSurname,
                BirthDate = register.BirthDate,
                PhoneNumber = register.Phone,
                Sex = register.Sex,
                CountryCode = "MX",
                Language = language,
                IsEmployee = register.IsEmployee,
                EmployeeNumber = register.EmployeeNumber,
            };
            return await Call<IUserApi, bool>(api => api.UpdateUserProfile(request), HttpStatusCode.BadRequest);
        }

        public async Task<ServiceResult> UpdatePassword(string password, string passwordConfirmation)
        {
            int idUser = await GetUserId();
            var request = new UpdatePasswordRequest()
            {
                UserId = idUser,
                NewPassword = password,
                ConfirmPassword = passwordConfirmation
            };
            return await Call<IUserApi, bool>(api => api.UpdatePassword(request), HttpStatusCode.BadRequest);
        }

        public async Task<ServiceResult<RestorePasswordResponse>> RequestPasswordReset(string email)
        {
            // Passes null instead of BadRequest as the status argument, unlike the other password
            // calls.
            return  await Call<IUserApi, RestorePasswordResponse>(api => api.SendPasswordReset(new PasswordReset() { Email = email }), null);
        }

        public async Task<ServiceResult> ResetPassword(ResetPasswordRequest resetPassword)
        {
            return await Call<IUserApi, string>(api => api.ResetPassword(resetPassword), HttpStatusCode.BadRequest);
        }

        public async Task<UserProfile> GetUserProfile()
        {
            int userId = await GetUserId();
            // Returns null when the call yields no data, rather than an empty profile.
            var result = await Call<IUserApi, UserProfileResult>(api => api.GetUserProfile(userId), null);

            return result.Data?.UserProfile;
        }

        public async Task<List<BankCard>> GetBankCards()
        {
            int clientId = await GetUserId();
            // Returns the call's Data as it is, with no fallback. GetAllBilling, GetAllAddress and
            // GetAffiliation do the same.
            var result = await Call<IUserApi, List<BankCard>>(api => api.GetBankCards(clientId), null);
            return result.Data;
        }
        
        public async Task<ServiceResult> CreateBankCard(RegisterBankCard registerBankCard)
        {
            // Overwrites UserId on the caller's object before sending, so that instance carries
            // the current user id afterwards. The update, billing and address create or update
            // methods do the same.
            registerBankCard.UserId = await GetUserId();
            return await Call<IUserApi, bool>(api => api.CreateBankCard(registerBankCard), HttpStatusCode.BadRequest);
        }
        
        public async Task<ServiceResult> DeleteBankCard(int idCard)
        {
            int idClient = await GetUserId();
            // Sends the card id first and the client id second.
            return await Call<IUserApi, GenericResponse>(api => api.DeleteBankCard(idCard, idClient), HttpStatusCode.BadRequest);
        }

        public async Task<ServiceResult> UpdateBankCard(RegisterBankCard registerBankCard)
        {
            registerBankCard.UserId = await GetUserId();
            return await Call<IUserApi, bool>(api => api.UpdateBankCard(registerBankCard), HttpStatusCode.BadRequest);
        }

        public async Task<ServiceResult> CreateBillig(BillingRequest billing)
        {
            billing.UserId = await GetUserId();
            return await Call<IBillingApi, bool>(api => api.CreateBilling(billing), HttpStatusCode.BadRequest);
        }

        public async Task<ServiceResult> DeleteBilling(int idBilling)
        {
            int idClient = await GetUserId();
            return await Call<IBillingApi, GenericResponse>(api => api.DeleteBilling(idBilling, idClient), HttpStatusCode.BadRequest);
        }

        public async Task<ServiceResult> UpdateBillig(BillingRequest billing)
        {
            billing.UserId = await GetUserId();
            return await Call<IBillingApi, bool>(api => api.UpdateBillingDate(billing), HttpStatusCode.BadRequest);
        }

        public async Task<List<Billing>> GetAllBilling()
        {
            int clientId = await GetUserId();
            var result = await Call<IBillingApi, List<Billing>>(api => api.GetAllBilling(clientId), null);
            return result.Data;
        }
        
        public async Task<List<Address>> GetAllAddress()
        {
            int clientId = await GetUserId();
            var result = await Call<IUserApi, List<Address>>(api => api.GetAllAddress(clientId), null);
            return result.Data;
        }

        public async Task<ServiceResult> CreateAddress(RegisterAddress registerAddress)
        {
            registerAddress.UserId = await GetUserId();
            return await Call<IUserApi, bool>(api => api.CreateAddress(registerAddress), HttpStatusCode.BadRequest);
        }

        public async Task<ServiceResult> UpdateAddress(RegisterAddress registerAddress)
        {
            registerAddress.UserId = await GetUserId();
            return await Call<IUserApi, bool>(api => api.UpdateAddress(registerAddress), HttpStatusCode.BadRequest);
        }

        public async Task<ServiceResult> DeleteAddress(int idAddress)
        {
            int idClient = await GetUserId();
            // Here the client id comes first and the address id second, the reverse of
            // DeleteBankCard and DeleteBilling.
            return await Call<IUserApi, GenericResponse>(api => api.DeleteAddress(idClient, idAddress), HttpStatusCode.BadRequest);
        }

        public async Task<Model.GalnoVia> GetAffiliation(string card)
        {
            var idClient = await GetUserId();
            var result = await Call<IUserApi, Model.GalnoVia>(api => api.GetAffiliation(idClient, card), null);
            return result.Data;
        }

        public async Task<CollaboratorCredit> GetCollaboratorCredit()
        {
            var profile = await GetUserProfile();
            // An absent employee number becomes 0 through GetValueOrDefault before the request is
            // sent.
            var result = await Call<IUserApi, CollaboratorCredit>(api => api.GetCollaboratorCredit(profile.EmployeeNumber.GetValueOrDefault()), HttpStatusCode.BadRequest);
            return result.Data;
        }

        /// <summary>
        /// The language is always stored locally but sent to the server only while the stored token
        /// is valid. The server call's result is not checked.
        /// </summary>
        public async Task SaveLanguage(string language)
        {
            int userId = await GetUserId();
            await TokenStore.SaveData("localization", language);

            if (TokenStore.IsValidToken())
            {
                var request = new UpdateLanguageRequest()
                {
                    UserId = userId,
                    Language = language,
                };
                await Call<IUserApi, bool>(api => api.UpdateLanguage(request), HttpStatusCode.BadRequest);
            }
        }

        public async Task<List<ConfigurationValue>> GetAppConfigurationValues(string name)
        {
            var result = await Call<IUserApi, List<ConfigurationValue>>(api => api.GetAppConfig(name), HttpStatusCode.BadRequest);
            // Falls back to an empty list when the result or its data is null, so callers can
            // enumerate without a check.
            return result?.Data ?? new List<ConfigurationValue>();
        }

        public async Task<GenericResponse> ImHere(string folio)
        {
            var response = await Call<IUserApi, GenericResponse>(api => api.ImHere(folio), HttpStatusCode.BadRequest);

            // Returns null when no result or no data came back.
            return response?.Data;
        }

        public async Task<GenericResponse> DeleteUser()
        {
            int userId = await GetUserId();
            var response = await Call<IUserApi, GenericResponse>(api => api.DeleteUser(userId), null);

            return response?.Data;
        }

        public async Task<GenericResponseMultiple<bool>> VerifyOTP(string email, string otpCode)
        {
            var response = await Call<IUserApi, GenericResponseMultiple<bool>>(api => api.VerifyOTP(new VerifyOTPRequest() { Email = email, OTPCode = otpCode }), null);
            return response.Data;
        }        
        
        public async Task<GenericResponse<bool>> ResendOTP(string email)
        {
            // Calls the API method ResetndOTP with the email alone and returns its data.
            var response = await Call<IUserApi, GenericResponse<bool>>(api => api.ResetndOTP(email), null);
            return response.Data;
        }

        /// <summary>
        /// Replays Login with the stored email and password. The outcome is discarded and any
        /// exception is swallowed, so callers get no sign of failure.
        /// </summary>
        public async Task ForceRefreshToken()
        {
            try
            {
                var username = await TokenStore.GetData<string>("email");
                var password = await TokenStore.GetData<string>("password");
                _ = await Login(username, password);
            }
            catch { }
        }

        public async Task<bool> IsUserDeletedOrBlocked()
        {
            // Returns true only when the call succeeds and its data reports true. A failed call or
            // missing data gives false.
            var serviceResult = await Call<IUserApi, GenericResponse<bool>>(api => api.IsUserDeletedOrBlocked(), null);
            if (serviceResult.Success)
                return serviceResult?.Data?.Result ?? false;

            return false;
        }
    }
}

/*
 * Declares the asynchronous user contract: device token, registration, login, profile and password
 * changes, password reset, OTP checks, and create, update, delete and list calls for bank cards,
 * addresses and billing data, plus configuration, language, token refresh and account status.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GalsaVo.Model;
using GalsaVo.Model.Transport;

namespace GalsaVo.Services.Abstraction
{
	public interface IUserService
	{
		Task<ServiceResult> SaveDeviceToken(string token);

		Task<ServiceResult> Register(Register register);

		Task<ServiceResult> UpdateProfile(Register register);

        /// <summary>
        /// Takes the password twice, as password and confirmation; the interface leaves any
        /// matching check to the implementation.
        /// </summary>
        Task<ServiceResult> UpdatePassword(string password, string passwordConfirmation);

		Task<ServiceResult> Login(string email, string password);

		/// <summary>
		/// The only reset step with a typed payload, since RestorePasswordResponse comes back
		/// inside the ServiceResult.
		/// </summary>
		Task<ServiceResult<RestorePasswordResponse>> RequestPasswordReset(string email);

		Task<ServiceResult> ResetPassword(ResetPasswordRequest resetPassword);

		Task<ServiceResult> CreateBankCard(RegisterBankCard registerBankCard);

		Task<ServiceResult> UpdateBankCard(RegisterBankCard registerBankCard);

		/// <summary>
		/// Deletes pick the record by a numeric id, while creates and updates pass the whole
		/// request object.
		/// </summary>
		Task<ServiceResult> DeleteBankCard(int idCard);

		Task<List<BankCard>> GetBankCards();

		Task<UserProfile> GetUserProfile();

		Task<ServiceResult> CreateAddress(RegisterAddress registerAddress);

		Task<ServiceResult> UpdateAddress(RegisterAddress registerAddress);

		Task<ServiceResult> DeleteAddress(int idAddress);

		Task<List<Address>> GetAllAddress();

		Task<GalnoVia> GetAffiliation(string card);

		Task<ServiceResult> CreateBillig(Model.Transport.BillingRequest billing);
		
		Task<ServiceResult> UpdateBillig(Model.Transport.BillingRequest billing);

		Task<List<Billing>> GetAllBilling();

		Task<ServiceResult> DeleteBilling(int idBilling);

		Task<CollaboratorCredit> GetCollaboratorCredit();

		/// <summary>
		/// Returns a bare Task, as ForceRefreshToken does, so callers get no result to check.
		/// </summary>
		Task SaveLanguage(string language);

        Task<List<ConfigurationValue>> GetAppConfigurationValues(string name);

		Task<GenericResponse> ImHere(string folio);

		Task<GenericResponse> DeleteUser();

		Task<GenericResponseMultiple<bool>> VerifyOTP(string email, string otpCode);

		Task<GenericResponse<bool>> ResendOTP(string email);

		Task ForceRefreshToken();

		Task<bool> IsUserDeletedOrBlocked();
    }
}

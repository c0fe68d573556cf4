/*
 * Declares the Refit client for account and profile operations: registration, login, password
 * reset, OTP, bank cards, addresses, favorites, affiliation, collaborator credit, configuration
 * and device tokens. Register, login, the password-reset email, reset, and OTP verify and resend
 * declare no Authorization header; every other call declares the Bearer header. Simple writes
 * return bool, and the three deletes return the untyped GenericResponse.
 */
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalsaVo.Api
{
    public interface IUserApi
    {
        [Post("/api/Account/Register")]
        Task<bool> RegisterUser([Body]Register register);

        [Post("/api/Account/UpdatePassword")]
        [Headers("Authorization: Bearer")]
        Task<bool> UpdatePassword([Body]UpdatePasswordRequest model);

        [Post("/api/UserProfile/UpdateUserProfile")]
        [Headers("Authorization: Bearer")]
        Task<bool> UpdateUserProfile([Body]UpdateProfileRequest model);

        /// <summary>
        /// Email and password are sent as query parameters of a GET, and the response body comes
        /// back as a plain string rather than a wrapped object.
        /// </summary>
        [Get("/api/Account/GetToken")]
        Task<string> Login([Query]string email, [Query]string password);

        [Post("/api/Account/GetPasswordResetEmail")]
        Task<RestorePasswordResponse> SendPasswordReset([Body]PasswordReset model);

        [Post("/api/Account/ResetPassword")]
        Task<string> ResetPassword([Body]ResetPasswordRequest model);

        [Get("/api/UserProfile/GetUserProfile")]
        [Headers("Authorization: Bearer")]
        Task<UserProfileResult> GetUserProfile([AliasAs("usrId")]int idUser);

        [Get("/api/BankCard/GetBankCards")]
        [Headers("Authorization: Bearer")]
        Task<List<BankCard>> GetBankCards([AliasAs("UserId")]int idUser);

        [Post("/api/BankCard/RegisterBankCard")]
        [Headers("Authorization: Bearer")]
        Task<bool> CreateBankCard([Body]RegisterBankCard model);

        /// <summary>
        /// Uses HTTP DELETE with IdCard and UserId as query parameters. The result is the untyped
        /// GenericResponse, not the bool that create and update return.
        /// </summary>
        [Delete("/api/BankCard/DeleteBankCard")]
        [Headers("Authorization: Bearer")]
        Task<GenericResponse> DeleteBankCard([AliasAs("IdCard")]int idCard, [AliasAs("UserId")]int idUser);

        [Post("/api/BankCard/UpdateBankCard")]
        [Headers("Authorization: Bearer")]
        Task<bool> UpdateBankCard([Body]RegisterBankCard model);

        [Post("/api/Address/RegisterAddres")]
        [Headers("Authorization: Bearer")]
        Task<bool> CreateAddress([Body]RegisterAddress model);

        [Post("/api/Address/UpdateAddress")]
        [Headers("Authorization: Bearer")]
        Task<bool> UpdateAddress([Body]RegisterAddress model);

        /// <summary>
        /// The aliases are User_Id and Id, and the user argument comes first, the reverse of
        /// DeleteBankCard's card-then-user order.
        /// </summary>
        [Delete("/api/Address/DeleteAddress")]
        [Headers("Authorization: Bearer")]
        Task<GenericResponse> DeleteAddress([AliasAs("User_Id")]int idUser, [AliasAs("Id")]int idAddress);

        [Get("/api/Address/GetAllAddress")]
        [Headers("Authorization: Bearer")]
        Task<List<Address>> GetAllAddress([AliasAs("User_Id")]int idUser);

        [Get("/api/Favorite/GetFavorites")]
        [Headers("Authorization: Bearer")]
        Task<List<Product>> GetFavorites([AliasAs("User_Id")]int idUser);

        /// <summary>
        /// Sends the user id and the card string as the User_Id and GalnoVia query parameters.
        /// </summary>
        [Get("/api/GalnoVia/GetAffiliation")]
        [Headers("Authorization: Bearer")]
        Task<GalnoVia> GetAffiliation([AliasAs("User_Id")]int idUser, [AliasAs("GalnoVia")]string card);

        /// <summary>
        /// The C# argument is named employeeNumber but goes out as collaboratorNumber.
        /// </summary>
        [Get("/api/Collaborator/GetCollaboratorCredit")]
        [Headers("Authorization: Bearer")]
        Task<CollaboratorCredit> GetCollaboratorCredit([AliasAs("collaboratorNumber")]int employeeNumber);

        [Post("/api/UserProfile/UpdateLanguage")]
        [Headers("Authorization: Bearer")]
        Task<bool> UpdateLanguage([Body]UpdateLanguageRequest model);

        [Get("/api/AppConfiguration/GetAppConfigByName")]
        [Headers("Authorization: Bearer")]
        Task<List<ConfigurationValue>> GetAppConfig([AliasAs("ConfigName")]string configName);

        [Get("/api/jelp/ImHere")]
        [Headers("Authorization: Bearer")]
        Task<GenericResponse> ImHere([AliasAs("folio")]string folio);

        [Delete("/api/User/DeleteEmployee")]
        [Headers("Authorization: Bearer")]
        Task<GenericResponse> DeleteUser([AliasAs("id")]int idUser);

        [Post("/api/Account/devicetoken")]
        [Headers("Authorization: Bearer")]
        Task<GenericResponse<string>> SaveDeviceToken([Body]DeviceTokenRequest model);

        /// <summary>
        /// Uses PUT with a JSON body and, like the other pre-sign-in calls, declares no
        /// Authorization header.
        /// </summary>
        [Put("/api/Account/VerifyOtp")]
        Task<GenericResponseMultiple<bool>> VerifyOTP([Body]VerifyOTPRequest model);

        [Get("/api/Account/ResendOtp")]
        Task<GenericResponse<bool>> ResetndOTP([Query]string email);

        /// <summary>
        /// Sends no parameters, so the Bearer Authorization header is the only per-user data in the
        /// request.
        /// </summary>
        [Get("/api/Account/IsUserDeletedOrBlocked")]
        [Headers("Authorization: Bearer")]
        Task<GenericResponse<bool>> IsUserDeletedOrBlocked();
    }
}

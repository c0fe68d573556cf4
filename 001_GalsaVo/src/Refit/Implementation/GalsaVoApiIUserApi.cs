/*
 * Forwards IUserApi calls to Refit's request builder, covering registration, login, passwords,
 * profile, bank cards, addresses, favorites, device tokens and OTP checks. Each method puts its
 * parameters into an object array in declaration order, names the interface method and its
 * parameter types for the builder, runs the returned function with the shared HttpClient and casts
 * the result to the declared task type. Results range from bool and string tasks to
 * GenericResponse, GenericResponse of T and GenericResponseMultiple of T, so each cast must match
 * the interface. The explicit interface members below repeat the public bodies.
 */
using System;

namespace Refit.Implementation {
    internal static partial class Generated
    {
        /// <summary>
        /// Private inside Generated, so outside callers hold it only as IUserApi and reach the
        /// explicit members.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::GalsaVoRefitInternalGenerated.Preserve]
        [System.Reflection.Obfuscation(Exclude=true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private class GalsaVoApiIUserApi : global::GalsaVo.Api.IUserApi
        {
            /// <summary>
            /// Set once; every request of this instance, login and registration included, is sent
            /// through this client.
            /// </summary>
            public System.Net.Http.HttpClient Client { get; }
            /// <summary>
            /// Each operation asks this builder for a function by name string and Type array;
            /// renaming an IUserApi method without changing the string here breaks the lookup.
            /// </summary>
            readonly IRequestBuilder requestBuilder;

            /// <summary>
            /// No null checks; a null builder surfaces as a NullReferenceException on the first
            /// call.
            /// </summary>
            public GalsaVoApiIUserApi(System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            
            /// <summary>
            /// The Register model is stored by reference in slot 0; the result is a task of bool.
            /// </summary>
            public System.Threading.Tasks.Task<bool> RegisterUser(GalsaVo.Model.Register register)
            {
                var arguments = new object[] { register };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("RegisterUser", new Type[] { typeof(GalsaVo.Model.Register) })(Client, arguments);
            }


            
            /// <summary>
            /// UpdatePasswordRequest in, bool out; the builder finds the method by the name and
            /// this one type.
            /// </summary>
            public System.Threading.Tasks.Task<bool> UpdatePassword(GalsaVo.Model.Transport.UpdatePasswordRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("UpdatePassword", new Type[] { typeof(GalsaVo.Model.Transport.UpdatePasswordRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Same bool result as UpdatePassword with a different request type,
            /// UpdateProfileRequest.
            /// </summary>
            public System.Threading.Tasks.Task<bool> UpdateUserProfile(GalsaVo.Model.Transport.UpdateProfileRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("UpdateUserProfile", new Type[] { typeof(GalsaVo.Model.Transport.UpdateProfileRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// email then password, both strings, so a swap would pass the type check; Login(a, b)
            /// stores { a, b } and the task yields a string.
            /// </summary>
            public System.Threading.Tasks.Task<string> Login(string email, string password)
            {
                var arguments = new object[] { email, password };
                return (global::System.Threading.Tasks.Task<string>)requestBuilder.BuildRestResultFuncForMethod("Login", new Type[] { typeof(string), typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// Takes a PasswordReset model and yields RestorePasswordResponse; ResetPassword below
            /// takes ResetPasswordRequest and yields a string instead.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.RestorePasswordResponse> SendPasswordReset(GalsaVo.Model.PasswordReset model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.RestorePasswordResponse>)requestBuilder.BuildRestResultFuncForMethod("SendPasswordReset", new Type[] { typeof(GalsaVo.Model.PasswordReset) })(Client, arguments);
            }


            
            /// <summary>
            /// ResetPasswordRequest in; unlike SendPasswordReset, the task yields a plain string.
            /// </summary>
            public System.Threading.Tasks.Task<string> ResetPassword(GalsaVo.Model.Transport.ResetPasswordRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<string>)requestBuilder.BuildRestResultFuncForMethod("ResetPassword", new Type[] { typeof(GalsaVo.Model.Transport.ResetPasswordRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// idUser is boxed into slot 0; GetUserProfile(5) sends { 5 } with typeof(int) and
            /// yields an unwrapped UserProfileResult.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.UserProfileResult> GetUserProfile(int idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.UserProfileResult>)requestBuilder.BuildRestResultFuncForMethod("GetUserProfile", new Type[] { typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// Plain list of BankCard, with no GenericResponse wrapper.
            /// </summary>
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.BankCard>> GetBankCards(int idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.BankCard>>)requestBuilder.BuildRestResultFuncForMethod("GetBankCards", new Type[] { typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// CreateBankCard and UpdateBankCard share RegisterBankCard and a bool result, so only
            /// the name string separates them.
            /// </summary>
            public System.Threading.Tasks.Task<bool> CreateBankCard(GalsaVo.Model.Transport.RegisterBankCard model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("CreateBankCard", new Type[] { typeof(GalsaVo.Model.Transport.RegisterBankCard) })(Client, arguments);
            }


            
            /// <summary>
            /// Card id first, user id second; DeleteBankCard(9, 5) sends { 9, 5 }. DeleteAddress
            /// below takes the user id first, so the two orders are easy to confuse.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse> DeleteBankCard(int idCard, int idUser)
            {
                var arguments = new object[] { idCard, idUser };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse>)requestBuilder.BuildRestResultFuncForMethod("DeleteBankCard", new Type[] { typeof(int), typeof(int) })(Client, arguments);
            }


            
            public System.Threading.Tasks.Task<bool> UpdateBankCard(GalsaVo.Model.Transport.RegisterBankCard model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("UpdateBankCard", new Type[] { typeof(GalsaVo.Model.Transport.RegisterBankCard) })(Client, arguments);
            }


            
            /// <summary>
            /// CreateAddress and UpdateAddress share RegisterAddress and bool, differing only in
            /// the name string.
            /// </summary>
            public System.Threading.Tasks.Task<bool> CreateAddress(GalsaVo.Model.Transport.RegisterAddress model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("CreateAddress", new Type[] { typeof(GalsaVo.Model.Transport.RegisterAddress) })(Client, arguments);
            }


            
            public System.Threading.Tasks.Task<bool> UpdateAddress(GalsaVo.Model.Transport.RegisterAddress model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("UpdateAddress", new Type[] { typeof(GalsaVo.Model.Transport.RegisterAddress) })(Client, arguments);
            }


            
            /// <summary>
            /// User id first, address id second: DeleteAddress(5, 3) sends { 5, 3 } with types {
            /// int, int }.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse> DeleteAddress(int idUser, int idAddress)
            {
                var arguments = new object[] { idUser, idAddress };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse>)requestBuilder.BuildRestResultFuncForMethod("DeleteAddress", new Type[] { typeof(int), typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// idUser in slot 0; the result is a plain list of Address.
            /// </summary>
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Address>> GetAllAddress(int idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Address>>)requestBuilder.BuildRestResultFuncForMethod("GetAllAddress", new Type[] { typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// idUser in slot 0; the list holds Product values, not Favorite.
            /// </summary>
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>> GetFavorites(int idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>>)requestBuilder.BuildRestResultFuncForMethod("GetFavorites", new Type[] { typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// The order is idUser then the card string. The result is a GalnoVia model.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.GalnoVia> GetAffiliation(int idUser, string card)
            {
                // Only the int is boxed; the card string goes in by reference, and a null card
                // stays null in slot 1.
                var arguments = new object[] { idUser, card };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.GalnoVia>)requestBuilder.BuildRestResultFuncForMethod("GetAffiliation", new Type[] { typeof(int), typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// employeeNumber is an int boxed into slot 0; the result is a CollaboratorCredit
            /// without a wrapper.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.CollaboratorCredit> GetCollaboratorCredit(int employeeNumber)
            {
                var arguments = new object[] { employeeNumber };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.CollaboratorCredit>)requestBuilder.BuildRestResultFuncForMethod("GetCollaboratorCredit", new Type[] { typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// UpdateLanguageRequest in, bool out, found by name and that single type.
            /// </summary>
            public System.Threading.Tasks.Task<bool> UpdateLanguage(GalsaVo.Model.Transport.UpdateLanguageRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("UpdateLanguage", new Type[] { typeof(GalsaVo.Model.Transport.UpdateLanguageRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Same name and signature as IAppConfigurationApi's GetAppConfig; this instance
            /// resolves it against its own builder.
            /// </summary>
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Transport.ConfigurationValue>> GetAppConfig(string configName)
            {
                var arguments = new object[] { configName };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Transport.ConfigurationValue>>)requestBuilder.BuildRestResultFuncForMethod("GetAppConfig", new Type[] { typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// folio is stored as given; the result is the non-generic GenericResponse.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse> ImHere(string folio)
            {
                var arguments = new object[] { folio };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse>)requestBuilder.BuildRestResultFuncForMethod("ImHere", new Type[] { typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// idUser boxed into slot 0; the non-generic GenericResponse comes back.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse> DeleteUser(int idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse>)requestBuilder.BuildRestResultFuncForMethod("DeleteUser", new Type[] { typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// DeviceTokenRequest in; the result wraps a string in GenericResponse.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<string>> SaveDeviceToken(GalsaVo.Model.Transport.DeviceTokenRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("SaveDeviceToken", new Type[] { typeof(GalsaVo.Model.Transport.DeviceTokenRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// The only call here returning GenericResponseMultiple, here of bool.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponseMultiple<bool>> VerifyOTP(GalsaVo.Model.Transport.VerifyOTPRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponseMultiple<bool>>)requestBuilder.BuildRestResultFuncForMethod("VerifyOTP", new Type[] { typeof(GalsaVo.Model.Transport.VerifyOTPRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// email goes into slot 0; the task yields GenericResponse of bool. The name ResetndOTP
            /// must be passed to the builder exactly as spelled.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<bool>> ResetndOTP(string email)
            {
                var arguments = new object[] { email };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("ResetndOTP", new Type[] { typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// No parameters, so both arrays are empty; the GenericResponse of bool result is the
            /// same as ResetndOTP's.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<bool>> IsUserDeletedOrBlocked()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("IsUserDeletedOrBlocked", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit IUserApi members start here; calls through the interface reach these, and
            /// each must stay identical to its public counterpart.
            /// </summary>
            System.Threading.Tasks.Task<bool> global::GalsaVo.Api.IUserApi.RegisterUser(GalsaVo.Model.Register register)
            {
                var arguments = new object[] { register };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("RegisterUser", new Type[] { typeof(GalsaVo.Model.Register) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit UpdatePassword, with the same single UpdatePasswordRequest type.
            /// </summary>
            System.Threading.Tasks.Task<bool> global::GalsaVo.Api.IUserApi.UpdatePassword(GalsaVo.Model.Transport.UpdatePasswordRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("UpdatePassword", new Type[] { typeof(GalsaVo.Model.Transport.UpdatePasswordRequest) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<bool> global::GalsaVo.Api.IUserApi.UpdateUserProfile(GalsaVo.Model.Transport.UpdateProfileRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("UpdateUserProfile", new Type[] { typeof(GalsaVo.Model.Transport.UpdateProfileRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit Login, keeping email before password.
            /// </summary>
            System.Threading.Tasks.Task<string> global::GalsaVo.Api.IUserApi.Login(string email, string password)
            {
                var arguments = new object[] { email, password };
                return (global::System.Threading.Tasks.Task<string>)requestBuilder.BuildRestResultFuncForMethod("Login", new Type[] { typeof(string), typeof(string) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.RestorePasswordResponse> global::GalsaVo.Api.IUserApi.SendPasswordReset(GalsaVo.Model.PasswordReset model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.RestorePasswordResponse>)requestBuilder.BuildRestResultFuncForMethod("SendPasswordReset", new Type[] { typeof(GalsaVo.Model.PasswordReset) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit ResetPassword, cast to a string task as in the public method.
            /// </summary>
            System.Threading.Tasks.Task<string> global::GalsaVo.Api.IUserApi.ResetPassword(GalsaVo.Model.Transport.ResetPasswordRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<string>)requestBuilder.BuildRestResultFuncForMethod("ResetPassword", new Type[] { typeof(GalsaVo.Model.Transport.ResetPasswordRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetUserProfile, returning UserProfileResult unwrapped.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.UserProfileResult> global::GalsaVo.Api.IUserApi.GetUserProfile(int idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.UserProfileResult>)requestBuilder.BuildRestResultFuncForMethod("GetUserProfile", new Type[] { typeof(int) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.BankCard>> global::GalsaVo.Api.IUserApi.GetBankCards(int idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.BankCard>>)requestBuilder.BuildRestResultFuncForMethod("GetBankCards", new Type[] { typeof(int) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<bool> global::GalsaVo.Api.IUserApi.CreateBankCard(GalsaVo.Model.Transport.RegisterBankCard model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("CreateBankCard", new Type[] { typeof(GalsaVo.Model.Transport.RegisterBankCard) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit DeleteBankCard, keeping idCard before idUser.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse> global::GalsaVo.Api.IUserApi.DeleteBankCard(int idCard, int idUser)
            {
                var arguments = new object[] { idCard, idUser };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse>)requestBuilder.BuildRestResultFuncForMethod("DeleteBankCard", new Type[] { typeof(int), typeof(int) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<bool> global::GalsaVo.Api.IUserApi.UpdateBankCard(GalsaVo.Model.Transport.RegisterBankCard model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("UpdateBankCard", new Type[] { typeof(GalsaVo.Model.Transport.RegisterBankCard) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<bool> global::GalsaVo.Api.IUserApi.CreateAddress(GalsaVo.Model.Transport.RegisterAddress model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("CreateAddress", new Type[] { typeof(GalsaVo.Model.Transport.RegisterAddress) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<bool> global::GalsaVo.Api.IUserApi.UpdateAddress(GalsaVo.Model.Transport.RegisterAddress model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("UpdateAddress", new Type[] { typeof(GalsaVo.Model.Transport.RegisterAddress) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit DeleteAddress, keeping idUser before idAddress, the reverse of
            /// DeleteBankCard.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse> global::GalsaVo.Api.IUserApi.DeleteAddress(int idUser, int idAddress)
            {
                var arguments = new object[] { idUser, idAddress };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse>)requestBuilder.BuildRestResultFuncForMethod("DeleteAddress", new Type[] { typeof(int), typeof(int) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Address>> global::GalsaVo.Api.IUserApi.GetAllAddress(int idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Address>>)requestBuilder.BuildRestResultFuncForMethod("GetAllAddress", new Type[] { typeof(int) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>> global::GalsaVo.Api.IUserApi.GetFavorites(int idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>>)requestBuilder.BuildRestResultFuncForMethod("GetFavorites", new Type[] { typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetAffiliation with the same int, string arrays as the public method.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.GalnoVia> global::GalsaVo.Api.IUserApi.GetAffiliation(int idUser, string card)
            {
                var arguments = new object[] { idUser, card };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.GalnoVia>)requestBuilder.BuildRestResultFuncForMethod("GetAffiliation", new Type[] { typeof(int), typeof(string) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.CollaboratorCredit> global::GalsaVo.Api.IUserApi.GetCollaboratorCredit(int employeeNumber)
            {
                var arguments = new object[] { employeeNumber };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.CollaboratorCredit>)requestBuilder.BuildRestResultFuncForMethod("GetCollaboratorCredit", new Type[] { typeof(int) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<bool> global::GalsaVo.Api.IUserApi.UpdateLanguage(GalsaVo.Model.Transport.UpdateLanguageRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("UpdateLanguage", new Type[] { typeof(GalsaVo.Model.Transport.UpdateLanguageRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetAppConfig; the Type array holds typeof(string) for configName.
            /// </summary>
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Transport.ConfigurationValue>> global::GalsaVo.Api.IUserApi.GetAppConfig(string configName)
            {
                var arguments = new object[] { configName };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Transport.ConfigurationValue>>)requestBuilder.BuildRestResultFuncForMethod("GetAppConfig", new Type[] { typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit ImHere, with folio in slot 0 and the non-generic GenericResponse cast.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse> global::GalsaVo.Api.IUserApi.ImHere(string folio)
            {
                var arguments = new object[] { folio };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse>)requestBuilder.BuildRestResultFuncForMethod("ImHere", new Type[] { typeof(string) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse> global::GalsaVo.Api.IUserApi.DeleteUser(int idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse>)requestBuilder.BuildRestResultFuncForMethod("DeleteUser", new Type[] { typeof(int) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<string>> global::GalsaVo.Api.IUserApi.SaveDeviceToken(GalsaVo.Model.Transport.DeviceTokenRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("SaveDeviceToken", new Type[] { typeof(GalsaVo.Model.Transport.DeviceTokenRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit VerifyOTP, keeping the GenericResponseMultiple of bool cast.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponseMultiple<bool>> global::GalsaVo.Api.IUserApi.VerifyOTP(GalsaVo.Model.Transport.VerifyOTPRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponseMultiple<bool>>)requestBuilder.BuildRestResultFuncForMethod("VerifyOTP", new Type[] { typeof(GalsaVo.Model.Transport.VerifyOTPRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit ResetndOTP, with the name string spelled exactly as the interface method.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<bool>> global::GalsaVo.Api.IUserApi.ResetndOTP(string email)
            {
                var arguments = new object[] { email };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("ResetndOTP", new Type[] { typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit IsUserDeletedOrBlocked, last of the IUserApi members; empty arrays as in
            /// the public method.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<bool>> global::GalsaVo.Api.IUserApi.IsUserDeletedOrBlocked()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("IsUserDeletedOrBlocked", new Type[] {  })(Client, arguments);
            }


        }
    }
}

/*
 * Forwards IGalnoViaApi calls to Refit's request builder for card, alliance and loyalty
 * operations. Each method packs its one request model, or nothing, into an object array, gives the
 * builder the method name and matching Type array, calls the returned function with the shared
 * HttpClient and casts the result. Result shapes vary: some tasks carry GenericResponse wrappers,
 * one a GenericResponseMultiple, and some a bare list or response type, so every cast has to match
 * the interface declaration exactly. The explicit interface members repeat the public bodies.
 */
using System;

namespace Refit.Implementation {
    internal static partial class Generated
    {
        /// <summary>
        /// Private inside Generated; outside code can reach its operations only through
        /// IGalnoViaApi, whose calls land on the explicit members.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::GalsaVoRefitInternalGenerated.Preserve]
        [System.Reflection.Obfuscation(Exclude=true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private class GalsaVoApiIGalnoViaApi : global::GalsaVo.Api.IGalnoViaApi
        {
            /// <summary>
            /// Handed to every function the builder returns; this class sends all its requests
            /// through this one client.
            /// </summary>
            public System.Net.Http.HttpClient Client { get; }
            /// <summary>
            /// Resolves each call from its name string and Type array; a name that no longer
            /// matches an IGalnoViaApi method leaves the lookup with nothing to find.
            /// </summary>
            readonly IRequestBuilder requestBuilder;

            public GalsaVoApiIGalnoViaApi(System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            
            /// <summary>
            /// Validation takes its own request type, CardValidateRequest. Most other card calls
            /// take GalnoViaRequest.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.CardValidateResponse>> GetCardValidate(GalsaVo.Model.Transport.CardValidateRequest model)
            {
                // The model is stored by reference in slot 0, so the builder reads the caller's
                // own instance.
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.CardValidateResponse>>)requestBuilder.BuildRestResultFuncForMethod("GetCardValidate", new Type[] { typeof(GalsaVo.Model.Transport.CardValidateRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// GetCardBalance and GetInfoCard take the same GalnoViaRequest and return the same
            /// GenericResponse of TorvoVel, so only the name string decides which request goes out.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.TorvoVel>> GetCardBalance(GalsaVo.Model.Transport.GalnoViaRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.TorvoVel>>)requestBuilder.BuildRestResultFuncForMethod("GetCardBalance", new Type[] { typeof(GalsaVo.Model.Transport.GalnoViaRequest) })(Client, arguments);
            }


            
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.TorvoVel>> GetInfoCard(GalsaVo.Model.Transport.GalnoViaRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.TorvoVel>>)requestBuilder.BuildRestResultFuncForMethod("GetInfoCard", new Type[] { typeof(GalsaVo.Model.Transport.GalnoViaRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// A bare list of Alliance, while GetTopFiveAlliances below wraps its list in
            /// GenericResponse; the two casts are not interchangeable.
            /// </summary>
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Alliance>> GetAlliances()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Alliance>>)requestBuilder.BuildRestResultFuncForMethod("GetAlliances", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// Empty argument and Type arrays; the result nests GenericResponse around List of
            /// Alliance.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Alliance>>> GetTopFiveAlliances()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Alliance>>>)requestBuilder.BuildRestResultFuncForMethod("GetTopFiveAlliances", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// GalnoViaRequest again, here with a CardStatusResponse inside the GenericResponse.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.CardStatusResponse>> GetCardStatus(GalsaVo.Model.Transport.GalnoViaRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.CardStatusResponse>>)requestBuilder.BuildRestResultFuncForMethod("GetCardStatus", new Type[] { typeof(GalsaVo.Model.Transport.GalnoViaRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// No parameters; the task holds a bare list of Loyalty.
            /// </summary>
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Loyalty>> GetLoyalties()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Loyalty>>)requestBuilder.BuildRestResultFuncForMethod("GetLoyalties", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// Same GalnoViaRequest input; the result wraps LoyaltyCardBalance in GenericResponse.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.LoyaltyCardBalance>> GetLoyaltyCardBalance(GalsaVo.Model.Transport.GalnoViaRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.LoyaltyCardBalance>>)requestBuilder.BuildRestResultFuncForMethod("GetLoyaltyCardBalance", new Type[] { typeof(GalsaVo.Model.Transport.GalnoViaRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Returns DigitalCardCodeResponse directly, without a GenericResponse wrapper,
            /// although its input is the same GalnoViaRequest.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.DigitalCardCodeResponse> GetDigitalCardCode(GalsaVo.Model.Transport.GalnoViaRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.DigitalCardCodeResponse>)requestBuilder.BuildRestResultFuncForMethod("GetDigitalCardCode", new Type[] { typeof(GalsaVo.Model.Transport.GalnoViaRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// The only call here whose result is a GenericResponseMultiple; its request type is
            /// CardAffiliationVirtualRequest, named again in the Type array.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponseMultiple<GalsaVo.Model.Transport.CardAffiliationVirtualResponse>> GetCardAffiliationVirtual(GalsaVo.Model.Transport.CardAffiliationVirtualRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponseMultiple<GalsaVo.Model.Transport.CardAffiliationVirtualResponse>>)requestBuilder.BuildRestResultFuncForMethod("GetCardAffiliationVirtual", new Type[] { typeof(GalsaVo.Model.Transport.CardAffiliationVirtualRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// This is the IGalnoViaApi entry point, identical to the public GetCardValidate.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.CardValidateResponse>> global::GalsaVo.Api.IGalnoViaApi.GetCardValidate(GalsaVo.Model.Transport.CardValidateRequest model)
            {
                // Stored in a one-slot array exactly as in the public version; keep the two in
                // step when the interface changes.
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.CardValidateResponse>>)requestBuilder.BuildRestResultFuncForMethod("GetCardValidate", new Type[] { typeof(GalsaVo.Model.Transport.CardValidateRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetCardBalance; its name string must stay distinct from GetInfoCard's,
            /// since the arrays are the same.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.TorvoVel>> global::GalsaVo.Api.IGalnoViaApi.GetCardBalance(GalsaVo.Model.Transport.GalnoViaRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.TorvoVel>>)requestBuilder.BuildRestResultFuncForMethod("GetCardBalance", new Type[] { typeof(GalsaVo.Model.Transport.GalnoViaRequest) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.TorvoVel>> global::GalsaVo.Api.IGalnoViaApi.GetInfoCard(GalsaVo.Model.Transport.GalnoViaRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.TorvoVel>>)requestBuilder.BuildRestResultFuncForMethod("GetInfoCard", new Type[] { typeof(GalsaVo.Model.Transport.GalnoViaRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetAlliances, cast to a bare list of Alliance like the public one.
            /// </summary>
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Alliance>> global::GalsaVo.Api.IGalnoViaApi.GetAlliances()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Alliance>>)requestBuilder.BuildRestResultFuncForMethod("GetAlliances", new Type[] {  })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Alliance>>> global::GalsaVo.Api.IGalnoViaApi.GetTopFiveAlliances()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Alliance>>>)requestBuilder.BuildRestResultFuncForMethod("GetTopFiveAlliances", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetCardStatus with the same GalnoViaRequest and CardStatusResponse types as
            /// the public method.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.CardStatusResponse>> global::GalsaVo.Api.IGalnoViaApi.GetCardStatus(GalsaVo.Model.Transport.GalnoViaRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.CardStatusResponse>>)requestBuilder.BuildRestResultFuncForMethod("GetCardStatus", new Type[] { typeof(GalsaVo.Model.Transport.GalnoViaRequest) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Loyalty>> global::GalsaVo.Api.IGalnoViaApi.GetLoyalties()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Loyalty>>)requestBuilder.BuildRestResultFuncForMethod("GetLoyalties", new Type[] {  })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.LoyaltyCardBalance>> global::GalsaVo.Api.IGalnoViaApi.GetLoyaltyCardBalance(GalsaVo.Model.Transport.GalnoViaRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.LoyaltyCardBalance>>)requestBuilder.BuildRestResultFuncForMethod("GetLoyaltyCardBalance", new Type[] { typeof(GalsaVo.Model.Transport.GalnoViaRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetDigitalCardCode; the unwrapped DigitalCardCodeResponse cast must match
            /// the public version and the interface.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.DigitalCardCodeResponse> global::GalsaVo.Api.IGalnoViaApi.GetDigitalCardCode(GalsaVo.Model.Transport.GalnoViaRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.DigitalCardCodeResponse>)requestBuilder.BuildRestResultFuncForMethod("GetDigitalCardCode", new Type[] { typeof(GalsaVo.Model.Transport.GalnoViaRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetCardAffiliationVirtual, cast to GenericResponseMultiple as in the public
            /// method.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponseMultiple<GalsaVo.Model.Transport.CardAffiliationVirtualResponse>> global::GalsaVo.Api.IGalnoViaApi.GetCardAffiliationVirtual(GalsaVo.Model.Transport.CardAffiliationVirtualRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponseMultiple<GalsaVo.Model.Transport.CardAffiliationVirtualResponse>>)requestBuilder.BuildRestResultFuncForMethod("GetCardAffiliationVirtual", new Type[] { typeof(GalsaVo.Model.Transport.CardAffiliationVirtualRequest) })(Client, arguments);
            }


        }
    }
}

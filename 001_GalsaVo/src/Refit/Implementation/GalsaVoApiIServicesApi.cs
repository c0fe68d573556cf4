/*
 * Forwards IServicesApi calls to Refit's request builder for service listings and payments. Each
 * method stores its parameter, if any, in an object array, gives the builder the method name and
 * parameter types, runs the returned function with the shared HttpClient and casts the result.
 * Three operations take the same SendPayRequest type and differ in name and result shape, so the
 * name strings and casts must stay paired correctly. The explicit interface members repeat the
 * public bodies.
 */
using System;

namespace Refit.Implementation {
    internal static partial class Generated
    {
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::GalsaVoRefitInternalGenerated.Preserve]
        [System.Reflection.Obfuscation(Exclude=true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private class GalsaVoApiIServicesApi : global::GalsaVo.Api.IServicesApi
        {
            /// <summary>
            /// All requests from this instance are sent through this client, fixed at construction.
            /// </summary>
            public System.Net.Http.HttpClient Client { get; }
            readonly IRequestBuilder requestBuilder;

            public GalsaVoApiIServicesApi(System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            
            /// <summary>
            /// type is stored in slot 0 as given; the result is a bare list of ServiceDetail.
            /// </summary>
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.ServiceDetail>> GetServicesLand(string type)
            {
                var arguments = new object[] { type };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.ServiceDetail>>)requestBuilder.BuildRestResultFuncForMethod("GetServicesLand", new Type[] { typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// Empty arrays; the list of Service is wrapped in GenericResponse.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Service>>> GetServicePayImg()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Service>>>)requestBuilder.BuildRestResultFuncForMethod("GetServicePayImg", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// SendPay yields GenericResponseMultiple of SendPayResponse, while SendPrePay yields
            /// GenericResponse of the same SendPayResponse; both take SendPayRequest.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponseMultiple<GalsaVo.Model.Transport.SendPayResponse>> SendPay(GalsaVo.Model.Transport.SendPayRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponseMultiple<GalsaVo.Model.Transport.SendPayResponse>>)requestBuilder.BuildRestResultFuncForMethod("SendPay", new Type[] { typeof(GalsaVo.Model.Transport.SendPayRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Same input array and Type array as SendPay; only the name string and the wrapper in
            /// the cast differ.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.SendPayResponse>> SendPrePay(GalsaVo.Model.Transport.SendPayRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.SendPayResponse>>)requestBuilder.BuildRestResultFuncForMethod("SendPrePay", new Type[] { typeof(GalsaVo.Model.Transport.SendPayRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// A third use of SendPayRequest, returning PaymentUrlResponse with no wrapper; with
            /// the same input, the name string and result type are what set it apart from SendPay
            /// and SendPrePay.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.PaymentUrlResponse> GetPaymentUrl(GalsaVo.Model.Transport.SendPayRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.PaymentUrlResponse>)requestBuilder.BuildRestResultFuncForMethod("GetPaymentUrl", new Type[] { typeof(GalsaVo.Model.Transport.SendPayRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// BalanceServiceRequest in, GenericResponse of BalanceServiceResponse out.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.BalanceServiceResponse>> GetBalanceServicePay(GalsaVo.Model.Transport.BalanceServiceRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.BalanceServiceResponse>>)requestBuilder.BuildRestResultFuncForMethod("GetBalanceServicePay", new Type[] { typeof(GalsaVo.Model.Transport.BalanceServiceRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit IServicesApi members follow, identical to the public ones above.
            /// </summary>
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.ServiceDetail>> global::GalsaVo.Api.IServicesApi.GetServicesLand(string type)
            {
                var arguments = new object[] { type };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.ServiceDetail>>)requestBuilder.BuildRestResultFuncForMethod("GetServicesLand", new Type[] { typeof(string) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Service>>> global::GalsaVo.Api.IServicesApi.GetServicePayImg()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Service>>>)requestBuilder.BuildRestResultFuncForMethod("GetServicePayImg", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit SendPay, keeping the GenericResponseMultiple cast.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponseMultiple<GalsaVo.Model.Transport.SendPayResponse>> global::GalsaVo.Api.IServicesApi.SendPay(GalsaVo.Model.Transport.SendPayRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponseMultiple<GalsaVo.Model.Transport.SendPayResponse>>)requestBuilder.BuildRestResultFuncForMethod("SendPay", new Type[] { typeof(GalsaVo.Model.Transport.SendPayRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit SendPrePay, keeping the single GenericResponse cast.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.SendPayResponse>> global::GalsaVo.Api.IServicesApi.SendPrePay(GalsaVo.Model.Transport.SendPayRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.SendPayResponse>>)requestBuilder.BuildRestResultFuncForMethod("SendPrePay", new Type[] { typeof(GalsaVo.Model.Transport.SendPayRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetPaymentUrl with the unwrapped PaymentUrlResponse cast.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.PaymentUrlResponse> global::GalsaVo.Api.IServicesApi.GetPaymentUrl(GalsaVo.Model.Transport.SendPayRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.PaymentUrlResponse>)requestBuilder.BuildRestResultFuncForMethod("GetPaymentUrl", new Type[] { typeof(GalsaVo.Model.Transport.SendPayRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetBalanceServicePay, last of the interface members.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.BalanceServiceResponse>> global::GalsaVo.Api.IServicesApi.GetBalanceServicePay(GalsaVo.Model.Transport.BalanceServiceRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.BalanceServiceResponse>>)requestBuilder.BuildRestResultFuncForMethod("GetBalanceServicePay", new Type[] { typeof(GalsaVo.Model.Transport.BalanceServiceRequest) })(Client, arguments);
            }


        }
    }
}

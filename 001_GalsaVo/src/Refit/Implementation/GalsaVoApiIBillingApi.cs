/*
 * Forwards IBillingApi calls to Refit's request builder. Each method puts its parameters, in
 * declaration order, into an object array, gives the builder the method name and matching Type
 * array, runs the returned function on the shared HttpClient and casts the result to the
 * interface's task type. Create and update return a task of bool, listing returns a list of
 * Billing, and delete returns a non-generic GenericResponse.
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
        private class GalsaVoApiIBillingApi : global::GalsaVo.Api.IBillingApi
        {
            public System.Net.Http.HttpClient Client { get; }
            readonly IRequestBuilder requestBuilder;

            /// <summary>
            /// Stores both arguments without checks; every method dereferences the builder, so it
            /// must be non-null before any call.
            /// </summary>
            public GalsaVoApiIBillingApi(System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            
            public System.Threading.Tasks.Task<bool> CreateBilling(GalsaVo.Model.Transport.BillingRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("CreateBilling", new Type[] { typeof(GalsaVo.Model.Transport.BillingRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Takes the same BillingRequest type and bool result as CreateBilling, so the builder
            /// separates the two only by the name string; keep the names exact.
            /// </summary>
            public System.Threading.Tasks.Task<bool> UpdateBillingDate(GalsaVo.Model.Transport.BillingRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("UpdateBillingDate", new Type[] { typeof(GalsaVo.Model.Transport.BillingRequest) })(Client, arguments);
            }


            
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Billing>> GetAllBilling(int idUser)
            {
                // idUser is boxed into slot 0 and matched to typeof(int); the task yields a plain
                // list of Billing.
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Billing>>)requestBuilder.BuildRestResultFuncForMethod("GetAllBilling", new Type[] { typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// The order is idBilling, then idUser. For DeleteBilling(7, 12) the array is { 7, 12 }
            /// with types { int, int }; because both are int, swapping them would pass the type
            /// check and send each value as the other parameter.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse> DeleteBilling(int idBilling, int idUser)
            {
                var arguments = new object[] { idBilling, idUser };
                // The cast is to the non-generic GenericResponse, unlike the bool tasks above.
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse>)requestBuilder.BuildRestResultFuncForMethod("DeleteBilling", new Type[] { typeof(int), typeof(int) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<bool> global::GalsaVo.Api.IBillingApi.CreateBilling(GalsaVo.Model.Transport.BillingRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("CreateBilling", new Type[] { typeof(GalsaVo.Model.Transport.BillingRequest) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<bool> global::GalsaVo.Api.IBillingApi.UpdateBillingDate(GalsaVo.Model.Transport.BillingRequest model)
            {
                var arguments = new object[] { model };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("UpdateBillingDate", new Type[] { typeof(GalsaVo.Model.Transport.BillingRequest) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Billing>> global::GalsaVo.Api.IBillingApi.GetAllBilling(int idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Billing>>)requestBuilder.BuildRestResultFuncForMethod("GetAllBilling", new Type[] { typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit DeleteBilling for IBillingApi callers; it must keep the same idBilling,
            /// idUser order as the public method.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse> global::GalsaVo.Api.IBillingApi.DeleteBilling(int idBilling, int idUser)
            {
                var arguments = new object[] { idBilling, idUser };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse>)requestBuilder.BuildRestResultFuncForMethod("DeleteBilling", new Type[] { typeof(int), typeof(int) })(Client, arguments);
            }


        }
    }
}

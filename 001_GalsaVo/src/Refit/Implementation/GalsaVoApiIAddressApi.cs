/*
 * Forwards IAddressApi calls to Refit's request builder. Each method packs its parameters into an
 * object array, asks the builder for the function bound to the interface method with the same name
 * and parameter types, calls that function with the shared HttpClient, and casts the returned
 * object to the task type the interface declares. The constructor is the only place the client and
 * builder are set, and every method reads both. Each operation appears twice, as a public method
 * and as an explicit interface member with the same body.
 */
using System;

namespace Refit.Implementation {
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::GalsaVoRefitInternalGenerated.Preserve]
    [System.Reflection.Obfuscation(Exclude=true)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal static partial class Generated
    {
        /// <summary>
        /// A private class nested in Generated, so code outside that class can only name
        /// IAddressApi and normally reaches the explicit members further down rather than the
        /// public ones.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::GalsaVoRefitInternalGenerated.Preserve]
        [System.Reflection.Obfuscation(Exclude=true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private class GalsaVoApiIAddressApi : global::GalsaVo.Api.IAddressApi
        {
            /// <summary>
            /// Passed as the first argument to every function the builder returns, so all requests
            /// from this instance go through this one client.
            /// </summary>
            public System.Net.Http.HttpClient Client { get; }
            readonly IRequestBuilder requestBuilder;

            /// <summary>
            /// Neither argument is checked for null here; a null builder only shows up as a
            /// NullReferenceException on the first call.
            /// </summary>
            public GalsaVoApiIAddressApi(System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.State>> GetStates()
            {
                // An empty array, because GetStates takes no parameters; its length agrees with
                // the empty Type array on the next line.
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.State>>)requestBuilder.BuildRestResultFuncForMethod("GetStates", new Type[] {  })(Client, arguments);
            }


            
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.City>> GetCities(int idState)
            {
                // idState is boxed into slot 0; a call with 14 gives { 14 }, paired with
                // typeof(int) in the Type array.
                var arguments = new object[] { idState };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.City>>)requestBuilder.BuildRestResultFuncForMethod("GetCities", new Type[] { typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// Calls made through an IAddressApi reference land here rather than on the public
            /// GetStates, so both bodies must be kept identical.
            /// </summary>
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.State>> global::GalsaVo.Api.IAddressApi.GetStates()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.State>>)requestBuilder.BuildRestResultFuncForMethod("GetStates", new Type[] {  })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.City>> global::GalsaVo.Api.IAddressApi.GetCities(int idState)
            {
                var arguments = new object[] { idState };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.City>>)requestBuilder.BuildRestResultFuncForMethod("GetCities", new Type[] { typeof(int) })(Client, arguments);
            }


        }
    }
}

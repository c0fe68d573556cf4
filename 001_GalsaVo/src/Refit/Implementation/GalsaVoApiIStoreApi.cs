/*
 * Forwards IStoreApi calls to Refit's request builder: each method boxes its parameters into an
 * object array, names the method and parameter types, runs the returned function on the shared
 * HttpClient and casts the result to a task of Store lists.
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
        private class GalsaVoApiIStoreApi : global::GalsaVo.Api.IStoreApi
        {
            public System.Net.Http.HttpClient Client { get; }
            readonly IRequestBuilder requestBuilder;

            public GalsaVoApiIStoreApi(System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            
            /// <summary>
            /// lat then longi, each boxed as a double; GetStoresNear(1.5, -2.25) gives { 1.5, -2.25
            /// } with types { double, double }, and swapping them would pass the type check.
            /// </summary>
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Store>> GetStoresNear(double lat, double longi)
            {
                var arguments = new object[] { lat, longi };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Store>>)requestBuilder.BuildRestResultFuncForMethod("GetStoresNear", new Type[] { typeof(double), typeof(double) })(Client, arguments);
            }


            
            /// <summary>
            /// No parameters; returns the same List of Store type as GetStoresNear.
            /// </summary>
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Store>> GetStores()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Store>>)requestBuilder.BuildRestResultFuncForMethod("GetStores", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetStoresNear reached through IStoreApi, with the same lat, longi order.
            /// </summary>
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Store>> global::GalsaVo.Api.IStoreApi.GetStoresNear(double lat, double longi)
            {
                var arguments = new object[] { lat, longi };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Store>>)requestBuilder.BuildRestResultFuncForMethod("GetStoresNear", new Type[] { typeof(double), typeof(double) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetStores, with the same empty arrays as the public method.
            /// </summary>
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Store>> global::GalsaVo.Api.IStoreApi.GetStores()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Store>>)requestBuilder.BuildRestResultFuncForMethod("GetStores", new Type[] {  })(Client, arguments);
            }


        }
    }
}

/*
 * Forwards IAdsApi calls to Refit's request builder. Both operations take no parameters, so each
 * passes an empty argument array and an empty Type array, and the builder tells them apart by
 * method name alone. The function it returns is run with the shared client and its result cast to
 * a task of InitAd lists.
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
        private class GalsaVoApiIAdsApi : global::GalsaVo.Api.IAdsApi
        {
            public System.Net.Http.HttpClient Client { get; }
            /// <summary>
            /// Set only in the constructor; the method names passed to it are plain strings, so
            /// renaming an IAdsApi method without changing these strings breaks the lookup.
            /// </summary>
            readonly IRequestBuilder requestBuilder;

            public GalsaVoApiIAdsApi(System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Transport.InitAd>> GetAds()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Transport.InitAd>>)requestBuilder.BuildRestResultFuncForMethod("GetAds", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// Returns the same List of InitAd type as GetAds, so only the string
            /// "GetAdsCategories" separates the two requests; swapping the names would send the
            /// other call and the cast would still succeed.
            /// </summary>
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Transport.InitAd>> GetAdsCategories()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Transport.InitAd>>)requestBuilder.BuildRestResultFuncForMethod("GetAdsCategories", new Type[] {  })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Transport.InitAd>> global::GalsaVo.Api.IAdsApi.GetAds()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Transport.InitAd>>)requestBuilder.BuildRestResultFuncForMethod("GetAds", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit twin of GetAdsCategories, used when the caller holds an IAdsApi reference;
            /// its body must match the public one.
            /// </summary>
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Transport.InitAd>> global::GalsaVo.Api.IAdsApi.GetAdsCategories()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Transport.InitAd>>)requestBuilder.BuildRestResultFuncForMethod("GetAdsCategories", new Type[] {  })(Client, arguments);
            }


        }
    }
}

/*
 * Forwards the single IMcProductApi call to Refit's request builder: the keyword goes into a
 * one-slot object array, the builder returns the function for GetSuggestionResponse with one
 * string parameter, and that function runs on the shared HttpClient with its result cast to a task
 * of SuggestionResponse.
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
        private class GalsaVoApiIMcProductApi : global::GalsaVo.Api.IMcProductApi
        {
            public System.Net.Http.HttpClient Client { get; }
            readonly IRequestBuilder requestBuilder;

            public GalsaVoApiIMcProductApi(System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            
            /// <summary>
            /// SuggestionResponse is referenced with global:: because it is declared in the global
            /// namespace rather than under GalsaVo.
            /// </summary>
            public System.Threading.Tasks.Task<global::SuggestionResponse> GetSuggestionResponse(string keyword)
            {
                var arguments = new object[] { keyword };
                return (global::System.Threading.Tasks.Task<global::SuggestionResponse>)requestBuilder.BuildRestResultFuncForMethod("GetSuggestionResponse", new Type[] { typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit twin reached through IMcProductApi, with the same body as the public
            /// method.
            /// </summary>
            System.Threading.Tasks.Task<global::SuggestionResponse> global::GalsaVo.Api.IMcProductApi.GetSuggestionResponse(string keyword)
            {
                var arguments = new object[] { keyword };
                return (global::System.Threading.Tasks.Task<global::SuggestionResponse>)requestBuilder.BuildRestResultFuncForMethod("GetSuggestionResponse", new Type[] { typeof(string) })(Client, arguments);
            }


        }
    }
}

/*
 * Forwards IEventsApi calls to Refit's request builder: each method packs its parameters into an
 * object array, gives the builder the method name and parameter types, runs the returned function
 * on the shared HttpClient and casts the result to the declared task type.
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
        private class GalsaVoApiIEventsApi : global::GalsaVo.Api.IEventsApi
        {
            public System.Net.Http.HttpClient Client { get; }
            readonly IRequestBuilder requestBuilder;

            public GalsaVoApiIEventsApi(System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            
            /// <summary>
            /// Returns a task of EventsResults, plural; GetEvent below returns EventResults, and
            /// the two casts must not be swapped.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.EventsResults> GetEvents()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.EventsResults>)requestBuilder.BuildRestResultFuncForMethod("GetEvents", new Type[] {  })(Client, arguments);
            }


            
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.EventResults> GetEvent(string barcode)
            {
                // barcode is stored as given, null included, in slot 0 and matched to
                // typeof(string).
                var arguments = new object[] { barcode };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.EventResults>)requestBuilder.BuildRestResultFuncForMethod("GetEvent", new Type[] { typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit IEventsApi members follow, identical to the public ones.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.EventsResults> global::GalsaVo.Api.IEventsApi.GetEvents()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.EventsResults>)requestBuilder.BuildRestResultFuncForMethod("GetEvents", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetEvent, reached through an IEventsApi reference; its single-string
            /// signature must match the public one.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.EventResults> global::GalsaVo.Api.IEventsApi.GetEvent(string barcode)
            {
                var arguments = new object[] { barcode };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.EventResults>)requestBuilder.BuildRestResultFuncForMethod("GetEvent", new Type[] { typeof(string) })(Client, arguments);
            }


        }
    }
}

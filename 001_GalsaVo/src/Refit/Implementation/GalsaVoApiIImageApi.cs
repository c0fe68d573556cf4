/*
 * Forwards IImageApi calls to Refit's request builder: each method puts its one string into an
 * object array, names the interface method and typeof(string), runs the returned function on the
 * shared HttpClient and casts the result to the declared task type.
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
        private class GalsaVoApiIImageApi : global::GalsaVo.Api.IImageApi
        {
            public System.Net.Http.HttpClient Client { get; }
            readonly IRequestBuilder requestBuilder;

            public GalsaVoApiIImageApi(System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Transport.RemoteImages>> GetImagesByType(string type)
            {
                // type is stored in slot 0 as given; a null stays null in the array and its
                // handling is left to the builder.
                var arguments = new object[] { type };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Transport.RemoteImages>>)requestBuilder.BuildRestResultFuncForMethod("GetImagesByType", new Type[] { typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// Same single-string shape as GetImagesByType, but the list of RemoteImages is wrapped
            /// in GenericResponse, so the casts differ.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Transport.RemoteImages>>> GetImagesCategory(string category)
            {
                var arguments = new object[] { category };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Transport.RemoteImages>>>)requestBuilder.BuildRestResultFuncForMethod("GetImagesCategory", new Type[] { typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit IImageApi members follow; they are reached through the interface and repeat
            /// the public code.
            /// </summary>
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Transport.RemoteImages>> global::GalsaVo.Api.IImageApi.GetImagesByType(string type)
            {
                var arguments = new object[] { type };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Transport.RemoteImages>>)requestBuilder.BuildRestResultFuncForMethod("GetImagesByType", new Type[] { typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetImagesCategory with the same wrapped cast as the public method.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Transport.RemoteImages>>> global::GalsaVo.Api.IImageApi.GetImagesCategory(string category)
            {
                var arguments = new object[] { category };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Transport.RemoteImages>>>)requestBuilder.BuildRestResultFuncForMethod("GetImagesCategory", new Type[] { typeof(string) })(Client, arguments);
            }


        }
    }
}

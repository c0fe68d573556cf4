/*
 * Forwards IFavoriteApi calls to Refit's request builder, each method boxing its parameters into
 * an object array, naming the interface method and its parameter types, invoking the returned
 * function with the shared HttpClient and casting the result. The explicit interface members
 * repeat the public bodies.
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
        private class GalsaVoApiIFavoriteApi : global::GalsaVo.Api.IFavoriteApi
        {
            public System.Net.Http.HttpClient Client { get; }
            readonly IRequestBuilder requestBuilder;

            public GalsaVoApiIFavoriteApi(System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            
            /// <summary>
            /// The cast target is a task of IList of Favorite, not List; it has to match the
            /// interface's declared type for the cast to succeed.
            /// </summary>
            public System.Threading.Tasks.Task<System.Collections.Generic.IList<GalsaVo.Model.Favorite>> GetAllFavorites(int idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.IList<GalsaVo.Model.Favorite>>)requestBuilder.BuildRestResultFuncForMethod("GetAllFavorites", new Type[] { typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// Order is idUser then barCode; RemoveFavorite(5, code) sends { 5, code } with types {
            /// int, string }, so reordering the array here would no longer line up with the Type
            /// array.
            /// </summary>
            public System.Threading.Tasks.Task<bool> RemoveFavorite(int idUser, string barCode)
            {
                var arguments = new object[] { idUser, barCode };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("RemoveFavorite", new Type[] { typeof(int), typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// Same int, string arguments as RemoveFavorite, but the result is a single Product
            /// rather than a Favorite or a bool.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Product> GetFavorite(int idUser, string barCode)
            {
                var arguments = new object[] { idUser, barCode };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Product>)requestBuilder.BuildRestResultFuncForMethod("GetFavorite", new Type[] { typeof(int), typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit IFavoriteApi members follow; they are the ones reached through the
            /// interface.
            /// </summary>
            System.Threading.Tasks.Task<System.Collections.Generic.IList<GalsaVo.Model.Favorite>> global::GalsaVo.Api.IFavoriteApi.GetAllFavorites(int idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.IList<GalsaVo.Model.Favorite>>)requestBuilder.BuildRestResultFuncForMethod("GetAllFavorites", new Type[] { typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit RemoveFavorite; the IProductApi class also has a RemoveFavorite with this
            /// signature, and each resolves against the builder its own instance was given.
            /// </summary>
            System.Threading.Tasks.Task<bool> global::GalsaVo.Api.IFavoriteApi.RemoveFavorite(int idUser, string barCode)
            {
                var arguments = new object[] { idUser, barCode };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("RemoveFavorite", new Type[] { typeof(int), typeof(string) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<GalsaVo.Model.Product> global::GalsaVo.Api.IFavoriteApi.GetFavorite(int idUser, string barCode)
            {
                var arguments = new object[] { idUser, barCode };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Product>)requestBuilder.BuildRestResultFuncForMethod("GetFavorite", new Type[] { typeof(int), typeof(string) })(Client, arguments);
            }


        }
    }
}

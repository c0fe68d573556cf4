/*
 * Forwards ITicketsApi calls to Refit's request builder: each method packs its parameter into an
 * object array, names the method and parameter type, runs the returned function on the shared
 * HttpClient and casts the result. The three operations carry the same names and signatures as
 * ICartApi's cart methods, but this class resolves them through the builder instance it was given.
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
        private class GalsaVoApiITicketsApi : global::GalsaVo.Api.ITicketsApi
        {
            public System.Net.Http.HttpClient Client { get; }
            readonly IRequestBuilder requestBuilder;

            /// <summary>
            /// The builder given here is the one that resolves the names below; nothing in this
            /// class checks which interface it was made for.
            /// </summary>
            public GalsaVoApiITicketsApi(System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            
            /// <summary>
            /// The parameter named addFavorite is an AddCarItem; typeof(AddCarItem) in the Type
            /// array is what the builder matches.
            /// </summary>
            public System.Threading.Tasks.Task<bool> AddCartItem(GalsaVo.Model.Transport.AddCarItem addFavorite)
            {
                var arguments = new object[] { addFavorite };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("AddCartItem", new Type[] { typeof(GalsaVo.Model.Transport.AddCarItem) })(Client, arguments);
            }


            
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>> GetCart(int idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>>)requestBuilder.BuildRestResultFuncForMethod("GetCart", new Type[] { typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// Same input and bool result as AddCartItem, so the name string is the only thing that
            /// selects this operation.
            /// </summary>
            public System.Threading.Tasks.Task<bool> DeleteOrChangeUnits(GalsaVo.Model.Transport.AddCarItem addFavorite)
            {
                var arguments = new object[] { addFavorite };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("DeleteOrChangeUnits", new Type[] { typeof(GalsaVo.Model.Transport.AddCarItem) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit ITicketsApi members follow and repeat the public bodies.
            /// </summary>
            System.Threading.Tasks.Task<bool> global::GalsaVo.Api.ITicketsApi.AddCartItem(GalsaVo.Model.Transport.AddCarItem addFavorite)
            {
                var arguments = new object[] { addFavorite };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("AddCartItem", new Type[] { typeof(GalsaVo.Model.Transport.AddCarItem) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetCart; idUser is boxed into slot 0 as in the public one.
            /// </summary>
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>> global::GalsaVo.Api.ITicketsApi.GetCart(int idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>>)requestBuilder.BuildRestResultFuncForMethod("GetCart", new Type[] { typeof(int) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<bool> global::GalsaVo.Api.ITicketsApi.DeleteOrChangeUnits(GalsaVo.Model.Transport.AddCarItem addFavorite)
            {
                var arguments = new object[] { addFavorite };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("DeleteOrChangeUnits", new Type[] { typeof(GalsaVo.Model.Transport.AddCarItem) })(Client, arguments);
            }


        }
    }
}

/*
 * Forwards IProductApi calls to Refit's request builder for product search, listings, start-up
 * data, categories and favorites. Each method boxes its parameters into an object array in
 * declaration order, passes the method name and parameter types so the builder can find the
 * interface declaration, runs the returned function with the shared HttpClient, and casts the
 * result to the declared task type. Several methods take nullable int user ids, which go into the
 * array as null or a boxed int. The explicit interface members below repeat every public body.
 */
using System;

namespace Refit.Implementation {
    internal static partial class Generated
    {
        /// <summary>
        /// Private inside Generated, so calls from outside come through IProductApi and land on the
        /// explicit members.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::GalsaVoRefitInternalGenerated.Preserve]
        [System.Reflection.Obfuscation(Exclude=true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private class GalsaVoApiIProductApi : global::GalsaVo.Api.IProductApi
        {
            /// <summary>
            /// Every request built by this instance goes through this client, set once in the
            /// constructor.
            /// </summary>
            public System.Net.Http.HttpClient Client { get; }
            /// <summary>
            /// The source of the per-call functions; method name strings and Type arrays passed to
            /// it must match IProductApi declarations exactly.
            /// </summary>
            readonly IRequestBuilder requestBuilder;

            public GalsaVoApiIProductApi(System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            
            /// <summary>
            /// text is stored in slot 0; the result is a bare list of Product.
            /// </summary>
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>> GetProductsByDescription(string text)
            {
                var arguments = new object[] { text };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>>)requestBuilder.BuildRestResultFuncForMethod("GetProductsByDescription", new Type[] { typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// keyword first, idUser second; GetProductsBySearch("abc", 5) yields { "abc", 5 } with
            /// types { string, int }, and the result is wrapped in GenericResponse.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>> GetProductsBySearch(string keyword, int idUser)
            {
                var arguments = new object[] { keyword, idUser };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>>)requestBuilder.BuildRestResultFuncForMethod("GetProductsBySearch", new Type[] { typeof(string), typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// The response type is PredectiveListResponse as spelled, and the cast must use that
            /// name.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.PredectiveListResponse> GetPredictiveList(string keyword)
            {
                var arguments = new object[] { keyword };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.PredectiveListResponse>)requestBuilder.BuildRestResultFuncForMethod("GetPredictiveList", new Type[] { typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// Same string, int pair as GetProductsBySearch, but a different result type,
            /// PredectiveListWithSugerenceResponse.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.PredectiveListWithSugerenceResponse> GetPredictiveListWithSugerence(string keyword, int idUser)
            {
                var arguments = new object[] { keyword, idUser };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.PredectiveListWithSugerenceResponse>)requestBuilder.BuildRestResultFuncForMethod("GetPredictiveListWithSugerence", new Type[] { typeof(string), typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// The task yields a single Product, unlike GetProductsByDescription, which takes the
            /// same one string and yields a list.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Product> GetProductsByCode(string text)
            {
                var arguments = new object[] { text };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Product>)requestBuilder.BuildRestResultFuncForMethod("GetProductsByCode", new Type[] { typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// int before string: GetProductsByCategory(10, "x") gives { 10, "x" } with types {
            /// int, string }; both arrays must keep this order to match the declaration.
            /// </summary>
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>> GetProductsByCategory(int top, string category)
            {
                var arguments = new object[] { top, category };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>>)requestBuilder.BuildRestResultFuncForMethod("GetProductsByCategory", new Type[] { typeof(int), typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// GetAppInit and GetAppInitWithToken share empty arrays and the AppInit result, so the
            /// name string alone selects the declaration.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.AppInit> GetAppInit()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.AppInit>)requestBuilder.BuildRestResultFuncForMethod("GetAppInit", new Type[] {  })(Client, arguments);
            }


            
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.AppInit> GetAppInitWithToken()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.AppInit>)requestBuilder.BuildRestResultFuncForMethod("GetAppInitWithToken", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// build is boxed into slot 0 as an int and the result is a bare list of Category.
            /// </summary>
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Category>> GetCategories(int build)
            {
                var arguments = new object[] { build };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Category>>)requestBuilder.BuildRestResultFuncForMethod("GetCategories", new Type[] { typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// The AddFavoriteRequest instance is stored by reference; the result is a task of
            /// bool.
            /// </summary>
            public System.Threading.Tasks.Task<bool> AddFavorite(GalsaVo.Model.Transport.AddFavoriteRequest addFavorite)
            {
                var arguments = new object[] { addFavorite };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("AddFavorite", new Type[] { typeof(GalsaVo.Model.Transport.AddFavoriteRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Same int, string order as IFavoriteApi's RemoveFavorite; this instance resolves it
            /// with its own builder.
            /// </summary>
            public System.Threading.Tasks.Task<bool> RemoveFavorite(int idUser, string barCode)
            {
                var arguments = new object[] { idUser, barCode };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("RemoveFavorite", new Type[] { typeof(int), typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// idUser in slot 0; the result is a plain list of Product.
            /// </summary>
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>> GetHistoryProduct(int idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>>)requestBuilder.BuildRestResultFuncForMethod("GetHistoryProduct", new Type[] { typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// No parameters; unlike GetFeaturedProducts just below, the list is not wrapped in
            /// GenericResponse.
            /// </summary>
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>> GetPromotionProducts()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>>)requestBuilder.BuildRestResultFuncForMethod("GetPromotionProducts", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// GetFeaturedProducts, GetTopFiveRankingProducts and GetTopSalesAppProducts all take
            /// nothing and return GenericResponse of List of Product, so their name strings are the
            /// only difference.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>> GetFeaturedProducts()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>>)requestBuilder.BuildRestResultFuncForMethod("GetFeaturedProducts", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// idUser is an int?, listed as typeof(int?) in the Type array; a null goes into slot 0
            /// as null and a value such as 5 as a boxed 5, followed by viewType in slot 1.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>> GetLastShopping(int? idUser, string viewType)
            {
                var arguments = new object[] { idUser, viewType };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>>)requestBuilder.BuildRestResultFuncForMethod("GetLastShopping", new Type[] { typeof(int?), typeof(string) })(Client, arguments);
            }


            
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>> GetTopFiveRankingProducts()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>>)requestBuilder.BuildRestResultFuncForMethod("GetTopFiveRankingProducts", new Type[] {  })(Client, arguments);
            }


            
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>> GetTopSalesAppProducts()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>>)requestBuilder.BuildRestResultFuncForMethod("GetTopSalesAppProducts", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// With idUser null the array is { null }; with 5 it is { 5 }. The Type array keeps
            /// typeof(int?) either way, so the same declaration is found.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.HomeServices>> GetHomeServices(int? idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.HomeServices>>)requestBuilder.BuildRestResultFuncForMethod("GetHomeServices", new Type[] { typeof(int?) })(Client, arguments);
            }


            
            /// <summary>
            /// Here the string comes first and the nullable id second, the reverse of
            /// GetLastShopping; GetProductDetails("b", null) gives { "b", null }.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.ProductDetail>> GetProductDetails(string barcode, int? idUser)
            {
                var arguments = new object[] { barcode, idUser };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.ProductDetail>>)requestBuilder.BuildRestResultFuncForMethod("GetProductDetails", new Type[] { typeof(string), typeof(int?) })(Client, arguments);
            }


            
            /// <summary>
            /// activeSubstance goes into slot 0; the result is wrapped in GenericResponse of List
            /// of Product.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>> GetProductsByActiveSubstance(string activeSubstance)
            {
                var arguments = new object[] { activeSubstance };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>>)requestBuilder.BuildRestResultFuncForMethod("GetProductsByActiveSubstance", new Type[] { typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit IProductApi members start here; each repeats its public counterpart, so
            /// changes must go into both copies.
            /// </summary>
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>> global::GalsaVo.Api.IProductApi.GetProductsByDescription(string text)
            {
                var arguments = new object[] { text };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>>)requestBuilder.BuildRestResultFuncForMethod("GetProductsByDescription", new Type[] { typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetProductsBySearch, with keyword then idUser as in the public method.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>> global::GalsaVo.Api.IProductApi.GetProductsBySearch(string keyword, int idUser)
            {
                var arguments = new object[] { keyword, idUser };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>>)requestBuilder.BuildRestResultFuncForMethod("GetProductsBySearch", new Type[] { typeof(string), typeof(int) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.PredectiveListResponse> global::GalsaVo.Api.IProductApi.GetPredictiveList(string keyword)
            {
                var arguments = new object[] { keyword };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.PredectiveListResponse>)requestBuilder.BuildRestResultFuncForMethod("GetPredictiveList", new Type[] { typeof(string) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.PredectiveListWithSugerenceResponse> global::GalsaVo.Api.IProductApi.GetPredictiveListWithSugerence(string keyword, int idUser)
            {
                var arguments = new object[] { keyword, idUser };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.PredectiveListWithSugerenceResponse>)requestBuilder.BuildRestResultFuncForMethod("GetPredictiveListWithSugerence", new Type[] { typeof(string), typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetProductsByCode, cast to a single Product like the public one.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Product> global::GalsaVo.Api.IProductApi.GetProductsByCode(string text)
            {
                var arguments = new object[] { text };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Product>)requestBuilder.BuildRestResultFuncForMethod("GetProductsByCode", new Type[] { typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetProductsByCategory, keeping the int, string order of the public method.
            /// </summary>
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>> global::GalsaVo.Api.IProductApi.GetProductsByCategory(int top, string category)
            {
                var arguments = new object[] { top, category };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>>)requestBuilder.BuildRestResultFuncForMethod("GetProductsByCategory", new Type[] { typeof(int), typeof(string) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.AppInit> global::GalsaVo.Api.IProductApi.GetAppInit()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.AppInit>)requestBuilder.BuildRestResultFuncForMethod("GetAppInit", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetAppInitWithToken; its name string is what distinguishes it from
            /// GetAppInit's identical arrays.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.AppInit> global::GalsaVo.Api.IProductApi.GetAppInitWithToken()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.AppInit>)requestBuilder.BuildRestResultFuncForMethod("GetAppInitWithToken", new Type[] {  })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Category>> global::GalsaVo.Api.IProductApi.GetCategories(int build)
            {
                var arguments = new object[] { build };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Category>>)requestBuilder.BuildRestResultFuncForMethod("GetCategories", new Type[] { typeof(int) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<bool> global::GalsaVo.Api.IProductApi.AddFavorite(GalsaVo.Model.Transport.AddFavoriteRequest addFavorite)
            {
                var arguments = new object[] { addFavorite };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("AddFavorite", new Type[] { typeof(GalsaVo.Model.Transport.AddFavoriteRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit RemoveFavorite for IProductApi callers, with idUser before barCode.
            /// </summary>
            System.Threading.Tasks.Task<bool> global::GalsaVo.Api.IProductApi.RemoveFavorite(int idUser, string barCode)
            {
                var arguments = new object[] { idUser, barCode };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("RemoveFavorite", new Type[] { typeof(int), typeof(string) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>> global::GalsaVo.Api.IProductApi.GetHistoryProduct(int idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>>)requestBuilder.BuildRestResultFuncForMethod("GetHistoryProduct", new Type[] { typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetPromotionProducts, keeping the unwrapped list cast.
            /// </summary>
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>> global::GalsaVo.Api.IProductApi.GetPromotionProducts()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>>)requestBuilder.BuildRestResultFuncForMethod("GetPromotionProducts", new Type[] {  })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>> global::GalsaVo.Api.IProductApi.GetFeaturedProducts()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>>)requestBuilder.BuildRestResultFuncForMethod("GetFeaturedProducts", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetLastShopping; typeof(int?) must stay nullable here too, or the Type
            /// array no longer matches the declaration.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>> global::GalsaVo.Api.IProductApi.GetLastShopping(int? idUser, string viewType)
            {
                var arguments = new object[] { idUser, viewType };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>>)requestBuilder.BuildRestResultFuncForMethod("GetLastShopping", new Type[] { typeof(int?), typeof(string) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>> global::GalsaVo.Api.IProductApi.GetTopFiveRankingProducts()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>>)requestBuilder.BuildRestResultFuncForMethod("GetTopFiveRankingProducts", new Type[] {  })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>> global::GalsaVo.Api.IProductApi.GetTopSalesAppProducts()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>>)requestBuilder.BuildRestResultFuncForMethod("GetTopSalesAppProducts", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetHomeServices, boxing a nullable idUser the same way as the public
            /// method.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.HomeServices>> global::GalsaVo.Api.IProductApi.GetHomeServices(int? idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.HomeServices>>)requestBuilder.BuildRestResultFuncForMethod("GetHomeServices", new Type[] { typeof(int?) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetProductDetails with barcode first and the nullable id second.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.ProductDetail>> global::GalsaVo.Api.IProductApi.GetProductDetails(string barcode, int? idUser)
            {
                var arguments = new object[] { barcode, idUser };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.ProductDetail>>)requestBuilder.BuildRestResultFuncForMethod("GetProductDetails", new Type[] { typeof(string), typeof(int?) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetProductsByActiveSubstance, last of the IProductApi members; its body
            /// matches the public version.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>> global::GalsaVo.Api.IProductApi.GetProductsByActiveSubstance(string activeSubstance)
            {
                var arguments = new object[] { activeSubstance };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.Product>>>)requestBuilder.BuildRestResultFuncForMethod("GetProductsByActiveSubstance", new Type[] { typeof(string) })(Client, arguments);
            }


        }
    }
}

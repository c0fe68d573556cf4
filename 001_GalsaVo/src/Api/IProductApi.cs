/*
 * Declares the Refit client for catalogue, search, favorites and home-screen endpoints, with one
 * HTTP call per method. [AliasAs] renames a query parameter on the wire; parameters without it are
 * sent under their own C# names. Most calls go out without an Authorization header. Only the token
 * variant of app init, the favorite add and remove calls, and purchase history declare the Bearer
 * header.
 */
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using MoreLinq;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalsaVo.Api
{
    public interface IProductApi
    {
        [Get("/api/Product/DescriptionSearch")]
        Task<List<Product>> GetProductsByDescription([AliasAs("_Key")] string text);

        /// <summary>
        /// The optional idUser is sent as a query parameter, so leaving it at 0 still sends
        /// idUser=0.
        /// </summary>
        [Get("/api/Product/Search")]
        Task<GenericResponse<List<Product>>> GetProductsBySearch([AliasAs("keyword")] string keyword, int idUser = 0);

        [Get("/api/product/GetPredictiveList")]
        Task<PredectiveListResponse> GetPredictiveList([AliasAs("keyword")] string keyword);

        [Get("/api/product/GetPredictiveListWithSugerence")]
        Task<PredectiveListWithSugerenceResponse> GetPredictiveListWithSugerence([AliasAs("keyword")] string keyword, int idUser = 0);

        [Get("/api/Product/BarCodeSearch")]
        Task<Product> GetProductsByCode([AliasAs("code")] string text);

        [Get("/api/Product/GetProductsByCategory")]
        Task<List<Product>> GetProductsByCategory([AliasAs("top")] int top, [AliasAs("category")] string category);

        [Get("/api/AppInit/GetAppInit")]
        Task<AppInit> GetAppInit();

        /// <summary>
        /// Same path as GetAppInit; this variant differs only by declaring the Bearer Authorization
        /// header.
        /// </summary>
        [Get("/api/AppInit/GetAppInit")]
        [Headers("Authorization: Bearer")]
        Task<AppInit> GetAppInitWithToken();

        [Get("/api/Categories/GetCategories")]
        Task<List<Category>> GetCategories([AliasAs("build")]int build);

        [Post("/api/Favorite/AddFavorite")]
        [Headers("Authorization: Bearer")]
        Task<bool> AddFavorite([Body]AddFavoriteRequest addFavorite);

        /// <summary>
        /// Removal is a GET with UserId and BarCode as query parameters, while AddFavorite posts a
        /// JSON body.
        /// </summary>
        [Get("/api/Favorite/RemoveFavorite")]
        [Headers("Authorization: Bearer")]
        Task<bool> RemoveFavorite([AliasAs("UserId")]int idUser, [AliasAs("BarCode")]string barCode);

        [Get("/api/Product/GetHistoryProduct")]
        [Headers("Authorization: Bearer")]
        Task<List<Product>> GetHistoryProduct([AliasAs("idClient")]int idUser);

        [Get("/api/Product/GetPromotionProducts")]
        Task<List<Product>> GetPromotionProducts();

        [Get("/api/Product/GetFeaturedProducts")]
        Task<GenericResponse<List<Product>>> GetFeaturedProducts();

        /// <summary>
        /// Both parameters are optional; viewType defaults to "carousel", which is what goes out as
        /// viewType when the caller passes nothing.
        /// </summary>
        [Get("/api/Product/GetLastShopping")]
        Task<GenericResponse<List<Product>>> GetLastShopping([AliasAs("idclient")]int? idUser = null, [AliasAs("viewType")]string viewType = "carousel");

        [Get("/api/Product/GetTopFiveRankingProducts")]
        Task<GenericResponse<List<Product>>> GetTopFiveRankingProducts();

        [Get("/api/Product/GetTopSalesAppProducts")]
        Task<GenericResponse<List<Product>>> GetTopSalesAppProducts();

        [Get("/api/Product/GetUnifiedHome")]
        Task<GenericResponse<HomeServices>> GetHomeServices([AliasAs("idclient")]int? idUser = null);

        /// <summary>
        /// barcode has no alias, so it goes out under its own name as the barcode query parameter,
        /// while idUser is renamed to idclient.
        /// </summary>
        [Get("/api/product/getproductdetail")]
        Task<GenericResponse<ProductDetail>> GetProductDetails(string barcode, [AliasAs("idclient")]int? idUser = null);

        [Get("/api/Product/GetProductsByActiveSubstance")]
        Task<GenericResponse<List<Product>>> GetProductsByActiveSubstance([AliasAs("activeSubstance")]string activeSubstance);
    }
}

/*
 * Defines the product service: search by text, barcode or active substance, predictive
 * suggestions, categories and ads, promotions and rankings, favorites, purchase history, home
 * data, product detail and bill-payment services. Unlike the API interfaces, none of its methods
 * takes a user id. Results are mostly unwrapped lists or models, and actions return ServiceResult.
 */
using GalsaVo.Model;
using GalsaVo.Services.Models;
using GalsaVo.Model.Transport;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalsaVo.Services.Abstraction
{
    public interface IProductService
    {
        Task<bool> IsEmployee();

        Task<List<InitAd>> GetAds();

        Task<AppInit> GetAppInit();

        Task<List<Product>> SearchProduct(string text);

        /// <summary>
        /// The signature returns a list, whereas IProductApi.GetProductsByCode returns a single
        /// Product.
        /// </summary>
        Task<List<Product>> SearchProductByCode(string code); // search product by barcode

        Task<PredectiveListResponse> GetPredictiveList(string keyword);

        Task<PredectiveListWithSugerenceResponse> GetPredictiveListWithSugerence(string keyword);

        Task<SuggestionResponse> GetSuggestion(string keyword);

        Task<List<Category>> GetCategories();

        Task<List<InitAd>> GetCategoriesAds();

        Task<List<ServiceDetail>> GetServicesLand(string type);

        /// <summary>
        /// The only method here that hands back the raw GenericResponse wrapper instead of an
        /// unwrapped value.
        /// </summary>
        Task<GenericResponse<List<Service>>> GetServicePaymentImage();

        Task<BalanceServiceResponse> GetBalanceServicePay(int idEmisor, int commission, string reference);

        Task<ServiceResult<PaymentUrlResponse>> GetServicePaymentUrl(SendPayRequest payRequest);

        Task<ServiceResult> SendServicePayment(SendPayRequest payRequest);

        Task<ServiceResult> SendServicePrePayment(SendPayRequest payRequest);

        Task<List<Product>> GetProductsByCategory(string category);

        Task<List<Product>> GetPromotionProducts();

        Task<ServiceResult> AddFavorite(string barCode, string description);

        Task<ServiceResult> RemoveFavorite(string barCode);

        Task<List<Product>> GetHistoryProduct();

        Task<List<Product>> GetFeaturedProducts();

        /// <summary>
        /// viewType defaults to "carousel", the same default as IProductApi.GetLastShopping.
        /// </summary>
        Task<List<Product>> GetLastShopping(string viewType = "carousel");

        Task<List<Product>> GetTopFiveRankingProducts();

        Task<List<Product>> GetTopSalesAppProducts();

        Task<HomeServices> GetHomeServices();

        Task<ProductDetail> GetProductDetail(string barcode);
        
        Task<List<Product>> GetProductsByActiveSubstance(string text);
    }
}

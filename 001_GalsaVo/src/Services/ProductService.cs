/*
 * Wraps the product, ads and services REST APIs behind one service: each public method sends a
 * request through the base class's Call helper (or CallProductsMc for suggestions) with a Refit
 * interface and unwraps the result. Many methods first get the user id from the base class and
 * pass it along, sending a non-positive id as null where the API takes a nullable id.
 * Product-returning methods then set every returned product's IsEmployee flag from one IsEmployee
 * lookup per call. Favorite changes are also mirrored into a local repository resolved through the
 * Xamarin DependencyService.
 */
using GalsaVo.Api;
using GalsaVo.DataAccess.Abstraction;
using GalsaVo.Model;
using GalsaVo.Services.Models;
using GalsaVo.Model.Transport;
using GalsaVo.Services.Abstraction;

using Refit;

using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net;
using System.Threading.Tasks;

using Xamarin.Forms;
using Response = GalsaVo.Model.Transport.PredectiveListResponse;

namespace GalsaVo.Services
{
    /// <summary>
    /// Relies on BaseService for Call, CallProductsMc, GetUserId, GetJwtSecurityToken and
    /// IsEmployee; its only own state is the favorite repository field.
    /// </summary>
    public class ProductService : BaseService, IProductService
    {
        public async Task<AppInit> GetAppInit()
        {
            ServiceResult<AppInit> serviceResult = null;
            // The token is fetched before the try block, so an exception while getting it is not
            // handled by the fallback below.
            var token = await GetJwtSecurityToken();
            try
            {
                // With no token the anonymous endpoint is used; with a token, the token-bearing
                // variant is called instead.
                if (token == null)
                    serviceResult = await Call<IProductApi, AppInit>(x => x.GetAppInit());
                else
                    serviceResult = await Call<IProductApi, AppInit>(x => x.GetAppInitWithToken());
            }
            catch (Exception)
            {
                // An exception from either call falls back to the anonymous endpoint once; an
                // exception from this retry reaches the caller.
                serviceResult = await Call<IProductApi, AppInit>(x => x.GetAppInit());
            }

            // Only the payload is returned; the result's success flag is dropped here.
            return serviceResult.Data;
        }

        public async Task<SuggestionResponse> GetSuggestion(string keyword)
        {
            // Goes through CallProductsMc and IMcProductApi rather than Call and IProductApi like
            // the rest of the file.
            var result = await CallProductsMc<IMcProductApi, SuggestionResponse>(x => x.GetSuggestionResponse(keyword));
            return result.Data;
        }

        public async Task<List<Model.Product>> SearchProduct(string text)
        {
            var idUser = await GetUserId();
            var result = await Call<IProductApi, GenericResponse<List<Model.Product>>>(x => x.GetProductsBySearch(text, idUser));

            var isEmployee = await IsEmployee();
            // The null-conditional chain skips the flag update when there is no payload or no
            // Result list.
            result.Data?.Result?.ForEach(p => p.IsEmployee = isEmployee);

            // Never returns null: a missing payload or list becomes an empty list.
            return result.Data?.Result ?? new List<Model.Product>();
        }

        public async Task<PredectiveListResponse> GetPredictiveList(string keyword)
        {
            // Response is the alias for PredectiveListResponse declared in the usings.
            var result = await Call<IProductApi, Response>(x => x.GetPredictiveList(keyword));
            return result.Data;
        }

        public async Task<PredectiveListWithSugerenceResponse> GetPredictiveListWithSugerence(string keyword)
        {
            var idUser = await GetUserId();
            var result = await Call<IProductApi, PredectiveListWithSugerenceResponse>(x => x.GetPredictiveListWithSugerence(keyword, idUser));
            return result.Data;
        }

        public async Task<List<Model.Product>> SearchProductByCode(string code)
        {
            // The code lookup yields at most one product; it is wrapped in a one-item list so
            // callers get the same list shape as SearchProduct, and no match gives an empty list.
            var result = await Call<IProductApi, Model.Product>(x => x.GetProductsByCode(code));

            if (result.Data != null)
            {
                var isEmployee = await IsEmployee();
                result.Data.IsEmployee = isEmployee;
                return new List<Model.Product> { result.Data };
            }

            return new List<Model.Product>();
        }

        public async Task<List<Model.Product>> GetProductsByCategory(string category)
        {
            var result = await Call<IProductApi, List<Model.Product>>(x => x.GetProductsByCategory(100, category));
            var isEmployee = await IsEmployee();
            result.Data?.ForEach(p => p.IsEmployee = isEmployee);
            // Unlike the GenericResponse-based methods, Data is returned directly and may be null.
            return result.Data;
        }

        public async Task<List<Model.Product>> GetPromotionProducts()
        {
            var result = await Call<IProductApi, List<Model.Product>>(x => x.GetPromotionProducts());
            var isEmployee = await IsEmployee();
            result.Data?.ForEach(p => p.IsEmployee = isEmployee);
            return result.Data;
        }

        public async Task<List<Category>> GetCategories()
        {
            // The installed build string from Xamarin.Essentials is parsed as an int and sent with
            // the request, so "42" is sent as 42.
            var build = int.Parse(Xamarin.Essentials.VersionTracking.CurrentBuild);
            var result = await Call<IProductApi, List<Category>>(x => x.GetCategories(build));
            return result.Data;
        }

        public async Task<List<InitAd>> GetCategoriesAds()
        {
            var result = await Call<IAdsApi, List<InitAd>>(x => x.GetAdsCategories());
            return result.Data;
        }

        public async Task<List<ServiceDetail>> GetServicesLand(string type)
        {
            var result = await Call<IServicesApi, List<ServiceDetail>>(x => x.GetServicesLand(type));
            return result.Data;
        }

        public async Task<GenericResponse<List<Service>>> GetServicePaymentImage()
        {
            var result = await Call<IServicesApi, GenericResponse<List<Service>>>(x => x.GetServicePayImg());
            return result.Data;
        }

        public async Task<BalanceServiceResponse> GetBalanceServicePay(int idEmisor, int commission, string reference)
        {
            var id = await GetUserId();
            // CustomerId comes from GetUserId; emisor, commission and reference come straight from
            // the caller. Returns null when no payload or no Result arrives.
            var result = await Call<IServicesApi, GenericResponse<BalanceServiceResponse>>(x => x.GetBalanceServicePay(new BalanceServiceRequest { Emisor = idEmisor, Commission = commission, Ref1 = reference, CustomerId = id }), HttpStatusCode.BadRequest);
            return result.Data?.Result;
        }

        public async Task<List<InitAd>> GetAds()
        {
            var result = await Call<IAdsApi, List<InitAd>>(x => x.GetAds());
            return result.Data;
        }

        public async Task<List<Model.Product>> GetHistoryProduct()
        {
            var id = await GetUserId();
            var result = await Call<IProductApi, List<Model.Product>>(x => x.GetHistoryProduct(id));

            var isEmployee = await IsEmployee();
            result.Data?.ForEach(p => p.IsEmployee = isEmployee);

            return result.Data;
        }

        public async Task<ServiceResult> SendServicePayment(SendPayRequest payRequest)
        {
            var id = await GetUserId();
            // Sets CustomerId on the caller's own request object before sending it; the two
            // methods below do the same.
            payRequest.CustomerId = id;
            var result = await Call<IServicesApi, GenericResponseMultiple<SendPayResponse>>(x => x.SendPay(payRequest), HttpStatusCode.BadRequest);
            // Success only when the result's Success is exactly true; otherwise the error result
            // carries the payload and its Messages.
            return result?.Success == true ? ServiceResult.GetSuccess() : ServiceResult.GetErrorResult(result.Data, result.Data?.Messages);
        }

        public async Task<ServiceResult> SendServicePrePayment(SendPayRequest payRequest)
        {
            var id = await GetUserId();
            payRequest.CustomerId = id;
            var result = await Call<IServicesApi, GenericResponse<SendPayResponse>>(x => x.SendPrePay(payRequest), HttpStatusCode.BadRequest);
            // On failure only the result's Message is passed on, with no payload.
            return result?.Success == true ? ServiceResult.GetSuccess() : ServiceResult.GetErrorResult(result.Message);
        }

        public async Task<ServiceResult<PaymentUrlResponse>> GetServicePaymentUrl(SendPayRequest payRequest)
        {
            var id = await GetUserId();
            payRequest.CustomerId = id;
            var result = await Call<IServicesApi, PaymentUrlResponse>(x => x.GetPaymentUrl(payRequest));
            // The whole ServiceResult is returned, so the caller sees the success state as well as
            // the URL payload.
            return result;
        }

        /// <summary>
        /// Resolved once per ProductService instance; holds the local favorites, keyed here only by
        /// BarCode.
        /// </summary>
        readonly IFavoriteRepository _favoriteRepository = DependencyService.Get<IFavoriteRepository>();

        public async Task<ServiceResult> AddFavorite(string barCode, string description)
        {
            var id = await GetUserId();
            var result = await Call<IProductApi, bool>(x => x.AddFavorite(new AddFavoriteRequest { IdUser = id, BarCode = barCode, Description = description }));
            // The local favorite is stored only after the server reports success, so a rejected
            // add leaves the local list unchanged.
            if (result.Success)
            {
                _favoriteRepository.Add(new FavoriteProduct
                {
                    BarCode = barCode
                });
            }
            return result;
        }

        public async Task<ServiceResult> RemoveFavorite(string barCode)
        {
            var id = await GetUserId();
            var result = await Call<IProductApi, bool>(x => x.RemoveFavorite(id, barCode));
            // The local entry is deleted whatever the server returned, matching only on BarCode.
            _favoriteRepository.Delete(new FavoriteProduct { BarCode = barCode });

            return result;
        }

        public async Task<List<Model.Product>> GetFeaturedProducts()
        {
            var result = await Call<IProductApi, GenericResponse<List<Model.Product>>>(x => x.GetFeaturedProducts());

            var isEmployee = await IsEmployee();
            result.Data?.Result?.ForEach(p => p.IsEmployee = isEmployee);

            return result.Data?.Result ?? new List<Model.Product>();
        }

        public async Task<List<Model.Product>> GetLastShopping(string viewType = "carousel")
        {
            var id = await GetUserId();
            // A non-positive id is sent as null: id 0 sends null, id 15 sends 15. viewType
            // defaults to "carousel".
            var result = await Call<IProductApi, GenericResponse<List<Model.Product>>>(x => x.GetLastShopping(id <= 0 ? null : (int?)id, viewType));

            var isEmployee = await IsEmployee();
            result.Data?.Result?.ForEach(p => p.IsEmployee = isEmployee);

            return result.Data?.Result ?? new List<Model.Product>();
        }

        public async Task<List<Model.Product>> GetTopFiveRankingProducts()
        {
            await GetUserId();

            var result = await Call<IProductApi, GenericResponse<List<Model.Product>>>(x => x.GetTopFiveRankingProducts());

            var isEmployee = await IsEmployee();
            result.Data?.Result?.ForEach(p => p.IsEmployee = isEmployee);

            return result.Data?.Result ?? new List<Model.Product>();
        }

        public async Task<List<Model.Product>> GetTopSalesAppProducts()
        {   
            var result = await Call<IProductApi, GenericResponse<List<Model.Product>>>(x => x.GetTopSalesAppProducts());

            var isEmployee = await IsEmployee();
            result.Data?.Result?.ForEach(p => p.IsEmployee = isEmployee);

            return result.Data?.Result ?? new List<Model.Product>();
        }

        public async Task<HomeServices> GetHomeServices()
        {
            var id = await GetUserId();
            var result = await Call<IProductApi, GenericResponse<HomeServices>>(x => x.GetHomeServices(id <= 0 ? null : (int?)id));

            // Flags are set only when the wrapper reports Success; any other outcome returns a new
            // empty HomeServices, never null.
            if (result != null && result.Data != null && result.Data.Success)
            {
                var isEmployee = await IsEmployee();

                result.Data.Result?.FeaturedProducts?.ForEach(p => p.IsEmployee = isEmployee);
                result.Data.Result?.LastShopping?.ForEach(p => p.IsEmployee = isEmployee);
                result.Data.Result?.TopRankingProducts?.ForEach(p => p.IsEmployee = isEmployee);
                return result?.Data?.Result;
            }

            return new HomeServices();
        }

        public async Task<ProductDetail> GetProductDetail(string barcode)
        {
            var id = await GetUserId();
            var result = await Call<IProductApi, GenericResponse<ProductDetail>>(api => api.GetProductDetails(barcode, id <= 0 ? null : (int?)id));

            if (result != null && result.Data != null && result.Data.Success)
            {
                var isEmployee = await IsEmployee();

                // The main product and its three related lists all get the same flag value.
                result.Data.Result.Product.IsEmployee = isEmployee;
                result.Data.Result?.SameActiveSubstance?.ForEach(p => p.IsEmployee = isEmployee);
                result.Data.Result?.LastShopping?.ForEach(p => p.IsEmployee = isEmployee);
                result.Data.Result?.SameCategory?.ForEach(p => p.IsEmployee = isEmployee);
                return result.Data.Result;
            }

            // A failed or unsuccessful call yields an empty ProductDetail rather than null.
            return new ProductDetail();
        }

        public async Task<List<Model.Product>> GetProductsByActiveSubstance(string text)
        {
            var result = await Call<IProductApi, GenericResponse<List<Model.Product>>>(x => x.GetProductsByActiveSubstance(text));

            var isEmployee = await IsEmployee();
            result.Data?.Result?.ForEach(p => p.IsEmployee = isEmployee);

            // Same empty-list fallback as SearchProduct when no payload or list arrives.
            return result.Data?.Result ?? new List<Model.Product>();
        }
    }
}

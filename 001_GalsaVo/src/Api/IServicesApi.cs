/*
 * Declares the Refit client for bill-payment services: listing services and their images, querying
 * a balance, and sending payments or prepayments. Every method carries the Bearer Authorization
 * header. The three payment calls post the same SendPayRequest body but expect different response
 * shapes.
 */
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalsaVo.Api
{
    public interface IServicesApi
    {
        [Get("/api/ServicePay/GetServicesLandPage")]
        [Headers("Authorization: Bearer")]
        Task<List<ServiceDetail>> GetServicesLand([AliasAs("type")] string type);

        [Get("/api/ServicePay/GetServicePayImg")]
        [Headers("Authorization: Bearer")]
        Task<GenericResponse<List<Service>>> GetServicePayImg();

        /// <summary>
        /// Returns GenericResponseMultiple, unlike SendPrePay, which takes the same request type
        /// and returns a single GenericResponse.
        /// </summary>
        [Post("/api/ServicePay/SendServicePay")]
        [Headers("Authorization: Bearer")]
        Task<GenericResponseMultiple<SendPayResponse>> SendPay([Body]SendPayRequest model);

        [Post("/api/ServicePay/SendServicePrePay")]
        [Headers("Authorization: Bearer")]
        Task<GenericResponse<SendPayResponse>> SendPrePay([Body]SendPayRequest model);

        [Post("/api/ServicePay/GetPaymentUrl")]
        [Headers("Authorization: Bearer")]
        Task<PaymentUrlResponse> GetPaymentUrl([Body]SendPayRequest model);

        [Post("/api/ServicePay/GetBalanceServicePay")]
        [Headers("Authorization: Bearer")]
        Task<GenericResponse<BalanceServiceResponse>> GetBalanceServicePay(
            [Body] BalanceServiceRequest model);
    }
}

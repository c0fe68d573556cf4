/*
 * Refit contract for a user's billing data, all behind the Bearer token; the two POSTs send
 * BillingRequest as a JSON body through the Newtonsoft serializer set in Rest.
 */
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalsaVo.Api
{
    public interface IBillingApi
    {
        [Post("/api/BillingData/RegisterBillingDate")]
        [Headers("Authorization: Bearer")]
        Task<bool> CreateBilling([Body] BillingRequest model);

        [Post("/api/BillingData/UpdateBillingDate")]
        [Headers("Authorization: Bearer")]
        Task<bool> UpdateBillingDate([Body] BillingRequest model);

        [Get("/api/BillingData/GetAllBillingDate")]
        [Headers("Authorization: Bearer")]
        Task<List<Billing>> GetAllBilling([AliasAs("User_Id")] int idUser);

        /// <summary>
        /// Deletion is a GET carrying Billing_Id and User_Id as query keys.
        /// </summary>
        [Get("/api/BillingData/DeleteBillingDate")]
        [Headers("Authorization: Bearer")]
        Task<GenericResponse> DeleteBilling([AliasAs("Billing_Id")] int idBilling, [AliasAs("User_Id")] int idUser);

    }
}

/*
 * Refit contract for product suggestions; keyword is sent as the keyword query parameter of
 * /products.
 */
using System.Threading.Tasks;
using GalsaVo.Model.Transport;
using GalsaVo.Services.Models;
using Refit;

namespace GalsaVo.Api
{
    public interface IMcProductApi
    {
        [Get("/products")]
        Task<SuggestionResponse> GetSuggestionResponse(string keyword);
    }
}

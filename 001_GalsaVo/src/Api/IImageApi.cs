/*
 * Refit contract for remote images sent without a token; type and category become query parameters
 * under those same names.
 */
using GalsaVo.Model.Transport;
using Refit;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;
using GalsaVo.Model;

namespace GalsaVo.Api
{
    public interface IImageApi
    {
        [Get("/api/StaticImages/GetImagesByType")]
        Task<List<RemoteImages>> GetImagesByType(string type);

        [Get("/api/StaticImages/GetImagesCategory")]
        Task<GenericResponse<List<RemoteImages>>> GetImagesCategory(string category);
    }
}

/*
 * Defines fetching of remote image lists by a type string, with a separate call for category
 * images.
 */
using GalsaVo.Model.Transport;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalsaVo.Services.Abstraction
{
    public interface IImageService
    {
        Task<List<RemoteImages>> GetImagesByType(string type);
        Task<List<RemoteImages>> GetImagesCategory(string type);
    }
}

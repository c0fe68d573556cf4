/*
 * Fetches remote images of a given type through the inherited Call helper, using two API endpoints
 * with different response shapes.
 */
using GalsaVo.Api;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalsaVo.Services
{
    public class ImageService : BaseService, Abstraction.IImageService
    {
        public ImageService()
        {
        }

        public async Task<List<RemoteImages>> GetImagesByType(string type)
        {
            var images = (await Call<IImageApi, List<RemoteImages>>(api => api.GetImagesByType(type)))?.Data;

            return images;
        }
        
        public async Task<List<RemoteImages>> GetImagesCategory(string type)
        {
            // This endpoint wraps its list in GenericResponse, and any missing layer yields an
            // empty list, unlike GetImagesByType, which can return null.
            var images = (await Call<IImageApi, GenericResponse<List<RemoteImages>>>(api => api.GetImagesCategory(type)))?.Data?.Result ?? new List<RemoteImages>();

            return images;
        }
    }
}

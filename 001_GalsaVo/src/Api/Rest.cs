/*
 * Builds Refit clients: each call refreshes a static Configuration, then wraps a new HttpClient
 * around a new AuthenticatedHttpClientHandler that reads tokens from TokenStore. For and
 * ForMcProducts differ only in the base address they take from Configuration.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Refit;
using System;
using System.Net.Http.Headers;
using GalsaVo.Util;
using Xamarin.Essentials;
using Xamarin.Forms;
using GalsaVo.Services.Abstraction;

namespace GalsaVo.Api
{
    public static class Rest
    {
        static Configuration _config;

        /// <summary>
        /// Replaces the shared _config with a fresh Configuration on every call and completes
        /// synchronously.
        /// </summary>
        static Task ReadConfiguration()
        {

            using (var cancellation = new CancellationTokenSource())
            {
                _config = new Configuration();
            }
            return Task.FromResult(0);
        }

        public static async Task<T> For<T>(bool withoutAuthetincation = false)
        {
            await ReadConfiguration();


            // Whether a token is attached is decided per request by the handler, from the method's
            // Authorization header.
            var httpClient = new HttpClient(
                    new AuthenticatedHttpClientHandler(() => TokenStore.GetRawToken()))
            {
                BaseAddress = new Uri(_config.BaseUrl)
            };

            // Newtonsoft.Json handles request bodies and responses for every generated method.
            return RestService.For<T>(httpClient, new RefitSettings
            {
                ContentSerializer = new NewtonsoftJsonContentSerializer()
            });
        }

        public static async Task<T> ForMcProducts<T>(bool withoutAuthetincation = false)
        {
            await ReadConfiguration();

            var httpClient = new HttpClient(
                    new AuthenticatedHttpClientHandler(() => TokenStore.GetRawToken()))
            {
                // Same setup as For, but rooted at McProductsUrl.
                BaseAddress = new Uri(_config.McProductsUrl)
            };

            return RestService.For<T>(httpClient, new RefitSettings
            {
                ContentSerializer = new NewtonsoftJsonContentSerializer()
            });
        }
    }
}

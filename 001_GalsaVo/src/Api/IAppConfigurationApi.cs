/*
 * Refit contract for startup settings; only GetAppConfig declares the Bearer header, so the
 * handler attaches a token there and nowhere else in this interface.
 */
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using Refit;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalsaVo.Api
{
    public interface IAppConfigurationApi
    {
        /// <summary>
        /// version goes out as the version query parameter.
        /// </summary>
        [Get("/api/AppConfiguration/IsUpdateRequired")]
        Task<GenericResponse<bool>> IsUpdateRequired(int version);

        [Get("/api/AppConfiguration/ShowOnBoarding")]
        Task<GenericResponse<bool>> IsOnBoardingDisplayed();

        [Get("/api/ServerDateTime/GetTijuanaDateTime")]
        Task<DateTime> GetServerDateTime();

        [Get("/api/DeliveryTime")]
        Task<GenericResponse<List<ScheduledHour>>> GetScheduledHours();

        /// <summary>
        /// configName is sent under the ConfigName query key.
        /// </summary>
        [Get("/api/AppConfiguration/GetAppConfigByName")]
        [Headers("Authorization: Bearer")]
        Task<List<ConfigurationValue>> GetAppConfig([AliasAs("ConfigName")] string configName);

        [Post("/api/AppConfiguration/LaunchApp")]
        Task<GenericResponse<AppConfigurationInit>> GetAppconfiguration(AppConfigurationRequest request);
    }
}

using GalsaVo.Model;
using GalsaVo.Model.Transport;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalsaVo.Services.Abstraction
{
    public interface IAppConfigurationService
    {
        /// <summary>
        /// The version is compared as an int, so callers pass a numeric build value.
        /// </summary>
        Task<bool> IsUpdateRequired(int version);

        Task<bool> IsOnBoardingDisplayed();

        /// <summary>
        /// Returns the server's time, not the device clock.
        /// </summary>
        Task<DateTime> GetServerDateTime();
        Task<List<ScheduledHour>> GetScheduleHours();

        /// <summary>
        /// Gets the Application configuration values using the name as the key
        /// </summary>
        Task<List<ConfigurationValue>> GetAppConfigurationValues(string key);

        Task<AppConfigurationInit> GetAppConfiguration();
    }
}

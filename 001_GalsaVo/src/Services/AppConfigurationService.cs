/*
 * Fetches app configuration from the server and turns failed calls into neutral defaults. Each
 * method sends its request through the inherited Call helper, which returns a result with a
 * success flag and data. On failure the methods substitute a fallback: false, the device clock, an
 * empty list, or service hours from local Configuration. GetAppConfiguration also fills gaps in a
 * successful reply, so callers can read its hours and lists without null checks.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using GalsaVo.Api;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using Xamarin.Essentials;
using Action = GalsaVo.Model.Transport.Action;

namespace GalsaVo.Services
{
    public class AppConfigurationService : BaseService, IAppConfigurationService
    {
        public async Task<bool> IsUpdateRequired(int version)
        {
            var response = await Call<IAppConfigurationApi, GenericResponse<bool>>((s) => s.IsUpdateRequired(version));

            // The && short-circuits, so Data is read only after a successful call; a failure or
            // lack of connection reads as no update required.
            return response.Success && response.Data.Result;
        }

        public async Task<bool> IsOnBoardingDisplayed()
        {
            var response = await Call<IAppConfigurationApi, GenericResponse<bool>>((s) => s.IsOnBoardingDisplayed());

            // Same pattern as above: any failed call reports onboarding as not displayed.
            return response.Success && response.Data.Result;
        }

        public async Task<DateTime> GetServerDateTime()
        {
            try
            {
                var response = await Call<IAppConfigurationApi, DateTime>((s) => s.GetServerDateTime());

                if (response.Success)
                {
                    return response.Data;
                }
                else
                {
                    // Falls back to the device's local clock, so callers get a time whether the
                    // server answered, failed or threw.
                    return DateTime.Now;
                }
            }
            catch (Exception e)
            {
                return DateTime.Now;
            }
        }

        public async Task<List<ScheduledHour>> GetScheduleHours()
        {
            try
            {
                var response =
                    await Call<IAppConfigurationApi, GenericResponse<List<ScheduledHour>>>((s) =>
                        s.GetScheduledHours());

                if (response.Success)
                {
                    return response.Data.Result;
                }
                else
                {
                    // An empty list, not null, is returned for both an unsuccessful result and an
                    // exception, so callers can enumerate without checks.
                    return new List<ScheduledHour>();
                }
            }
            catch (Exception e)
            {
                return new List<ScheduledHour>();
            }
        }

        public async Task<List<ConfigurationValue>> GetAppConfigurationValues(string key)
        {
            // BadRequest is passed as allowed, so Call skips its 400-only branch and handles a 400
            // through its general error path.
            var response = await Call<IAppConfigurationApi, List<ConfigurationValue>>((api) => api.GetAppConfig(key), new[] { HttpStatusCode.BadRequest });

            // The null-conditional and ?? give an empty list when either the result or its Data is
            // null.
            return response?.Data ?? new List<ConfigurationValue>();
        }

        public async Task<AppConfigurationInit> GetAppConfiguration()
        {
            // A missing stored email becomes an empty string, so UserEmail is never null in the
            // request.
            var email = await TokenStore.GetData<string>("email") ?? string.Empty;

            // CurrentBuild must be an integer string, because int.Parse throws on anything else
            // before the request is sent.
            var response =
                await Call<IAppConfigurationApi, GenericResponse<AppConfigurationInit>>((api) =>
                    api.GetAppconfiguration(new AppConfigurationRequest
                        { BuildVersion = int.Parse(VersionTracking.CurrentBuild), UserEmail = email }));

            // On failure only ServiceHours is set, from the locally configured begin and end
            // values.
            if (!response.Success)
                return new AppConfigurationInit()
                {
                    ServiceHours = new ServiceHours()
                    {
                        Begining = Configuration.ServiceBegin, Ending = Configuration.ServiceEnding
                    }
                };

            var configuration = response.Data.Result;

            // Each bound is replaced separately, so a reply with only an ending keeps it and takes
            // the local beginning.
            if (string.IsNullOrEmpty(configuration.ServiceHours.Begining))
                configuration.ServiceHours.Begining = Configuration.ServiceBegin;

            if (string.IsNullOrEmpty(configuration.ServiceHours.Ending))
                configuration.ServiceHours.Ending = Configuration.ServiceEnding;

            // Null lists become empty so callers can enumerate Actions and Ads directly.
            if (configuration.Actions == null)
                configuration.Actions = new List<Action>();

            if (configuration.Ads == null)
                configuration.Ads = new List<InitAd>();

            return configuration;
        }
    }
}

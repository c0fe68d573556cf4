/*
 * Base class for client services, with helpers for the stored JWT and for calling remote APIs.
 * SaveToken writes the token that GetJwtSecurityToken later reads back from TokenStore, and the
 * user id, role and employee checks are all derived from that token's claims. Call and
 * CallProductsMc first check connectivity and obtain a typed API client from Rest. They then run
 * the caller's request and wrap either the data or a readable error message in a ServiceResult. An
 * exception thrown by the request itself becomes an error result instead of reaching the caller.
 * The two call helpers differ only in which Rest factory supplies the client.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using GalsaVo.Api;
using GalsaVo.Model;
using GalsaVo.Util;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;

namespace GalsaVo.Services
{
    public abstract class BaseService
    {
        public async Task SaveToken(string jwt)
        {
            // Every double quote is removed, so a token received as a quoted JSON string such as
            // "\"abc.def.ghi\"" is stored as abc.def.ghi.
            jwt = Regex.Replace(jwt, "\"", string.Empty);
            await TokenStore.SaveToken(jwt);
        }
        
        /// <summary>
        /// Gets the token claims froms stored token.
        /// </summary>
        /// <returns>JwtSecurityToken which contains all Claims</returns>
        public async Task<JwtSecurityToken> GetJwtSecurityToken()
        {
            // Returns null when no token is stored or it is empty.
            var tokenString = await TokenStore.GetRawToken();

            if (!string.IsNullOrEmpty(tokenString))
            {
                // The JwtSecurityToken constructor only decodes the compact token into header,
                // payload and claims; it does not validate the signature or expiry.
                var tokenClaims = new JwtSecurityToken(tokenString);

                return tokenClaims;
            }

            return null;
        }

        /// <summary>
        /// Gets id from the saved token claims.
        /// </summary>
        /// <returns>The user id, or 0 when there is no sid claim</returns>
        public async Task<int> GetUserId()
        {
            var token = await GetJwtSecurityToken();
            // The sid claim is looked up by its full WS-Federation claim-type URI; a missing token
            // also yields null here.
            var sid = token?.Claims.FirstOrDefault(c => c.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/sid");

            // 0 stands for no token or no sid claim; a sid value that is not an integer makes
            // int.Parse throw.
            return sid != null ? int.Parse(sid.Value) : 0;
        }

        /// <summary>
        /// Gets role from saved token Claims.
        /// </summary>
        public async Task<string> GetUserRole()
        {
            var token = await GetJwtSecurityToken();
            // Returns null when there is no token or no claim of type "role".
            var role = token?.Claims.FirstOrDefault(c => c.Type == "role");

            return role?.Value;
        }

        public async Task<bool> IsEmployee()
        {
            var role = await GetUserRole();

            // The comparison is exact and case-sensitive, so "employee" or a null role gives
            // false.
            return role == "Employee";
        }

        private static async Task<bool> HasInternet()
        {
            // Only full Internet access counts as online; constrained, local-only or unknown
            // access is treated as offline.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                return false;

            return true;
        }

        private static JContainer ParseContent(string content)
        {
            try
            {
                // The as cast also yields null when the content is valid JSON but a bare value
                // rather than an object or array.
                return JsonConvert.DeserializeObject(content) as JContainer;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static async Task<ServiceResult<TResult>> Call<TService, TResult>(
            Func<TService, Task<TResult>> action, params HttpStatusCode[] allowedStatus)
        {
            // Without internet no client is created and the request is never attempted.
            if (!await HasInternet())
                return ServiceResult<TResult>.GetErrorResult("No internet");

            // A caller can pass null explicitly for the params array, so it is normalised to an
            // empty array before Contains is used.
            if (allowedStatus == null)
                allowedStatus = new HttpStatusCode[] { };

            // The client is obtained outside the try block, so an exception here reaches the
            // caller instead of becoming an error result.
            var service = await Rest.For<TService>();

            try
            {
                var result = await action(service);
                // Success results carry no message, only the data returned by the request.
                return ServiceResult<TResult>.GetSuccess(null, result);
            }
            catch (Refit.ApiException exception)
            {
                // This branch handles only a 400 that the caller did not allow; it is logged but
                // not reported to Crashes, and its message goes back to the user as is.
                if (!allowedStatus.Contains(HttpStatusCode.BadRequest) &&
                    exception.StatusCode == HttpStatusCode.BadRequest)
                {
                    if (exception.HasContent)
                    {
                        Logs.Error(
                            $"Error: [{exception.StatusCode}] {exception.Uri.AbsoluteUri}: {exception.Content}");

                        var message = string.Empty;
                        try
                        {
                            // If the body is not JSON or lacks "Message", the catch leaves message
                            // empty, giving an error result with an empty message.
                            message = JObject.Parse(exception.Content)["Message"].ToString();
                        }
                        catch (Exception e)
                        {
                            Logs.Error($"Error: {e.Message}");
                        }

                        return ServiceResult<TResult>.GetErrorResult(message);
                    }
                    else
                    {
                        Logs.Error($"Error: [{exception.StatusCode}] {exception.Uri.AbsoluteUri}");
                        return ServiceResult<TResult>.GetErrorResult();
                    }
                }

                // Every other status, and a 400 the caller allowed, is reported to App Center
                // before its message is built.
                Crashes.TrackError(exception);

                if (exception.Content != null)
                {
                    Logs.Error(exception.Content);

                    var errores = new StringBuilder();

                    // Non-JSON content yields no parsed object, so the text falls back to "Error".
                    if (ParseContent(exception.Content) is JContainer responseObject)
                    {
                        // Builds one line per message, for example
                        // {"Message":"Invalid","ModelState":{"Email":["Required"]}} yields
                        // "Invalid" and "Required" on separate lines.
                        var message = responseObject.Value<string>("Message");
                        var validations = responseObject.Value<object>("ModelState") as JContainer;

                        errores.AppendLine(message);

                        if (validations != null)
                            foreach (JProperty prop in validations)
                                if (prop.HasValues)
                                {
                                    // Only the first error of each ModelState field is kept.
                                    var item = prop.Value.FirstOrDefault()?.ToString();
                                    if (!string.IsNullOrEmpty(item))
                                        errores.AppendLine(item);
                                }
                    }

                    return ServiceResult<TResult>.GetErrorResult(
                        string.IsNullOrEmpty(errores.ToString()) ? "Error" : errores.ToString());
                }

                // With no response body, Refit's exception message is the only text available.
                return ServiceResult<TResult>.GetErrorResult(exception.Message);
            }
            catch (Exception e)
            {
                // Any other failure, such as a deserialization error, is reported, logged with its
                // stack trace and returned as an error result.
                Crashes.TrackError(e);
                Logs.Error(e.Message + " \n " + e.StackTrace);
                return ServiceResult<TResult>.GetErrorResult(e.Message);
            }
        }
        
        /// <summary>
        /// To be used when consuming MC
        /// </summary>
        public static async Task<ServiceResult<TResult>> CallProductsMc<TService, TResult>(
            Func<TService, Task<TResult>> action, params HttpStatusCode[] allowedStatus)
        {
            // The connectivity check and null normalisation match Call, so both helpers treat
            // these cases the same way.
            if (!await HasInternet())
                return ServiceResult<TResult>.GetErrorResult("No internet");

            if (allowedStatus == null)
                allowedStatus = new HttpStatusCode[] { };

            // This is the only line that differs from Call: the client comes from
            // Rest.ForMcProducts, so requests go through that factory's configuration.
            var service = await Rest.ForMcProducts<TService>();

            try
            {
                var result = await action(service);
                return ServiceResult<TResult>.GetSuccess(null, result);
            }
            catch (Refit.ApiException exception)
            {
                // Error handling from here on matches Call line for line, including the quiet 400
                // branch and the ModelState message building.
                if (!allowedStatus.Contains(HttpStatusCode.BadRequest) &&
                    exception.StatusCode == HttpStatusCode.BadRequest)
                {
                    if (exception.HasContent)
                    {
                        Logs.Error(
                            $"Error: [{exception.StatusCode}] {exception.Uri.AbsoluteUri}: {exception.Content}");

                        var message = string.Empty;
                        try
                        {
                            message = JObject.Parse(exception.Content)["Message"].ToString();
                        }
                        catch (Exception e)
                        {
                            Logs.Error($"Error: {e.Message}");
                        }

                        return ServiceResult<TResult>.GetErrorResult(message);
                    }
                    else
                    {
                        Logs.Error($"Error: [{exception.StatusCode}] {exception.Uri.AbsoluteUri}");
                        return ServiceResult<TResult>.GetErrorResult();
                    }
                }

                // As in Call, any failure other than a disallowed 400 is reported to App Center
                // before the message is built.
                Crashes.TrackError(exception);

                if (exception.Content != null)
                {
                    Logs.Error(exception.Content);

                    var errores = new StringBuilder();

                    if (ParseContent(exception.Content) is JContainer responseObject)
                    {
                        var message = responseObject.Value<string>("Message");
                        var validations = responseObject.Value<object>("ModelState") as JContainer;

                        errores.AppendLine(message);

                        if (validations != null)
                            foreach (JProperty prop in validations)
                                if (prop.HasValues)
                                {
                                    var item = prop.Value.FirstOrDefault()?.ToString();
                                    if (!string.IsNullOrEmpty(item))
                                        errores.AppendLine(item);
                                }
                    }

                    return ServiceResult<TResult>.GetErrorResult(
                        string.IsNullOrEmpty(errores.ToString()) ? "Error" : errores.ToString());
                }

                // As in Call, a failure with no body returns Refit's exception message.
                return ServiceResult<TResult>.GetErrorResult(exception.Message);
            }
            catch (Exception e)
            {
                // Unexpected exceptions are reported, logged and returned as error results, so a
                // failed request never throws to the caller.
                Crashes.TrackError(e);
                Logs.Error(e.Message + " \n " + e.StackTrace);
                return ServiceResult<TResult>.GetErrorResult(e.Message);
            }
        }
    }
}

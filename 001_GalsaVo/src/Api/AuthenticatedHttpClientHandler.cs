/*
 * Sits under every Refit client built in Rest: it swaps the placeholder Authorization header for a
 * live token, adds Language and BuildVersion headers, and sends through a Polly policy that
 * retries 401 and 5xx responses, logging in again after a 401. It then optionally logs bodies,
 * writes SendServicePay and SendServicePrePay calls to table storage in the background, and keeps
 * the OrderFailure and ForceLogOff flags in TokenStore.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using GalsaVo.Model;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using Microsoft.AppCenter.Crashes;
using Polly;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GalsaVo.Api
{
    public class AuthenticatedHttpClientHandler : HttpClientHandler
    {
        private readonly Func<Task<string>> getToken;

        public AuthenticatedHttpClientHandler(Func<Task<string>> getToken)
        {
            if (getToken == null) throw new ArgumentNullException(nameof(getToken));
            this.getToken = getToken;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var startTime = DateTime.Now;

            // Reset on every request; only a cancelled Order/AddOrders call sets it back to true
            // below.
            await TokenStore.SaveData("OrderFailure", false);

            // Methods marked [Headers("Authorization: Bearer")] arrive with scheme Bearer and no
            // token; unmarked methods carry no header, so they get neither a token nor the
            // re-login below.
            var auth = request.Headers.Authorization;
            if (auth != null)
            {
                var token = await getToken().ConfigureAwait(false);
                request.Headers.Authorization = new AuthenticationHeaderValue(auth.Scheme, token);
            }

            // Falls back to "es" when no language is stored.
            var localization = await TokenStore.GetData<string>("localization") ?? "es";
            request.Headers.TryAddWithoutValidation("Language", localization);
            request.Headers.TryAddWithoutValidation("BuildVersion", VersionTracking.CurrentBuild);
           

            HttpResponseMessage result = null;
            try
            {
                // RetryAsync(3) allows up to four sends. The policy handles only responses, so
                // thrown exceptions such as timeouts go straight to the catch blocks. Example:
                // 401, re-login, 500, 200 returns the 200 after three sends.
                result = await Policy
            .HandleResult<HttpResponseMessage>(r => r.StatusCode == HttpStatusCode.Unauthorized || (int)r.StatusCode >= 500)
            .RetryAsync(3, async (outcome, retryNumber, context) =>
            {
                // any handling e.g. log here or adjust some state
                if (outcome.Result.StatusCode == HttpStatusCode.Unauthorized && auth != null)
                {
                    // On a 401 it logs in again with the email and password stored in TokenStore,
                    // then puts the new token on the same request before the next attempt; a 5xx
                    // is resent unchanged.
                    IUserService service = DependencyService.Resolve<IUserService>();
                    string username = await TokenStore.GetData<string>("email");
                    string password = await TokenStore.GetData<string>("password");
                    await service.Login(username, password);
                    var token = await getToken().ConfigureAwait(false);
                    request.Headers.Authorization = new AuthenticationHeaderValue(auth.Scheme, token);
                }
            })
            .ExecuteAsync(context => base.SendAsync(request, cancellationToken), cancellationToken);

                string requestContet = request.Content != null ? await request.Content?.ReadAsStringAsync() : null; 
                string responseContent = result?.Content != null ? await result.Content?.ReadAsStringAsync() : null;

                if (Configuration.ShowRawRequestAndResponseBody)
                {
                    Logs.Log($"[REQUEST][{request.RequestUri}]", requestContet);
                    // Authorization is filtered out so the token is not written to the log.
                    Logs.Log($"[REQUEST][{request.RequestUri}] Headeres", request.Headers.Where(h => h.Key != "Authorization").ToList());
                    Logs.Log($"[RESPONSE][{request.RequestUri}]", responseContent);
                }

                if (request?.RequestUri.AbsoluteUri?.Contains("SendServicePay") ?? false)
                {
                    // Not awaited, so the response is returned without waiting for the write; the
                    // record holds the URL, the request body, the status and the response body as
                    // JSON.
                    Task.Factory.StartNew(async () =>
                    {
                        await TableStorageLog.SaveLog(new TableLog()
                        {
                            Url = request?.RequestUri.AbsoluteUri,
                            Request = Newtonsoft.Json.JsonConvert.SerializeObject(new { url = request.RequestUri.AbsoluteUri, body = requestContet }),
                            Response = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = (int)result.StatusCode, body = responseContent }),
                        });
                    });
                }

                // Checked separately because "SendServicePrePay" does not contain
                // "SendServicePay", so the first check misses it.
                if (request?.RequestUri.AbsoluteUri?.Contains("SendServicePrePay") ?? false)
                {
                    Task.Factory.StartNew(async () =>
                   {
                       await TableStorageLog.SaveLog(new TableLog()
                       {
                           Url = request?.RequestUri.AbsoluteUri,
                           Request = Newtonsoft.Json.JsonConvert.SerializeObject(new { url = request.RequestUri.AbsoluteUri, body = requestContet }),
                           Response = Newtonsoft.Json.JsonConvert.SerializeObject(new { status = (int)result.StatusCode, body = responseContent }),
                       });
                   });
                }


                // A 401 that outlasts every retry and re-login sets ForceLogOff.
                if (result.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await TokenStore.SaveData("ForceLogOff", true);
                }
            }
            catch(OperationCanceledException ex)
            {
                // HttpClient also reports its timeout as a cancellation, so a timed-out or
                // cancelled order submission sets OrderFailure before the exception is rethrown.
                if (request?.RequestUri.AbsoluteUri?.Contains("Order/AddOrders") ?? false)
                {
                    await TokenStore.SaveData("OrderFailure", true);
                }

                Crashes.TrackError(ex);

                Logs.Error($"[REQUEST][{request.RequestUri}] {ex.Message} \n {ex.StackTrace}");
                throw;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);

                Logs.Error($"[REQUEST][{request.RequestUri}] {ex.Message} \n {ex.StackTrace}");
                // A response exists only if the failure came after sending, for example while
                // reading bodies. Its status becomes 202 Accepted and it is returned after the
                // GenericError alert; with no response the exception is rethrown.
                if (result != null)
                    result.StatusCode = HttpStatusCode.Accepted;
                await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert("Alert", LocalizationResourceManager.Instance["GenericError"], "OK"));
                if (result == null)
                    throw;
            }

            // Reached only when no exception escaped, so failed calls log no time.
            if (Configuration.ShowServiceTimeResponse)
            {
                Logs.ShowTime($"{request.RequestUri} El tiempo de respuesta fue: {DateTime.Now.Subtract(startTime).TotalMilliseconds} ms");
            }

            return result;
        }
    }
}

/*
 * Persists app settings and the session JWT in Xamarin.Essentials SecureStorage under fixed string
 * keys. SaveData serializes any object to JSON and GetData<T> deserializes it. Null is saved as an
 * empty string, and empty or missing entries are read back as default(T). SaveToken stores the raw
 * token under its own key. GetClaim and IsValidToken parse that token with JwtSecurityTokenHandler
 * and block the caller on the storage read.
 */
using GalsaVo.Model.Transport;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Claims;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GalsaVo.Util
{
    public static class TokenStore
    {
        /// <summary>
        /// Storage key under which the raw token is kept.
        /// </summary>
        const string SERVICE_ID = "romatoken";
        public const string FORCE_LOG_OFF = "ForceLogOff";
        public const string LAST_ONLINE_METHOD_SAVED = "LastOnlineMethodSaved";
        public const string DYNAMICLINK_PARAMS_KEY = "deeplinkParams";
        public const string EMAIL_KEY = "email";
        public const string PASSWORD_KEY = "password";
        public const string GALNOVIA = "cardnumber";
        public const string CDSOCard = "CDSOCard";
        public const string LOCALIZATION = "localization";
        public const string LanguageKey = "LanguageKey";
        public const string SKIP_ON_BOARDING = "skipOnBoarding";
        public const string TORVOVEL = "torvoVel";
        public const string ADS_INIT_KEY = "ADS_INIT";
        public const string ORDERS_IN_PROCESS_INIT_KEY = "ORDERS_IN_PROCESS_INIT";
        public const string IS_UPDATE_REQUIRED_KEY = "IS_UPDATE_REQUIRED";
        public const string ACTIVE_CAMPAIGN = "ACTIVE_CAMPAIGN";
        public const string ACTIVE_CAMPAIGN_PRODUCT = "ACTIVE_CAMPAIGN_PRODUCT";


        public const string CHECKOUT_SERVICE_BEGIN = "CheckoutServiceBegin";
        public const string CHECKOUT_SERVICE_END = "CheckoutServiceEnd";
        public const string CHECKOUT_SCHEDULE_ORDER_HOUR = "ScheduleOrderHour";
        internal static string ORDER_RATING_STATUS = "LastOrderInfo";
        public const string ORDER_FAILURE = "OrderFailure";
        public const string USER_SEARCH_HISTORY = "UserSearchHistory";
        public const string FILTER = "FILTER";


        /// <summary>
        /// Removes every entry, including the token. Callers that need some values to survive must
        /// read them first and save them again.
        /// </summary>
        public static void ClearAll() => SecureStorage.RemoveAll();

        /// <summary>
        /// Logs each known key with its value, with the token, password, email and card data masked as "***".
        /// </summary>
        public static async Task GetAllData()
        {
            var entension = new List<string> { SERVICE_ID, FORCE_LOG_OFF, LAST_ONLINE_METHOD_SAVED, DYNAMICLINK_PARAMS_KEY, EMAIL_KEY, PASSWORD_KEY, GALNOVIA, CDSOCard, LOCALIZATION, LanguageKey, SKIP_ON_BOARDING, TORVOVEL, ADS_INIT_KEY, ORDERS_IN_PROCESS_INIT_KEY, IS_UPDATE_REQUIRED_KEY, ACTIVE_CAMPAIGN, ACTIVE_CAMPAIGN_PRODUCT, CHECKOUT_SERVICE_BEGIN, CHECKOUT_SERVICE_END, CHECKOUT_SCHEDULE_ORDER_HOUR, ORDER_RATING_STATUS, ORDER_FAILURE, USER_SEARCH_HISTORY, FILTER };
            foreach (var item in entension)
            {
                var test = await SecureStorage.GetAsync(item);
                Logs.Log("KEY " + item, item == SERVICE_ID || item == PASSWORD_KEY || item == EMAIL_KEY || item == GALNOVIA || item == CDSOCard ? "***" : test);
            }
        }
        public static async Task SaveData(string key, object data)
        {
            // Example: SaveData(LanguageKey, "es") stores the JSON text "es" including its quotes.
            // Reading that key with the untyped GetData therefore returns the quoted JSON, not the
            // bare word.
            await SecureStorage.SetAsync(key, data != null ? Newtonsoft.Json.JsonConvert.SerializeObject(data) : string.Empty);
        }
        public static void RemoveData(string key)
        {
            SecureStorage.Remove(key);
        }
        public static async Task SaveToken(string token)
        {
            await SecureStorage.SetAsync(SERVICE_ID, token);

        }
        public static async Task<string> GetRawToken()
        {
            return await SecureStorage.GetAsync(SERVICE_ID);
        }
        public static async Task<string> GetData(string key)
        {
            return await SecureStorage.GetAsync(key);
        }
        public static async Task<T> GetData<T>(string key)
        {
            var data = await SecureStorage.GetAsync(key);
            // An empty string here is the marker left by SaveData(key, null). For a value type
            // such as TimeSpan it yields zero.
            return string.IsNullOrEmpty(data) ? default(T) : Newtonsoft.Json.JsonConvert.DeserializeObject<T>(data);
        }
        public static string GetClaim(string claim)
        {
            // Blocks the calling thread until the async read finishes.
            var rawtoken = GetRawToken().GetAwaiter().GetResult();
            if (string.IsNullOrEmpty(rawtoken))
                return null;
            var handler = new JwtSecurityTokenHandler();
            // A malformed token throws from ReadJwtToken, and the exception is not caught here. An
            // absent claim returns null.
            var jwt = handler.ReadJwtToken(rawtoken);
            return jwt.Claims.FirstOrDefault(c => c.Type == claim)?.Value;
        }
        public static bool IsValidToken()
        {
            var rawtoken = GetRawToken().GetAwaiter().GetResult();

            if (string.IsNullOrEmpty(rawtoken))
                return false;

            try
            {
                // ReadJwtToken only parses the token and does not check signature or expiry, so
                // any well-formed JWT counts as valid.
                var handler = new JwtSecurityTokenHandler();
                var jsonToken = handler.ReadJwtToken(rawtoken);
                return true;
            }
            catch (ArgumentException)
            {
                // A token that fails to parse is deleted, so later calls return false at the empty
                // check without parsing again.
                SecureStorage.Remove(SERVICE_ID);
            }
            return false;
        }

    }
}

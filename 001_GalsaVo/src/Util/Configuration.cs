/*
 * Holds app-wide settings: static values for service hours, OTP retry limits, rounding and
 * vibration, and per-instance base URLs for the two services that come from environment variables
 * when set.
 */
namespace GalsaVo.Util
{
    using System;
    using Xamarin.Forms;

    public class Configuration
    {
        public static string GoogleApiKey { get; set; } = "YOUR_GOOGLE_API_KEY";

        public static bool ShowServiceTimeResponse = false;
        public static bool ShowRawRequestAndResponseBody = false;
        public static string ServiceBegin = "7:00";
        public static string ServiceEnding = "23:00";

        public static int OTPIntentsToAvoidVerification = 3;
        public static double OTPNextRequest = 180;

        /// <summary>
        /// The constructor takes low, middle and high words, a sign and a scale, so 1 with scale 2
        /// is 0.01.
        /// </summary>
        public static Decimal DefaultRoundDecimal = new Decimal(1, 0, 0, false, 2);

        public static double VibrationTime = 0.1;

        #region endPoints
        /// <summary>
        /// A set environment variable takes precedence over the built-in default, and it is read
        /// each time a Configuration is created.
        /// </summary>
        public string McProductsUrl { get; set; } = Environment.GetEnvironmentVariable("GALSAVO_SEARCH_URL") ?? "https://search.shop.example/";
        public string BaseUrl { get; set; } = Environment.GetEnvironmentVariable("GALSAVO_API_URL") ?? "https://api.shop.example/";
        #endregion endpoints
    }
}

/*
 * Defines the two-letter ISO language codes for English and Spanish as constants.
 */
namespace GalsaVo.Util
{
    public class AlnotroLanguage
    {
        public const string English = "en";
        public const string Spanish = "es";
    }
}

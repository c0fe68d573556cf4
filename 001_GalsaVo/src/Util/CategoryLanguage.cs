/*
 * Converts a product category name given in Spanish or English into the form for the user's stored
 * language. Get lowercases the input and picks a two-entry array, Spanish first and English
 * second. It then reads "LanguageKey" from TokenStore and returns the English entry only when that
 * value is "en".
 */
namespace GalsaVo.Util
{
    using System;
    using Xamarin.Essentials;

    public static class CategoryLanguage
    {
        public static string Get(string input)
        {
            string[] language = new string[] { };

            // Matching ignores case, so "Baby" and "BEBIDAS" both match; a null input throws here
            // before any lookup is made.
            switch (input.ToLower())
            {
                case "medicamentos":
                case "medicine":
                    language = new string[] { "medicamentos", "medicine" };
                    break;
                case "genéricos":
                case "generic medications":
                    language = new string[] { "genéricos", "generic medications" };
                    break;
                case "bebés":
                case "baby":
                    language = new string[] { "bebés", "baby" };
                    break;
                case "higiene y belleza":
                case "personal care":
                    language = new string[] { "higiene y belleza", "personal care" };
                    break;
                case "minisúper":
                case "groceries":
                    language = new string[] { "minisúper", "groceries" };
                    break;
                case "bebidas":
                case "beverages":
                    language = new string[] { "bebidas", "beverages" };
                    break;
                case "estomacales":
                case "digestive health":
                    language = new string[] { "estomacales", "digestive health" };
                    break;
                case "vitamínicos":
                case "wellness":
                    language = new string[] { "vitamínicos", "wellness" };
                    break;
                case "material de curación":
                case "first aid":
                    language = new string[] { "material de curación", "first aid" };
                    break;
                case "ortopedia":
                case "orthopedic supports":
                    language = new string[] { "ortopedia", "orthopedic supports" };
                    break;
                case "cuidado de pies":
                case "foot care":
                    language = new string[] { "cuidado de pies", "foot care" };
                    break;
                case "bienestar sexual":
                case "sexual wellness":
                    language = new string[] { "bienestar sexual", "sexual wellness" };
                    break;
                default:
                    // Names that are not in the table come back unchanged, in their original
                    // casing, for either language; for example "Ofertas" returns "Ofertas".
                    language = new string[] { input, input };
                    break;
            }

            // Waits for the stored language value; when none is stored the null falls back to
            // Spanish.
            string currLeng = TokenStore.GetData<string>("LanguageKey").Result ?? "es";

            // Any value other than exactly "en" gives the Spanish entry; for example "personal
            // care" with "es" stored returns "higiene y belleza".
            return currLeng == "en" ? language[1] : language[0];
        }
    }
}

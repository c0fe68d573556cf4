/*
 * Holds search section titles that are localized once, when the type initializes, so they keep
 * that language after later culture changes. ActiveSubstance is a fixed value that is not
 * localized.
 */
namespace GalsaVo.Util
{
    public static class Search
    {
        public static string Historial = LocalizationResourceManager.Instance["SearchTypeHistory"];
        public static string Sugerencias = LocalizationResourceManager.Instance["SearchTypeSuggestions"];
        public static string Categorias = LocalizationResourceManager.Instance["SearchTypeCategories"];
        public static string Resultados = LocalizationResourceManager.Instance["SearchTypeResults"];

        public static string ActiveSubstance = "SustanciaActiva";
    }
}

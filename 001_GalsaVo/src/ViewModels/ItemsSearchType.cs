/*
 * Lists item search kinds, and None comes first, so it is the default value.
 */
namespace GalsaVo.ViewModels
{
    public enum ItemsSearchType
    {
        None,
        Featured,
        LastShopping,
        TopSales,
        Ranking
    }
}

/*
 * Names the app destinations that a dynamic link can target.
 */
namespace GalsaVo.Model.Transport
{
    public enum DynamicLinkType
    {
        /// <summary>
        /// Unknown is the zero value, so an unset field of this type reads as Unknown.
        /// </summary>
        Unknown,
        Product,
        ProductSearch,
        ProductCategory,
        Events,
        Event,
        GalnoVia,
        Branches,
        Alliances,
        Services,
        Loyalties,
        Prepaid,
        Reminders,
        Categories,
        Ecommerce,
        MyAccount,
        WishList,
        ShoppingCart
    }
}

/*
 * Describes one item inside a product information section; it is visible only when Content is
 * non-empty, and HasIcon likewise depends on IconSource.
 */
namespace GalsaVo.ViewModels
{
    public class ProductItemList
    {
        public string Content { get; set; }
        public string IconSource { get; set; }
        public bool HasIcon => !string.IsNullOrEmpty(IconSource);
        public short Order { get; set; }
        public bool IsVisible => !string.IsNullOrEmpty(Content);
    }
}

/*
 * Describes one titled section of product information, with an optional icon, text and a list of
 * items. Items starts empty rather than null, and the section is visible unless set otherwise.
 */
using System.Collections.Generic;

namespace GalsaVo.ViewModels
{
    public class ProductInformationContent
    {
        public string Title { get; set; }
        public string IconSource { get; set; }
        public bool HasIcon => !string.IsNullOrEmpty(IconSource);
        public string Content { get; set; }
        public List<ProductItemList> Items { get; set; } = new List<ProductItemList>();
        public short Order { get; set; }
        public bool IsVisible { get; set; } = true;
    }
}

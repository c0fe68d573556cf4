/*
 * Holds a product filter's price bounds, brand list and generic-or-patent choice, each available
 * value paired with the user's selected one.
 */
using System.Collections.Generic;

namespace GalsaVo.Model
{
    public class FilterOptions
    {
        public double MinPrice { get; set; }
        public double MaxPrice { get; set; }
        public double SelectedMinPrice { get; set; }
        public double SelectedMaxPrice { get; set; }
        public List<string> Brands { get; set; }
        public string SelectedBrand { get; set; }
        public string GenericOrPatent { get; set; }
        public string SelectedGenericOrPatent { get; set; }
    }
}

/*
 * Backs the filter popup: holds the brand and product-type choices and a FilterOptions object, and
 * stores that object in TokenStore under the "FILTER" key. Saving writes the current Filter as it
 * is. Resetting reads the stored filter back, sets its selections to defaults, assigns it to
 * Filter and writes it again.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using GalsaVo.Model;
using GalsaVo.Util;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class FilterItemsPopupPageViewModel : BaseViewModel
    {
        private List<string> _brands = new List<string>();
        public List<string> Brands
        {
            get => _brands;
            set
            {
                SetProperty(ref _brands, value);
            }
        }


        /// <summary>
        /// The two product-type options are read from the localization manager when the view model
        /// is created, so they use the language active at that moment.
        /// </summary>
        private List<string> _genericOrPatent = new List<string>
        {
            LocalizationResourceManager.Instance["ProductTypeGeneric"],
            LocalizationResourceManager.Instance["ProductTypePatent"]
        };
        public List<string> GenericOrPatent
        {
            get => _genericOrPatent;
            set
            {
                SetProperty(ref _genericOrPatent, value);
            }
        }

        private FilterOptions _filterOptions = new FilterOptions();
        public FilterOptions Filter
        {
            get => _filterOptions;
            set
            {
                SetProperty(ref _filterOptions, value);
            }
        }

        private string _rangeText;
        public string RangeText
        {
            get => _rangeText;
            set
            {
                SetProperty(ref _rangeText, value);
            }
        }

        public ICommand SaveFilter;

        public ICommand ResetFilter;

        public FilterItemsPopupPageViewModel()
        {
            SaveFilter = new Command(async () => await ExecuteSaveFilters());
            ResetFilter = new Command(async () => await ExecuteResetFilter());
        }

        async Task ExecuteSaveFilters()
        {
            await TokenStore.SaveData("FILTER", Filter);
        }

        async Task ExecuteResetFilter()
        {

            var filter = await TokenStore.GetData<FilterOptions>("FILTER");

            // With nothing stored yet there is nothing to reset, so Filter keeps its current value
            // and nothing is written.
            if(filter == null)
            {
                return;
            }

            // Assigning Filter raises the change for the whole object; the field updates below
            // then go to that same stored instance.
            Filter = filter;

            // Sets the price selection to the range 1 through the stored MaxPrice and clears the
            // brand and type selections. For example, a stored MaxPrice of 500 yields a selected
            // range of 1 to 500.
            Filter.SelectedMinPrice = 1;
            Filter.SelectedMaxPrice = filter.MaxPrice;
            Filter.SelectedBrand = string.Empty;
            Filter.SelectedGenericOrPatent = string.Empty;

            await TokenStore.SaveData("FILTER", Filter);
        }
    }
}

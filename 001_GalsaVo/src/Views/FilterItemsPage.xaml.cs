/*
 * Shows a filter screen for price range, brand and generic-or-patent choice, and reports the
 * chosen filter back through caller-supplied callbacks. The constructor starts an async load of
 * any filter saved under "FILTER" and otherwise fills defaults, then sets the slider and pickers
 * from it. Submitting copies the control values into the view model's filter, saves it, broadcasts
 * the active-filter count over MessagingCenter, pops the page and then calls the apply callback.
 * Resetting pops the page, clears the filter, broadcasts zero and calls the reset callback.
 */
using GalsaVo.Model;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterItemsPage : ContentPage
    {
        private int _countOffAppliedFilters = 0;
        private readonly Action<FilterOptions> _applayFilterCallback;
        private readonly Action<FilterOptions> _resetFiltersCallback;
        public FilterItemsPopupPageViewModel _viewModel;
        public FilterItemsPage(int minPrice, int maxPrice, List<string> brands,
            Action<FilterOptions> applyFilterCallback, Action<FilterOptions> resetFiltersCallback)
        {
            _applayFilterCallback = applyFilterCallback;
            _resetFiltersCallback = resetFiltersCallback;
            // The view model is bound before InitializeComponent so the XAML bindings resolve
            // against it when the controls are built.
            BindingContext = _viewModel = new FilterItemsPopupPageViewModel();
            InitializeComponent();
            FillFilter(minPrice, maxPrice, brands);
            Logs.Log("brands", brands);
        }

        public async void OnSubmitFilters(object sender, EventArgs e)
        {
            // The controls are the source of truth at submit time, so the filter is overwritten
            // from them before it is saved and counted.
            _viewModel.Filter.SelectedMinPrice = RangeSliderPrice.LowerValue;
            _viewModel.Filter.SelectedMaxPrice = RangeSliderPrice.UpperValue;
            _viewModel.Filter.SelectedBrand = (string)brandPicker.SelectedItem;
            _viewModel.Filter.SelectedGenericOrPatent = (string)genericOrPatentPicker.SelectedItem;
            _viewModel.SaveFilter.Execute(null);
            CountOffAppliedFilters();
            await ClosePopup();
            // The callback runs only after the page has been popped, so the caller sees the filter
            // once navigation is back on its own page.
            _applayFilterCallback?.Invoke(_viewModel.Filter);
        }

        public async void OnSubmitResetFilters(object sender, EventArgs e)
        {
            // Unlike submit, the page is popped before the filter is cleared.
            await ClosePopup();
            _viewModel.ResetFilter.Execute(null);
            // All filters are cleared, so the count sent after the reset is zero.
            _countOffAppliedFilters = 0;
            MessagingCenter.Send(this, "UpdateFilterCount", _countOffAppliedFilters);
            _resetFiltersCallback?.Invoke(_viewModel.Filter);
        }

        private async Task ClosePopup()
        {
            await Navigation.PopAsync();
        }

        private void RangeSlider_ValueChanged(object sender, EventArgs e)
        {
            // The "c" format renders both ends in the current culture's currency.
            _viewModel.RangeText = $"{RangeSliderPrice.LowerValue:c} a {RangeSliderPrice.UpperValue:c}".ToString();
            OnPropertyChanged("RangeText");
        }

        private void CountOffAppliedFilters()
        {
            _countOffAppliedFilters = 0;
            // Either end of the price range moving away from its bound counts as one filter. For
            // example, with a maximum of 800, a selected range of 1 to 500, brand "X" and an empty
            // type give a count of 2.
            if(_viewModel.Filter.MinPrice != _viewModel.Filter.SelectedMinPrice || _viewModel.Filter.MaxPrice != _viewModel.Filter.SelectedMaxPrice)
            {
                _countOffAppliedFilters++;
            }
            if (!String.IsNullOrEmpty(_viewModel.Filter.SelectedBrand))
            {
                _countOffAppliedFilters++;
            }
            if (!String.IsNullOrEmpty(_viewModel.Filter.SelectedGenericOrPatent))
            {
                _countOffAppliedFilters++;
            }
            MessagingCenter.Send(this, "UpdateFilterCount", _countOffAppliedFilters );
        }

        private async void  FillFilter(int minPrice, int maxPrice, List<string> brands)
        {
           // FillFilter is async void and runs on from here after the constructor returns, so the
           // applied filters are counted at the end of this method, once the filter is loaded.
           var filter = await TokenStore.GetData<FilterOptions>("FILTER");
            // A saved filter replaces the defaults whole, including its own MaxPrice and brand
            // list, so maxPrice and brands are used only when nothing was saved.
            if (filter != null)
            {
                _viewModel.Filter = filter;
            }
            else
            {
                // se inician variables
                _viewModel.Filter.MinPrice = 1;
                _viewModel.Filter.MaxPrice = maxPrice;
                _viewModel.Filter.SelectedMinPrice = 1;
                _viewModel.Filter.SelectedMaxPrice = maxPrice;
                _viewModel.Filter.Brands = brands;
                _viewModel.Filter.SelectedBrand = String.Empty;
                _viewModel.Filter.SelectedGenericOrPatent = String.Empty;
            }

            //se inicia slider
            RangeSliderPrice.MinimumValue = 1;
            // The slider's range comes from the filter, so a saved filter keeps the range it was
            // saved with.
            RangeSliderPrice.MaximumValue = _viewModel.Filter.MaxPrice;
            RangeSliderPrice.LowerValue = _viewModel.Filter.SelectedMinPrice;
            RangeSliderPrice.UpperValue = _viewModel.Filter.SelectedMaxPrice;
            _viewModel.RangeText = $"{RangeSliderPrice.LowerValue:c} a {RangeSliderPrice.UpperValue:c}".ToString();
            OnPropertyChanged("RangeText");

            // se inicia picker
            _viewModel.Brands = _viewModel.Filter.Brands;
            // Empty strings are selected when no brand or type has been chosen; the counting step
            // treats empty as not applied.
            brandPicker.SelectedItem = _viewModel.Filter.SelectedBrand;
            genericOrPatentPicker.SelectedItem = _viewModel.Filter.SelectedGenericOrPatent;
            CountOffAppliedFilters();
        }
    }
}

/*
 * Shows a product's details from a view model held in the binding context; on appearing it drops
 * image entries naming the placeholder file, and selecting an item opens a modal filter popup with
 * the view model's attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalsaVo.Converters;
using GalsaVo.ViewModels;
using GalsaVo.Util;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;
using CarouselView.FormsPlugin.Abstractions;
using Xamarin.Essentials;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDetailPage : ContentPage
    {
        /// <summary>
        /// A binding context of any other type throws on this cast.
        /// </summary>
        private ProductDetailViewModel _viewModel => (ProductDetailViewModel)BindingContext;

        public ProductDetailPage()
        {
            InitializeComponent();
        }

        private void OnItemSelected(object sender, EventArgs e)
        {
            this.Navigation.PushModalAsync(new ProductSearchFilterPopupPage(_viewModel.GetAttributes()));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            OnlyValidProductImages();
        }

        private void OnlyValidProductImages()
        {
            // Matches are gathered before removal because changing the list during its enumeration
            // throws; the test is a case-sensitive substring check.
            var imagesToRemove = new List<string>();

            foreach (var image in _viewModel.ProductImages)
            {
                if (image.Contains("NoDisponible.jpg"))
                {
                    imagesToRemove.Add(image);
                }
            }

            foreach (var image in imagesToRemove)
            {
                _viewModel.ProductImages.Remove(image);
            }
        }
    
    }
}

/*
 * Shows one image in a popup: the constructor wraps the image source string in a small view model
 * and makes it the binding context, and the close handler awaits
 * TabNavigation.ClosePopupNavigationInstances.
 */
using System;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Rg.Plugins.Popup.Pages;

namespace GalsaVo.Views
{
    public class ProductDetailImageZoomViewModel : BaseViewModel
    {
        #region Properties
        string _image;
        public string Image
        {
            get => _image;
            set { SetProperty(ref _image, value); }
        }
        #endregion
        #region Methods
        public ProductDetailImageZoomViewModel(string imageSource)
        {
            Image = imageSource;
        }
        #endregion
    }   //class ProductDetailImageZoomViewModel

    public partial class ProductDetailImageZoomPopupPage : PopupPage
    {
        #region Fields
        public ProductDetailImageZoomViewModel _vm;
        #endregion
        #region Methods
        public ProductDetailImageZoomPopupPage(string imageSoruce)
        {
            InitializeComponent();
            var vm = new ProductDetailImageZoomViewModel(imageSoruce);

            // The same instance is both stored in _vm and bound, so code reading _vm sees what the
            // page displays.
            BindingContext = _vm = vm;
        }
        /// <summary>
        /// It is async void so it can serve as an event handler.
        /// </summary>
        async void OnCloseButtonTapped(object sender, EventArgs e)
        {
            await TabNavigation.ClosePopupNavigationInstances();
        }
        #endregion
    }
}

/*
 * Shows the products that need a prescription through a view model bound to the page, and lets the
 * user close every open popup or close them and open the picture-taking page modally, handing over
 * the stored picture view model and callback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalsaVo.Model;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequirePrescriptionPopupPage
    {
        private RequirePrescriptionViewModel _viewModel;
        private System.Action<TakePictureViewModel> _callback;
        private TakePictureViewModel _takePictureView;
        /// <summary>
        /// The picture view model and callback are only kept here so they can be passed on to the
        /// TakePicture page when the user taps.
        /// </summary>
        public RequirePrescriptionPopupPage(TakePictureViewModel takePictureViewModel, System.Action<TakePictureViewModel> callback, List<Product> products)
        {
            InitializeComponent();
            BindingContext = _viewModel = new RequirePrescriptionViewModel(products);
            _takePictureView = takePictureViewModel;
            _callback = callback;
        }

        public async void OnCloseButtonTapped(object sender, EventArgs e)
        {
            await CloseAllPopup();
        }

        /// <summary>
        /// PopAllAsync clears the whole popup stack, not just this page.
        /// </summary>
        async Task CloseAllPopup()
        {
            await PopupNavigation.Instance.PopAllAsync();
        }

        async void ContinueButton_Clicked(object sender, EventArgs e)
        {
            await CloseAllPopup();
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await CloseAllPopup();
            // The popups are closed first, so the picture page is pushed with no popup left on the
            // stack.
            await TabNavigation.TabbedPage.Navigation.PushModalAsync(new TakePicture(_takePictureView, _callback));
        }
    }
}

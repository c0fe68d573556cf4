/*
 * Shows an onboarding carousel of five localized video slides, then leaves it for the main page.
 * The constructor binds a page view model, blocks for two seconds and builds the slide array.
 * OnAppearing then creates a horizontal carousel over that array, adds it to the grid and checks a
 * stored update flag, showing a forced-upgrade popup when the flag is set. Selecting a slide
 * starts its animation if the slide supports one. Both the skip and close buttons record the skip
 * in TokenStore before replacing the application's main page.
 */
using System;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using GalsaVo.Views.OnBoarding;
using CarouselView.FormsPlugin.Abstractions;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Core;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;

namespace GalsaVo.Views
{
    public partial class OnBoardingPage : ContentPage
    {
        /// <summary>
        /// Slides in carousel order, so an index here matches the position passed to
        /// OnCarouselPositionSelected; stays null if building them throws.
        /// </summary>
        View[] _views;
        private OnBordingViewModel _vm;
        private CarouselViewControl carrousel;

        public OnBoardingPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            // Each slide copies BackgroundColor and LabelsColor from this view model, so it must
            // exist before the slides are built.
            this.BindingContext = _vm = new OnBordingViewModel();
            // Blocks the calling thread for two seconds before the slides are created.
            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(2));
            // The slides are built here, so _views is set before the page appears.
            try
            {
                // Each slide gets its own view model: iOS plays the file through MediaSource,
                // while Android gets an ms-appx URI to the same file.
                _views = new View[] {
                    new OnBoardingMovieView(new OnBordingViewModel { Description = LocalizationResourceManager.Instance["Onboarding_ProductDetails"], BackgroundColor = _vm.BackgroundColor, LabelsColor=_vm.LabelsColor, SourceType= OnBoardingViewType.Local, SourceIOS=MediaSource.FromFile("ob_detalleproducto_display_min.mp4"), SourceAndroid="ms-appx:///ob_detalleproducto_display_min.mp4"}),
                    new OnBoardingMovieView(new OnBordingViewModel { Description = LocalizationResourceManager.Instance["Onboarding_ProductDetails_MoreInfo"], BackgroundColor = _vm.BackgroundColor, LabelsColor=_vm.LabelsColor, SourceType= OnBoardingViewType.Local, SourceIOS=MediaSource.FromFile("ob_informacion_producto_transparente_min.mp4"), SourceAndroid="ms-appx:///ob_informacion_producto_transparente_min.mp4"}),
                    new OnBoardingMovieView(new OnBordingViewModel { Description = LocalizationResourceManager.Instance["Onboarding_ProductDetails_ActiveSubstance"], BackgroundColor = _vm.BackgroundColor, LabelsColor=_vm.LabelsColor, SourceType= OnBoardingViewType.Local, SourceIOS=MediaSource.FromFile("ob_detalleproducto_sustanciaactiva_min.mp4"), SourceAndroid="ms-appx:///ob_detalleproducto_sustanciaactiva_min.mp4"}),
                    new OnBoardingMovieView(new OnBordingViewModel { Description = LocalizationResourceManager.Instance["Onboarding_Search"], BackgroundColor = _vm.BackgroundColor, LabelsColor=_vm.LabelsColor, SourceType= OnBoardingViewType.Local, SourceIOS=MediaSource.FromFile("ob_buscador_min.mp4"), SourceAndroid="ms-appx:///ob_buscador_min.mp4"}),
                    new OnBoardingMovieView(new OnBordingViewModel { Description = LocalizationResourceManager.Instance["Onboarding_filters"], BackgroundColor = _vm.BackgroundColor, LabelsColor=_vm.LabelsColor, SourceType= OnBoardingViewType.Local, SourceIOS=MediaSource.FromFile("ob_buscador_filtros_min.mp4"), SourceAndroid="ms-appx:///ob_buscador_filtros_min.mp4"})
                };
            }
            catch (Exception ex)
            {
                // Failures are logged and reported to App Center, which leaves _views null and the
                // carousel with no items.
                Logs.Exception(ex);
                Crashes.TrackError(ex);
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // A new carousel is built on every appearance because OnDisappearing detaches the
            // items from the previous one.
            carrousel = new CarouselViewControl
            {
                Orientation = CarouselViewOrientation.Horizontal,
                ShowIndicators = true,
                CurrentPageIndicatorTintColor = (Color)Application.Current.Resources["MediumBlue"],
                HorizontalIndicatorsPosition = HorizontalIndicatorsPosition.Bottom,
                IndicatorsTintColor = Color.LightGray,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            carrousel.PositionSelected += OnCarouselPositionSelected;
            carrousel.ItemsSource = _views;
            // Placed in column 0, row 1 of the grid.
            GridContainer.Children.Add(carrousel, 0, 1);
            // When the stored flag is true, the upgrade popup is pushed with animation; otherwise
            // the false value just read is written back under the same key.
            var _isUpdateRequired = await TokenStore.GetData<bool>("IS_UPDATE_REQUIRED");
            if (_isUpdateRequired)
            {
                await PopupNavigation.Instance.PushAsync(new ForceUpgradePopupPage(), true);
            }
            else
            {
                await TokenStore.SaveData("IS_UPDATE_REQUIRED", _isUpdateRequired);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            carrousel.ItemsSource = null;
        }

        private void OnCarouselPositionSelected(object sender, CarouselView.FormsPlugin.Abstractions.PositionSelectedEventArgs e)
        {
            try
            {
                // For example, swiping to the third slide gives NewValue 2, so the
                // active-substance video view is animated if it implements IAnimatedView. A null
                // _views or an out-of-range index throws and is only logged.
                if (_views[e.NewValue] is IAnimatedView animatedView)
                {
                    animatedView.StartAnimation();
                }
            }
            catch (Exception ex)
            {
                Logs.Exception(ex);
            }
        }

        private void SkipOnBoarding_Clicked(object sender, EventArgs e)
        {
            SkipOnBoarding();
        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            SkipOnBoarding();
        }

        /// <summary>
        /// Both buttons share this path. The skip flag is awaited before MainPage is replaced, so
        /// the flag is stored before onboarding is left.
        /// </summary>
        private async void SkipOnBoarding()
        {
            Vibration.Vibrate(TimeSpan.FromSeconds(Configuration.VibrationTime));
            await TokenStore.SaveData("skipOnBoarding", true);
            Application.Current.MainPage = new MainMasterDetailPage();
        }
    }
}

/*
 * Shows one onboarding page as an auto-playing, looping video above a description label. The
 * model-based constructor builds the MediaElement on the main thread, chooses its source from the
 * model's source type and the platform, puts it in the first grid cell and sets the label's text
 * and colour. Any failure there is logged and reported to App Center Crashes instead of
 * propagating, and on Android playback is also started explicitly once the media opens.
 */
using System;
using GalsaVo.Converters;
using GalsaVo.ViewModels;
using Xamarin.CommunityToolkit.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using GalsaVo.Util;
using Microsoft.AppCenter.Crashes;

namespace GalsaVo.Views.OnBoarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnBoardingMovieView : ContentView, IAnimatedView
    {
        /// <summary>
        /// Created inside the main-thread callback, so it stays null until that callback runs; the
        /// MediaOpened handler checks for that.
        /// </summary>
        MediaElement onboardingVideo;

        /// <summary>
        ///   Initializes the view using its own layout.
        /// </summary>
        public OnBoardingMovieView()
        {
            InitializeComponent();
        }

        /// <summary>
        ///   Initializes the view using a model as a base.
        /// </summary>
        /// <param name="model">An item model that the view should represent.</param>
        public OnBoardingMovieView(OnBordingViewModel model)
        {
            InitializeComponent();

            // The element is built later on the main thread rather than in the constructor body,
            // so it is not yet in the grid when the constructor returns.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // On iOS a bundled blank clip is the initial source; other platforms start
                    // with no source until the switch below assigns one.
                    onboardingVideo = new MediaElement()
                    {
                        BackgroundColor = model.BackgroundColor,
                        AutoPlay = true,
                        IsLooping = true,
                        KeepScreenOn = true,
                        ShowsPlaybackControls = false,
                        Source = DeviceInfo.Platform == DevicePlatform.iOS ? Xamarin.CommunityToolkit.Core.MediaSource.FromFile("blank.m4v") : null,
                    };

                    if (DeviceInfo.Platform == DevicePlatform.Android)
                    {
                        // Converts the display height from pixels to device-independent units and
                        // subtracts the label: 2400 px at density 3 gives 800, and a 100-unit
                        // label leaves 700.
                        onboardingVideo.HeightRequest = DeviceDisplay.MainDisplayInfo.Height/DeviceDisplay.MainDisplayInfo.Density - OnboardingText.Height ;
                        onboardingVideo.MediaOpened += OnboardingVideo_MediaOpened;
                    }

                    switch (model.SourceType)
                    {
                        case OnBoardingViewType.Url:
                            onboardingVideo.Source = model.SourceUrl;
                            break;
                        // Local sources are chosen per platform; on a platform other than iOS or
                        // Android, Source keeps the value set above.
                        case OnBoardingViewType.Local:
                            if (DeviceInfo.Platform == DevicePlatform.iOS)
                            {
                                onboardingVideo.Source = model.SourceIOS;
                            }
                            if (DeviceInfo.Platform == DevicePlatform.Android)
                            {
                                onboardingVideo.Source = model.SourceAndroid;
                            }
                            break;
                        default:
                            break;
                    }

                    OnBoardingGrid.Children.Add(onboardingVideo, 0, 0);

                    OnboardingText.Text = model.Description;
                    OnboardingText.TextColor = model.LabelsColor;
                }
                catch (Exception ex)
                {
                    Logs.Exception(ex);
                    Crashes.TrackError(ex);
                }
            });
        }


        /// <summary>
        /// Subscribed only on Android; Play is posted to the main thread, where the element is
        /// created and added to the grid.
        /// </summary>
        void OnboardingVideo_MediaOpened(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(()=>{
                if (onboardingVideo != null)
                {
                    onboardingVideo.Play();
                }
            });
        }

        public void StartAnimation()
        {
        }
    }
}

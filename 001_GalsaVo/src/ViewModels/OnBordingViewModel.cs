/*
 * Describes one onboarding slide: a media source per platform or a URL, the kind of view to show,
 * a description and colours. BackgroundColor is read from the application's OnBoardingBackground
 * resource at construction, which throws if that key is absent.
 */
using GalsaVo.Util;
using Xamarin.CommunityToolkit.Core;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class OnBordingViewModel
    {
        public string SourceAndroid { get; set; }

        public MediaSource SourceIOS { get; set; }

        public string SourceUrl { get; set; }

        public OnBoardingViewType SourceType { get; set; }

        public string Description { get; set; }

        public Color BackgroundColor { get; set; } = (Color)Application.Current.Resources["OnBoardingBackground"];

        public Color LabelsColor { get; set; } = Color.White;

        public OnBordingViewModel() { }
    }
}

/*
 * Fills one onboarding page from a view model (animation source, background, description text and
 * its colour), while the parameterless constructor only loads the layout.
 */
using GalsaVo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace GalsaVo.Views.OnBoarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnBoardingAnimationView : ContentView, IAnimatedView
    {
        public OnBoardingAnimationView()
        {
            InitializeComponent();
        }

        public OnBoardingAnimationView(OnBordingViewModel model)
        {
            InitializeComponent();

            // Only the Lottify source type uses the model's SourceAndroid file; any other type
            // shows "preload.json" instead.
            OnboardingSource.Animation = model.SourceType == OnBoardingViewType.Lottify ? model.SourceAndroid : "preload.json";

            Background = model.BackgroundColor;

            OnboardingText.Text = model.Description;

            OnboardingText.TextColor = model.LabelsColor;
        }

        public void StartAnimation()
        {
        }
    }
}

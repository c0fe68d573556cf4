/*
 * Shows an onboarding page with a single image; StartAnimation is empty, so it meets IAnimatedView
 * without animating.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views.OnBoarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnBoardingImageView : ContentView, IAnimatedView
    {
        public OnBoardingImageView(string image)
        {
            InitializeComponent();

            // A null or empty path skips the assignment and leaves the image source as the layout
            // defines it.
            if (!string.IsNullOrEmpty(image))
            {
                ImageSource.Source = image;
            }
        }
        public void StartAnimation()
        {
        }
    }
}

/*
 * Backs a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoyaltyPlanPage : ContentPage
    {
        public LoyaltyPlanPage()
        {
            // Loads the XAML layout; named elements exist only after this call.
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SimulatorPage : ContentPage
    {
		public SimulatorPage ()
		{
			// Builds the XAML-defined controls for this page.
			InitializeComponent ();
		}
    }
}

/*
 * Code-behind for a page whose XAML is compiled at build time and loaded on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalsaVo.ViewModels;
using GalsaVo.Util;
using GalsaVo.Controls;

namespace GalsaVo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserPage : ContentPage
    {
		public UserPage ()
		{
			// Named XAML elements stay null until this call builds them.
			InitializeComponent ();
		}
	}
}

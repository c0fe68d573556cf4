/*
 * Code-behind for a compiled XAML page whose constructor only builds the controls declared in its
 * markup.
 */
using GalsaVo.Controls;
using GalsaVo.ViewModels;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalsaVo.Util;

namespace GalsaVo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RequestGalnoViaPage : ContentPage
	{
		public RequestGalnoViaPage ()
		{
			InitializeComponent();
		}
	}
}

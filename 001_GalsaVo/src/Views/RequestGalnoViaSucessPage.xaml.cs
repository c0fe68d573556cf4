/*
 * Page that runs an optional callback once when built; its tap handler returns the tabbed page's
 * navigation to the root, then opens a GalnoViaPage.
 */
using System;
using GalsaVo.Util;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RequestGalnoViaSucessPage : ContentPage
	{
		public RequestGalnoViaSucessPage (Action callback)
		{
			InitializeComponent ();
			callback?.Invoke ();
		}

		async void GotoGalnoVia_Tapped (object sender, EventArgs e)
		{
			// Popping first leaves the new page directly above the root rather than above this
			// page.
			await TabNavigation.TabbedPage.Navigation.PopToRootAsync ();
			await TabNavigation.TabbedPage.Navigation.PushAsync (new GalnoViaPage ());
		}
	}
}

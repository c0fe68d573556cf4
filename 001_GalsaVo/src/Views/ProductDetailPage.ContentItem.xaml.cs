/*
 * Builds a margined stack holding a justified label bound to the inherited binding context's
 * Content, colored from a resource looked up on the page before the application.
 */
using GalsaVo.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace GalsaVo.Views
{
	public partial class ProductDetailPage : ContentPage
	{
		private View CreateContentItemView()
		{
			var layout = new StackLayout
			{
				Margin = new Thickness(10, 0, 10, 0),
				Padding = new Thickness(0),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};

			var label = new LabelJustifyText
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				FontSize = 14,
				TextColor = (Color)FindStaticResource("Gray")
			};
			// The path resolves against whatever BindingContext this view inherits.
			label.SetBinding(Label.TextProperty, "Content");

			layout.Children.Add(label);
			return layout;
		}

		private object FindStaticResource(string key)
		{
			// A page-level entry shadows an application-level one with the same key.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;

			return Application.Current.Resources[key];
		}
	}
}

/*
 * Builds a page whose option rows come from a template made in code: each row is a gray,
 * vertically centered label bound to the item's Content, held in an indented stack inside a
 * ViewCell. The label color is looked up in the page's resources first, then the application's,
 * with the default color as the fallback.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalsaVo.ViewModels;
using GalsaVo.Models;
using FFImageLoading.Forms;
using GalsaVo.Controls;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDetailPage : ContentPage
    {
        public ProductDetailPage()
        {
            InitializeComponent();
        }

        private DataTemplate CreateOptionContentTemplate()
        {
            // The factory runs for each created cell, so every row gets its own label and layout.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    TextColor = GetColorResource("Gray"),
                    FontSize = 14,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The path resolves against each row's binding context, so row items need a
                // Content property.
                label.SetBinding(Label.TextProperty, "Content");

                var layout = new StackLayout
                {
                    Margin = new Thickness(10, 4, 0, 4),
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                layout.Children.Add(label);

                return new ViewCell { View = layout };
            });
        }

        private Color GetColorResource(string key)
        {
            // Page resources win over application resources with the same key, and a value that is
            // not a Color is skipped rather than cast.
            if (Resources != null && Resources.TryGetValue(key, out var value) && value is Color pageColor)
                return pageColor;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value) && value is Color appColor)
                return appColor;
            // Reached when neither dictionary holds a Color under the key, such as an undefined
            // "Gray", so the label keeps the default color.
            return Color.Default;
        }
    }
}

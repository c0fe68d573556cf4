/*
 * Builds in code the view for one collapsible product section: an Expander whose header grid shows
 * a bound icon, a bold bound title and an arrow that switches from down to up while expanded. The
 * expander starts collapsed and animates both ways over 500 ms. Its body is not built here; a
 * DataTemplate calls CreateSectionContentTemplate, which delegates to CreateContentItemView,
 * whenever that template is instantiated. The header bindings resolve against the section's
 * binding context and need IconSource and Title properties on it.
 */
using GalsaVo.Services;
using GalsaVo.Util;
using Newtonsoft.Json;
using Plugin.Messaging;
using Refit;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    public partial class ProductDetailPage : ContentPage
    {
        /// <summary>
        /// Each call builds a new expander with its own header views, so no view instance is shared
        /// between sections.
        /// </summary>
        private object CreateSectionTemplate()
        {
            var expander = new Expander
            {
                ExpandAnimationEasing = Easing.CubicIn,
                ExpandAnimationLength = 500u,
                CollapseAnimationEasing = Easing.CubicOut,
                CollapseAnimationLength = 500u,
                Margin = new Thickness(0d),
                IsExpanded = false
            };

            var header = new Grid
            {
                BackgroundColor = (Color)Application.Current.Resources["GrisSistema"],
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(4d, 6d)
            };
            // Column 0 is fixed at 25 units for the icon, and the two star columns split the
            // remaining width evenly between the title and the arrow.
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25d) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var icon = new Image
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 24d
            };
            icon.SetBinding(Image.SourceProperty, new Binding("IconSource"));
            Grid.SetColumn(icon, 0);
            header.Children.Add(icon);

            var title = new Label
            {
                FontFamily = "Arial",
                VerticalOptions = LayoutOptions.Center,
                TextColor = (Color)Application.Current.Resources["BrandBlue"],
                FontSize = 16d,
                FontAttributes = FontAttributes.Bold
            };
            title.SetBinding(Label.TextProperty, new Binding("Title"));
            Grid.SetColumn(title, 1);
            header.Children.Add(title);

            var arrow = new Image
            {
                Source = ImageSource.FromFile("icon_arrow_down.png"),
                HeightRequest = 20d,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            // The binding walks up the visual tree to the nearest Expander. Value is the string
            // "True", which is matched against the boolean IsExpanded. When the match ends, the
            // setter is removed and the down arrow shows again.
            var expandedTrigger = new DataTrigger(typeof(Image))
            {
                Binding = new Binding("IsExpanded", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(Expander))),
                Value = "True"
            };
            expandedTrigger.Setters.Add(new Setter
            {
                Property = Image.SourceProperty,
                Value = ImageSource.FromFile("icon_arrow_up.png")
            });
            arrow.Triggers.Add(expandedTrigger);
            Grid.SetColumn(arrow, 2);
            header.Children.Add(arrow);

            expander.Header = header;
            // The body is created only when the template is instantiated, not while the header is
            // built.
            expander.ContentTemplate = new DataTemplate(CreateSectionContentTemplate);

            return expander;
        }

        private object CreateSectionContentTemplate() => CreateContentItemView();
    }
}

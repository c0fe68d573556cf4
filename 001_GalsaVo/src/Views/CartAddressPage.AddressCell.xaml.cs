/*
 * Builds, in code, the view for one address row of a list: a cell with no background that holds a
 * rounded, shadowed and bordered card. The card's two-column grid shows an icon beside the bound
 * Alias and Full texts. LoadDataTemplate creates the controls from the outside in and resolves
 * screen-size and static-resource values through ProvideValue. ProvideValue gives each extension
 * the chain of targets from the control up to the cell, followed by parentValues, so parentValues
 * must be set before LoadDataTemplate runs. CreateNamespaceResolver supplies the prefix map that
 * each type resolver uses.
 */
using System;
using System.Reflection;
using GalsaVo.Controls;
using OnScreenSizeMarkup.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace GalsaVo.Views
{
    public partial class CartAddressPage : ContentPage
    {
        private sealed partial class bf
        {
            // The parents the cell's markup values resolve against, after the cell itself: the list and the page.
            internal object[] parentValues;

            /// <summary>
            /// Each call returns a new cell, so every row gets its own control tree and name scope.
            /// None of the bindings is given a source, so they take the row's binding context.
            /// </summary>
            internal object LoadDataTemplate()
            {
                NoBackgroundViewCell cell = new NoBackgroundViewCell();
                // The name scope is attached to the cell and passed to every ProvideValue call, so
                // name references resolve within this one cell.
                NameScope nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);

                PancakeView card = new PancakeView();
                // The card's colour follows the item's Background property rather than a fixed
                // value.
                card.SetBinding(VisualElement.BackgroundColorProperty, "Background");
                card.Margin = new Thickness(10.0, 10.0, 10.0, 2.0);
                card.SetValue(PancakeView.CornerRadiusProperty, new CornerRadius(8.0));

                DropShadow shadow = new DropShadow();
                shadow.SetValue(DropShadow.ColorProperty, new Color(0.4588235318660736, 0.45098039507865906, 0.45098039507865906, 1.0));
                shadow.SetValue(DropShadow.BlurRadiusProperty, 4f);
                shadow.SetValue(DropShadow.OffsetProperty, new Point(4.0, 4.0));
                card.SetValue(PancakeView.ShadowProperty, shadow);

                Border border = new Border();
                // The border is drawn outside the card's edge, so it does not reduce the space
                // inside the card.
                border.SetValue(Border.ThicknessProperty, 1);
                border.SetValue(Border.ColorProperty, new Color(0.8627451062202454, 0.8627451062202454, 0.8627451062202454, 1.0));
                border.SetValue(Border.DrawingStyleProperty, BorderDrawingStyle.Outside);
                card.SetValue(PancakeView.BorderProperty, border);

                Grid grid = new Grid();
                // The first column is fixed at 25 units for the icon. The second column keeps the
                // default star width and takes whatever space is left.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25.0) });
                grid.ColumnDefinitions.Add(new ColumnDefinition());

                StackLayout iconLayout = new StackLayout
                {
                    Margin = new Thickness(10.0, 8.0, 0.0, 0.0),
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(iconLayout, 0);

                Label iconLabel = new Label
                {
                    Text = "\uF59F",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // The targets are listed innermost first: label, layout, grid, card, cell. A
                // resource lookup therefore starts at the label and works outward, then continues
                // into parentValues. OnScreenSize chooses Small on small screens and DefaultSize
                // otherwise, and the cast expects a double back.
                iconLabel.FontSize = (double)ProvideValue(new OnScreenSize { Small = "12", DefaultSize = "15" }, Label.FontSizeProperty, nameScope, 61, 113, iconLabel, iconLayout, grid, card, cell);
                iconLabel.TextColor = (Color)ProvideValue(new StaticResourceExtension { Key = "LightBlue" }, Label.TextColorProperty, nameScope, 61, 175, iconLabel, iconLayout, grid, card, cell);
                iconLabel.FontFamily = (string)ProvideValue(new StaticResourceExtension { Key = "FontAwesomeSolid" }, Label.FontFamilyProperty, nameScope, 61, 266, iconLabel, iconLayout, grid, card, cell);
                iconLayout.Children.Add(iconLabel);
                grid.Children.Add(iconLayout);

                StackLayout detailsLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    Spacing = 0.0,
                    Margin = new Thickness(0.0, 5.0, 0.0, 0.0)
                };
                Grid.SetColumn(detailsLayout, 1);

                Label aliasLabel = new Label();
                aliasLabel.SetBinding(Label.TextProperty, "Alias");
                aliasLabel.TextColor = (Color)ProvideValue(new StaticResourceExtension { Key = "LightBlue" }, Label.TextColorProperty, nameScope, 65, 79, aliasLabel, detailsLayout, grid, card, cell);
                aliasLabel.HorizontalTextAlignment = TextAlignment.Start;
                aliasLabel.LineBreakMode = LineBreakMode.WordWrap;
                // The style is a dynamic resource, so the label follows any later change to that
                // resource. Values set directly on the label, such as the colour and font size,
                // take precedence over the style's setters.
                aliasLabel.SetDynamicResource(VisualElement.StyleProperty, "ListItemTextStyle");
                aliasLabel.FontSize = (double)ProvideValue(new OnScreenSize { Small = "15", DefaultSize = "18" }, Label.FontSizeProperty, nameScope, 65, 219, aliasLabel, detailsLayout, grid, card, cell);
                aliasLabel.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
                detailsLayout.Children.Add(aliasLabel);

                Label fullLabel = new Label();
                fullLabel.SetBinding(Label.TextProperty, "Full");
                fullLabel.TextColor = (Color)ProvideValue(new StaticResourceExtension { Key = "BrandBlue" }, Label.TextColorProperty, nameScope, 66, 78, fullLabel, detailsLayout, grid, card, cell);
                fullLabel.HorizontalTextAlignment = TextAlignment.Start;
                fullLabel.FontSize = (double)ProvideValue(new OnScreenSize { Small = "12", DefaultSize = "15" }, Label.FontSizeProperty, nameScope, 66, 149, fullLabel, detailsLayout, grid, card, cell);
                fullLabel.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
                detailsLayout.Children.Add(fullLabel);
                grid.Children.Add(detailsLayout);

                // The card receives its content only after the grid is complete, and the cell then
                // shows the card as its view.
                card.Content = grid;
                cell.View = card;
                return cell;
            }

            private object ProvideValue(IMarkupExtension extension, BindableProperty property, INameScope nameScope, int line, int position, params object[] targets)
            {
                // Merges the targets and the parents into one array, targets first. For example,
                // five targets and two parents give seven entries: the targets at 0–4 and the
                // parents at 5–6. A null parentValues fails here.
                object[] values = new object[targets.Length + parentValues.Length];
                Array.Copy(targets, 0, values, 0, targets.Length);
                Array.Copy(parentValues, 0, values, targets.Length, parentValues.Length);

                XamlServiceProvider serviceProvider = new XamlServiceProvider();
                // One provider is registered for both services, so an extension can read its
                // target object and property and can also look up names in the cell's scope.
                SimpleValueTargetProvider valueTargetProvider = new SimpleValueTargetProvider(values, property, nameScope);
                serviceProvider.Add(typeof(IProvideValueTarget), valueTargetProvider);
                serviceProvider.Add(typeof(IReferenceProvider), valueTargetProvider);
                // Unqualified clr-namespace prefixes resolve against the assembly that contains
                // this class.
                serviceProvider.Add(typeof(IXamlTypeResolver), new XamlTypeResolver(CreateNamespaceResolver(), typeof(CartAddressPage.bf).GetTypeInfo().Assembly));
                // The line and position are passed on so that an extension's error can point to a
                // location.
                serviceProvider.Add(typeof(IXmlLineInfoProvider), new XmlLineInfoProvider(new XmlLineInfo(line, position)));
                return extension.ProvideValue(serviceProvider);
            }

            /// <summary>
            /// A new resolver is built on each call. The empty prefix maps to the default
            /// Xamarin.Forms namespace, and each other prefix maps to a XAML or CLR namespace.
            /// </summary>
            private static XmlNamespaceResolver CreateNamespaceResolver()
            {
                XmlNamespaceResolver xmlNamespaceResolver = new XmlNamespaceResolver();
                xmlNamespaceResolver.Add("", "http://xamarin.com/schemas/2014/forms");
                xmlNamespaceResolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                xmlNamespaceResolver.Add("controls", "clr-namespace:GalsaVo.Controls");
                xmlNamespaceResolver.Add("convert", "clr-namespace:GalsaVo.Converters");
                xmlNamespaceResolver.Add("ffimageloading", "clr-namespace:FFImageLoading.Forms;assembly=FFImageLoading.Forms");
                xmlNamespaceResolver.Add("yummy", "clr-namespace:Xamarin.Forms.PancakeView;assembly=Xamarin.Forms.PancakeView");
                xmlNamespaceResolver.Add("fontawesome", "clr-namespace:FontAwesome");
                xmlNamespaceResolver.Add("romacontrols", "clr-namespace:GalsaVo.Controls.ui");
                xmlNamespaceResolver.Add("local", "clr-namespace:GalsaVo.Util");
                xmlNamespaceResolver.Add("markups", "clr-namespace:OnScreenSizeMarkup.Forms;assembly=OnScreenSizeMarkup.Forms");
                return xmlNamespaceResolver;
            }
        }
    }
}

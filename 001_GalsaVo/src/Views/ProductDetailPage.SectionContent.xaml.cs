/*
 * Builds a collapsible product-detail section in code: an Expander with a three-column header and
 * a template that creates its body. The header shows a bound icon and a bound title, plus an arrow
 * that switches from the down to the up image while the enclosing Expander is expanded. The body
 * is produced by a nested SectionContentTemplate, which gets the parent value array prefixed with
 * the new template and expander, plus the same root page. Brushes and colors are looked up on the
 * root page first, then on the application.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Expander = Xamarin.CommunityToolkit.UI.Views.Expander;

namespace GalsaVo.Views
{
    public partial class ProductDetailPage : ContentPage
    {
        private sealed partial class SectionTemplate
        {
            internal object LoadDataTemplate()
            {
                var expander = new Expander
                {
                    ExpandAnimationEasing = Easing.CubicIn,
                    ExpandAnimationLength = 500u,
                    CollapseAnimationEasing = Easing.CubicOut,
                    CollapseAnimationLength = 500u,
                    Margin = new Thickness(0)
                };
                // Each Expander gets its own name scope, so names registered in one section cannot
                // clash with names in another.
                NameScope.SetNameScope(expander, new NameScope());
                // Visibility and the header's icon and title bind by path to the binding context
                // each instance receives.
                expander.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
                expander.IsExpanded = false;

                var header = new Grid
                {
                    Background = (Brush)FindResource("GrisSistema"),
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(4, 6),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(25) },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };

                var icon = new Image
                {
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.End,
                    HeightRequest = 24
                };
                Grid.SetColumn(icon, 0);
                icon.SetBinding(Image.SourceProperty, "IconSource");
                header.Children.Add(icon);

                var title = new Label
                {
                    FontFamily = "Arial",
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = (Color)FindResource("BrandBlue"),
                    FontSize = 16,
                    FontAttributes = FontAttributes.Bold
                };
                Grid.SetColumn(title, 1);
                title.SetBinding(Label.TextProperty, "Title");
                header.Children.Add(title);

                var arrow = new Image
                {
                    Source = ImageSource.FromFile("icon_arrow_down.png"),
                    HeightRequest = 20,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(arrow, 2);
                // The binding climbs to the nearest ancestor Expander and compares its IsExpanded
                // with "True"; when the trigger no longer matches, the arrow returns to the down
                // image.
                var arrowTrigger = new DataTrigger(typeof(Image))
                {
                    Binding = new Binding("IsExpanded", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(Expander))),
                    Value = "True"
                };
                arrowTrigger.Setters.Add(new Setter
                {
                    Property = Image.SourceProperty,
                    Value = ImageSource.FromFile("icon_arrow_up.png")
                });
                arrow.Triggers.Add(arrowTrigger);
                header.Children.Add(arrow);

                expander.Header = header;

                var contentTemplate = new DataTemplate();
                // The array is shifted by two: with three parent values it has five slots, where
                // slot 0 is the template, slot 1 the expander, and slots 2 to 4 the parent values
                // in order.
                var contentValues = new object[parentValues.Length + 2];
                Array.Copy(parentValues, 0, contentValues, 2, parentValues.Length);
                contentValues[0] = contentTemplate;
                contentValues[1] = expander;
                var contentLoader = new SectionContentTemplate
                {
                    parentValues = contentValues,
                    root = root
                };
                ((IDataTemplate)contentTemplate).LoadTemplate = contentLoader.LoadDataTemplate;
                // Setting the template last means the loader already holds the complete value
                // array whenever the template is loaded.
                expander.ContentTemplate = contentTemplate;

                return expander;
            }

            /// <summary>
            /// The root page's resources take precedence; otherwise the key is read from
            /// Application.Current.Resources, whose indexer throws if the key is absent.
            /// </summary>
            private object FindResource(string key)
            {
                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }

                return Application.Current.Resources[key];
            }

            internal sealed partial class SectionContentTemplate
            {
                /// <summary>
                /// Slot layout is set by the section's loader: slot 0 holds this content's
                /// DataTemplate, slot 1 its Expander, and the remaining slots hold the outer
                /// values.
                /// </summary>
                internal object[] parentValues;
                internal ProductDetailPage root;

                public SectionContentTemplate()
                {
                }
            }
        }
    }
}

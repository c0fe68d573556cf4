/*
 * Builds a data template that shows each item it is applied to as a collapsible Expander. The
 * header is a grey grid with the item's icon, its title and an arrow image, and the body lists the
 * item's "Items" in a display-only ListView. Every data value reaches the views through bindings
 * set by Bound, so paths resolve against whatever BindingContext the template receives. The
 * resources "GrisSistema" and "BrandBlue" must be present in Application.Current.Resources as a
 * Brush and a Color when the template is instantiated, or the indexer lookup or cast fails.
 */
using Xamarin.Forms;

namespace GalsaVo.Views
{
	public partial class ProductDetailPage : ContentPage
	{
		private DataTemplate CreateExpanderTemplate()
		{
			// The factory runs once for each item, so every item gets its own header, detail
			// template and Expander instead of sharing one view tree.
			return new DataTemplate(() =>
			{
				#region Cabecera
				var header = new Grid
				{
					Padding = new Thickness(4, 6),
					HorizontalOptions = LayoutOptions.Start,
					Background = (Brush)Application.Current.Resources["GrisSistema"],
					ColumnDefinitions = {
						new ColumnDefinition { Width = new GridLength(25) },
						new ColumnDefinition { Width = GridLength.Star },
						new ColumnDefinition { Width = GridLength.Star },
					},
					Children = {
						{
							Bound(new Image
							{
								VerticalOptions = LayoutOptions.End,
								HorizontalOptions = LayoutOptions.End,
								HeightRequest = 24
							}, Image.SourceProperty, "IconSource"),
							0, 0
						},
						{
							Bound(new Label
							{
								FontSize = 16,
								FontAttributes = FontAttributes.Bold,
								VerticalOptions = LayoutOptions.Center,
								TextColor = (Color)Application.Current.Resources["BrandBlue"],
								FontFamily = "Arial"
							}, Label.TextProperty, "Title"),
							1, 0
						},
						{
							new Image
							{
								// The arrow image goes in column 2 and has no binding of its own;
								// only the trigger below changes its source.
								VerticalOptions = LayoutOptions.Start,
								HorizontalOptions = LayoutOptions.End,
								HeightRequest = 20,
								Source = "icon_arrow_down.png",
								Triggers =
								{
									new DataTrigger(typeof(Image))
									{
										// The binding climbs the visual tree to the nearest
										// Expander ancestor. While that Expander's IsExpanded
										// matches "True" the image shows icon_arrow_up.png, and
										// once the trigger stops matching it reverts to
										// icon_arrow_down.png.
										Binding = new Binding
										{
											Source = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(Xamarin.CommunityToolkit.UI.Views.Expander)),
											Path = "IsExpanded"
										},
										Value = "True",
										Setters = {
											new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("icon_arrow_up.png") }
										}
									}
								}
							},
							2, 0
						}
					}
				};
				#endregion
				#region Detalle
				// The body is handed over as a template, so the Expander creates the ListView from
				// it.
				var DataTemplateDetail = new DataTemplate(() =>
				{
					// SelectionMode None and IsEnabled false make the rows read-only.
					// HeightRequest 80 fixes the visible height whatever the number of entries.
					return Bound(new ListView
					{
						SelectionMode = ListViewSelectionMode.None,
						IsEnabled = false,
						HasUnevenRows = true,
						SeparatorVisibility = SeparatorVisibility.None,
						HeightRequest = 80,
						ItemTemplate = new DataTemplate(() =>
						{
							// Every entry repeats the bold column headings in row 0 above its own
							// values in row 1.
							return new ViewCell { View = new Grid
							{
								ColumnDefinitions = {
									new ColumnDefinition { Width = GridLength.Auto },
									new ColumnDefinition { Width = GridLength.Star },
									new ColumnDefinition { Width = GridLength.Star },
									new ColumnDefinition { Width = GridLength.Star },
									new ColumnDefinition { Width = GridLength.Star },
								},
								Padding = new Thickness(10, 10),
								RowSpacing = 8,
								Children = {
									new FFImageLoading.Forms.CachedImage
									{
										// Added without coordinates, this image lands at column 0,
										// row 0, and so does the 1-high BoxView below.
										Source = "icon_pqrs.png",
									},
									{
										new Label
										{
											Text = "Descripción",
											FontAttributes = FontAttributes.Bold
										},
										1, 0
									},
									{
										new Label
										{
											Text = "Valor unitario",
											FontAttributes = FontAttributes.Bold
										},
										2, 0
									},
									{
										new Label
										{
											Text = "IVA",
											FontAttributes = FontAttributes.Bold
										},
										3, 0
									},
									{
										new Label
										{
											Text = "Valor Final",
											FontAttributes = FontAttributes.Bold
										},
										4, 0
									},
									new BoxView { BackgroundColor=(Color)Application.Current.Resources["GrisSistema"], HeightRequest=1},
									{
										Bound(new Image
										{
											WidthRequest = 35,
											HeightRequest = 35,
											Aspect = Aspect.AspectFill,
										}, Image.SourceProperty, "ImagenMarca"),
										0, 1
									},
									{
										Bound(new Label
										{
											VerticalOptions = LayoutOptions.Center
										}, Label.TextProperty, "Productos"),
										1, 1
									},
									{
										Bound(new Label
										{
											VerticalOptions = LayoutOptions.Center
										}, Label.TextProperty, "ValorUnitario"),
										2, 1
									},
									{
										Bound(new Label
										{
											VerticalOptions = LayoutOptions.Center
										}, Label.TextProperty, "Iva"),
										3, 1
									},
									{
										Bound(new Label
										{
											VerticalOptions = LayoutOptions.Center,
											HorizontalTextAlignment = TextAlignment.End
										}, Label.TextProperty, "ValorProducto"),
										4, 1
									}
								}
							} };
						})
					}, ListView.ItemsSourceProperty, "Items");
				});
				#endregion
				// Opening and closing each take 500 ms with cubic easing, and every Expander
				// starts collapsed.
				var ecp = new Xamarin.CommunityToolkit.UI.Views.Expander
				{
					ExpandAnimationEasing = Easing.CubicIn,
					ExpandAnimationLength = 500,
					CollapseAnimationEasing = Easing.CubicOut,
					CollapseAnimationLength = 500,
					Margin = new Thickness(0, 0),
					IsExpanded = false,
					Header = header,
					ContentTemplate = DataTemplateDetail
				};
				return ecp;
			});
		}

		/// <summary>
		/// SetBinding resolves the path against the view's BindingContext. Returning the same view
		/// lets the call sit inline inside collection initializers while keeping the concrete type
		/// T.
		/// </summary>
		private static T Bound<T>(T view, BindableProperty property, string path) where T : BindableObject
		{
			view.SetBinding(property, path);
			return view;
		}
	}
}

/*
 * Builds the cart address page: after the XAML is loaded, the constructor replaces the collection
 * view's item template with one built in code, and the event handlers pass user actions on to
 * commands of the cart address view model. Each templated item stacks an address card (house icon,
 * name and description labels, red delete mark) above a 180-unit row where a busy spinner and a
 * green commit button overlap, both bound to IsBusy. Tapping the delete mark runs the delete
 * command with the delete label as its parameter, and the commit button runs the commit command
 * with no parameter. The other handlers either forward to navigation commands or are empty.
 */
using GalsaVo.Controls.Dialogs;
using GalsaVo.Controls.ui;
using GalsaVo.Models;
using GalsaVo.Util;
using GalsaVo.ViewModels.Util;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using static GalsaVo.Controls.ui.AlnotroButton;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using Console = GalsaVo.Util.Console;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartAddressPage : ContentPage
    {
        #region " Constructores "
       

        public CartAddressPage()
        { 
            // InitializeComponent must run first, because it loads the XAML and assigns
            // ItemsCollectionView and the page resources used below; before it the named field is
            // null.
            InitializeComponent();
            // Keeps the page content inside the iOS safe area; this platform-specific setting has
            // no effect on other platforms.
            On<iOS>().SetUseSafeArea(true);
            // The factory runs once for each item the collection view realizes, so every item gets
            // new views and its own Clicked subscription on its commit button. All resource
            // lookups happen at that time, and an explicit (Color) cast on a missing Application
            // key throws, since null cannot be unboxed to a Color.
            ItemsCollectionView.ItemTemplate = new DataTemplate(() =>
            {
                // Label
                Label label = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 20,
                    TextColor = Color.White
                };

                // Frame with image and label in a StackLayout
                Frame frameIcon = new Frame
                {
                    Padding = 0,
                    WidthRequest = 30,
                    HeightRequest = 30,
                    CornerRadius = 15,
                    HasShadow = false,
                    BackgroundColor = (Color)Application.Current.Resources["LightBlue"],
                    Content = new StackLayout
                    {
                        Spacing = 0,
                        Children = { label },
                        Orientation = StackOrientation.Horizontal,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center
                    }
                };

                // Label
                Label labelName = new Label
                {
                    LineBreakMode = LineBreakMode.HeadTruncation,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = 20,
                    Margin = new Thickness(0),
                };

                // Dynamic resources follow later changes to the application resource. The style is
                // applied after the font family, but the FontSize of 20 set above still wins,
                // because a locally set value takes precedence over a style setter.
                labelName.SetDynamicResource(Label.FontFamilyProperty, "BrandBlue");
                labelName.SetDynamicResource(Label.StyleProperty, "ListItemTextStyle");

                // Label
                Label labelDescription = new Label
                {
                    LineBreakMode = LineBreakMode.HeadTruncation,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = 12,
                    Margin = new Thickness(0),
                    FontFamily = Application.Current.Resources["BrandBlue"] as string,
                    TextColor = (Color)Application.Current.Resources["LightBlue"]
                };

                // Puts the name directly above the description with no spacing, and the 5-unit top
                // margin drops the text slightly below the card's top edge.
                StackLayout stackLayout = new StackLayout
                {
                    Spacing = 0,
                    Children = { labelName, labelDescription },
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 5, 0, 0)
                };

                // Label
                Label labelDelete = new Label
                {
                    WidthRequest = 30,
                    Text = Fontawesome.Regular.Solid.Times,
                    TextColor = Color.Red,      
                    FontSize = 25,
                    FontFamily = (string)Application.Current.Resources["FontAwesomeSolid"],
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Center
                };

                // Label
                Label myIcon = new Label
                {
                    Text = Fontawesome.Regular.Solid.HouseUser,
                    TextColor = (Color)Application.Current.Resources["LightBlue"],
                    FontSize = 15,
                    FontFamily = (string)Application.Current.Resources["FontAwesomeSolid"],
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Center,
                    WidthRequest = 30,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };

                // The 25 / star / 35 column widths match the selected-store card in XAML, so the
                // icon, text and delete button line up with it. The single row sizes to its
                // content.
                Grid grid = new Grid
                {
                    RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                },
                    ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(25, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(35, GridUnitType.Absolute) }
                },
                    Children =
                {
                    // Link-Name Column 0
                    new StackLayout
                    {
                        Spacing = 0,
                        Children = { myIcon },
                        Margin = new Thickness(10,8,0,0),
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.Start,
                    }.Column(0),

                    // Address
                    new Grid
                    {
                        Margin = new Thickness(10,8,0,0),
                        Children =
                        {
                            stackLayout
                        }
                    }.Column(1),

                    new StackLayout
                    {
                        Children = { labelDelete },
                        Margin = new Thickness(0,8,10,0),
                        HorizontalOptions = LayoutOptions.Start,
                        
                    }.Column(2)
                    .TapGestureRecognizer(null, (v) =>
                    {
                        // The tap is recognized on the whole column-2 stack, not just the glyph.
                        // The label is passed as sender, so the delete command receives that view
                        // rather than the bound item itself.
                        labelDelete_Tapped(labelDelete , null);
                    })
                    

                }
                };

                // Wraps the three-column grid in a frame that requests 30 by 30 with radius 15,
                // the same size and shape as frameIcon above.
                Frame frame = new Frame
                {
                    Padding = 0,
                    WidthRequest = 30,
                    HeightRequest = 30,
                    CornerRadius = 15,
                    BackgroundColor = (Color)Application.Current.Resources["LightBlue"],
                    HasShadow = false,
                    Content = new StackLayout
                    {
                        Spacing = 0,
                        Children = { grid },
                        Orientation = StackOrientation.Horizontal,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center
                    }
                };

                StackLayout stackLayoutIcon = new StackLayout
                {
                    Children = { frame },
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(20,10),
                    HorizontalOptions = LayoutOptions.Start
                };

                // The outer card holds the icon bubble on top and the address frame below, stacked
                // vertically. Margins of -5 on both sides let it reach 5 units past each edge of
                // its parent, and the 20-unit bottom margin separates it from the next row.
                Frame frame2 = new Frame
                {
                    CornerRadius = 8,
                    BackgroundColor = (Color)Application.Current.Resources["BrandBlue"],
                    Margin = new Thickness(-5, 0, -5, 20),
                    Padding = 0,
                    HasShadow = false,
                    Content = new StackLayout
                    {
                        Spacing = 0,
                        Children = { frameIcon, stackLayoutIcon },
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        Orientation = StackOrientation.Vertical
                    }
                };


                // IsRunning is fixed to true, so only visibility follows IsBusy, which is resolved
                // against the template's binding context.
                ActivityIndicator activityIndicator = new ActivityIndicator { IsRunning = true };
                activityIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
                activityIndicator.VerticalOptions = LayoutOptions.Center;

                // Drawn in the same grid cell as the spinner, because neither view sets a row or a
                // column.
                Label loadingAddresses = new Label { Text = Fontawesome.Regular.Solid.SyncAlt, TextColor = Color.White, FontSize = 20, FontFamily = (string)Application.Current.Resources["FontAwesomeSolid"] };

                // Message centered 
                Grid grid2 = new Grid
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Fill,
                    Margin = new Thickness(10, 0, 10, 0),
                    RowSpacing = 0d,
                    Children = {
                        activityIndicator,
                        loadingAddresses
                    }
                };

                AlnotroButton commitButton = new AlnotroButton
                {
                    HeightRequest = 50,
                    FrameBackgroundColor = (Color)Application.Current.Resources["Green"],
                    Text = "CartPaymentMethod",
                    TextColor = Color.White,
                    Icon = Fontawesome.Regular.Solid.Check,
                    IconColor = Color.White,
                    Converter = (IValueConverter)Resources["inverter"],
                    HorizontalOptions = LayoutOptions.Fill
                };

                // The button is bound to the same IsBusy as the spinner. It also carries the
                // page's "inverter" resource as its Converter; that key must exist in the page's
                // Resources, because the ResourceDictionary indexer throws on a missing key.
                commitButton.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
                // Subscribed once for each realized item. Every button calls the same handler,
                // which ignores its sender, so the clicked item is not passed on.
                commitButton.Clicked += CommitButton_Clicked;

                // Row 0 sizes to the card. Row 1 is a fixed 180 units, where grid2 and the
                // 50-unit-high commit button share the same cell and overlap.
                return new Grid
                {
                    RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(180) },
                },
                    Children =
                {
                    new Frame
                    {
                        CornerRadius = 0,
                        Margin = new Thickness(-5, 0, -5, 20),
                        Padding = 0,
                        HasShadow = false,
                        Content = new StackLayout
                        {
                            Spacing = 0,
                            Children = { frame2 },
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            Orientation = StackOrientation.Horizontal
                        }
                    }.Row(0),
                    grid2.Row(1),
                    commitButton.Row(1),


                }
                }.Row(1);
                
            });

           


        }
        #endregion

        #region "Events"

        private void CommitButton_Clicked(object sender, EventArgs e)
        {

            // Runs the commit command through FormsApp.CartAddressViewModel with a null parameter,
            // so the command works from its own state rather than from the clicked item.
            FormsApp.CartAddressViewModel.CommitAddressCommand.Execute(null);
        }
        private void labelDelete_Tapped(object sender, EventArgs e)
        {

            // Reached from the row's tap gesture with the delete Label as sender. Unlike the
            // commit handler, this one goes through CartAddressViewModel directly instead of
            // through FormsApp.
            CartAddressViewModel.DeleteAddress_Tapped.Execute(sender);
        }

        private void Edit_Clicked(object sender, EventArgs e)
        {
             // Forwards the sender unchanged as the command parameter.
             CartAddressViewModel.GoToUpdateAddress.Execute(sender);
        }

        private void ItemsCollectionView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
        }

        private void AddAddressButton_Clicked(object sender, EventArgs e)
        {
            
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Opens the address form through the view model command, passing a null parameter.
            FormsApp.CartAddressViewModel.GoToAddressFormCommand.Execute(null);

        }
        #endregion
    }
}

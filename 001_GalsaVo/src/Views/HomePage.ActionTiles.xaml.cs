/*
 * Partial HomePage class whose constructor runs XAML setup and then three initialization steps in
 * a fixed order, and which builds the item template for image tiles. Each tile is a 130 by 130
 * rounded, transparent frame wrapping a cached image bound to the item's ImageLink1 value, and
 * tapping a tile raises TapAction_Tapped.
 */
using System;
using System.Collections.Generic;
using GalsaVo.Services;
using GalsaVo.ViewModels;
using GalsaVo.Models.DataModels;
using GalsaVo.Models.DataModels.General;
using Rg.Plugins.Popup.Services;

using Xamarin.Forms;
using FFImageLoading;
using FFImageLoading.Forms;
using Xamarin.CommunityToolkit.Effects;

using Microsoft.AppCenter.Crashes;
using GalsaVo.Helpers;
using GalsaVo.Helpers.CompactMomentsExtendedSelection.Views.CompactOptions;
using CarouselView.FormsPlugin.Abstractions;
using MoreLinq;
using GalsaVo.Views.OtherViews.Chofear;
using System.Security.Cryptography;
using GalsaVo.Services.ClientMethods;
using GalsaVo.Views.OtherViews.General;
using GalsaVo.Views.OtherViews.OnBoarding;
using static GalsaVo.Views.AppHubContentPage;

namespace GalsaVo.Views
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Static, so one list is shared by every HomePage instance.
        /// </summary>
        private static List<MenuOptionsConfigData> lm;
        public HomePage()
        {
            // Builds the XAML-declared content before the setup calls below run.
            InitializeComponent();
            InitCitySelectionChooseList();
            InitShowMainSections();
            ExtendedListSetProperty();
        }

        private DataTemplate CreateImageLinkTemplate()
        {
            // The factory runs once per displayed item, so each tile gets its own recognizer,
            // image and layout.
            return new DataTemplate(() =>
            {
                var tapAction = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                tapAction.Tapped += TapAction_Tapped;

                var image = new CachedImage
                {
                    Aspect = Aspect.AspectFit,
                    DownsampleToViewSize = true,
                    ErrorPlaceholder = ImageSource.FromUri(new Uri("https://images.example/app/NoDisponible.jpg"))
                };
                // String path, so a misspelled name still compiles and leaves the image empty
                // rather than failing.
                image.SetBinding(CachedImage.SourceProperty, "ImageLink1");

                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 130,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                grid.Children.Add(image);

                // Zero padding lets the grid fill the whole 130 by 130 tile inside the 12 corner
                // radius.
                var frame = new Frame
                {
                    CornerRadius = 12,
                    Margin = new Thickness(5),
                    Padding = new Thickness(0),
                    WidthRequest = 130,
                    HeightRequest = 130,
                    HasShadow = false,
                    BackgroundColor = Color.Transparent,
                    Content = grid
                };
                // Attached to the frame, so a tap anywhere on the tile fires the handler, not only
                // a tap on the visible image.
                frame.GestureRecognizers.Add(tapAction);

                return frame;
            });
        }
    }
}

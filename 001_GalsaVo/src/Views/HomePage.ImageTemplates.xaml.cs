/*
 * Builds two item templates for the home page. Each is a fixed 100-by-100 cell that wraps a
 * CachedImage in an inner grid, and both use the same error placeholder. The first binds the image
 * to the item's "Image" property and calls OnItemSelected on a single tap. The second binds to
 * "ImageLink", reacts to no taps and has a wider horizontal margin.
 */
using System;
using Acr.UserDialogs;
using FFImageLoading.Forms;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using Refit;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace GalsaVo.Views
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Either template shows this image when an item's image fails to load. It is wrapped in a
        /// new Uri each time a cell is built.
        /// </summary>
        private const string ImageErrorPlaceholder = "https://storage.example/app/NoDisponible.jpg";

        private DataTemplate CreateSelectableImageTemplate()
        {
            // The factory lambda runs once per cell, so each cell gets its own tap recognizer and
            // image view rather than sharing them.
            return new DataTemplate(() =>
            {
                var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The handler receives the container grid as sender, and that grid's
                // BindingContext is the tapped item.
                tap.Tapped += OnItemSelected;

                var image = new CachedImage
                {
                    Aspect = Aspect.AspectFit,
                    DownsampleToViewSize = false,
                    ErrorPlaceholder = ImageSource.FromUri(new Uri(ImageErrorPlaceholder))
                };
                // The path is resolved against the item bound to this cell, so items must expose
                // an Image property.
                image.SetBinding(CachedImage.SourceProperty, "Image");

                var imageGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 100,
                    Margin = new Thickness(0, 0, 0, 10)
                };
                imageGrid.Children.Add(image);

                var container = new Grid
                {
                    Padding = new Thickness(5),
                    Margin = new Thickness(0),
                    WidthRequest = 100,
                    HeightRequest = 100
                };
                // The recognizer is on the outer grid, so taps on its 5-unit padding also select
                // the item.
                container.GestureRecognizers.Add(tap);
                container.Children.Add(imageGrid);
                return container;
            });
        }

        private DataTemplate CreateImageLinkTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new CachedImage
                {
                    Aspect = Aspect.AspectFit,
                    DownsampleToViewSize = false,
                    ErrorPlaceholder = ImageSource.FromUri(new Uri(ImageErrorPlaceholder))
                };
                // This cell has the same layout as the selectable one, but its source comes from
                // ImageLink.
                image.SetBinding(CachedImage.SourceProperty, "ImageLink");

                var imageGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 100,
                    Margin = new Thickness(0, 0, 0, 10)
                };
                imageGrid.Children.Add(image);

                var container = new Grid
                {
                    Padding = new Thickness(5),
                    Margin = new Thickness(15, 0),
                    WidthRequest = 100,
                    HeightRequest = 100
                };
                container.Children.Add(imageGrid);
                return container;
            });
        }
    }
}

/*
 * Builds one product item's view in code: a cached image bound to the item's Image property sits
 * in a grid inside a tappable stack, which is wrapped in a flat, unpadded Frame and returned as an
 * object.
 */
using System;
using GalsaVo.Services;
using GalsaVo.ViewModels;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    public partial class ProductDetailPage : ContentPage
    {
        private object LoadProductItemTemplate()
        {
            var tapGesture = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            tapGesture.Tapped += OnItemSelected;

            // With DownsampleToViewSize off, the image is decoded at full size rather than shrunk
            // to the 120x120 request; if loading fails, the error placeholder is shown.
            var image = new CachedImage
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 120d,
                WidthRequest = 120d,
                DownsampleToViewSize = false,
                ErrorPlaceholder = ImageSource.FromUri(new Uri("https://storage.example/app/NoDisponible.jpg"))
            };
            // "Image" resolves against whatever BindingContext the returned view receives.
            image.SetBinding(CachedImage.SourceProperty, new Binding("Image"));

            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0d, 0d, 0d, 10d),
                Padding = new Thickness(0d)
            };
            grid.Children.Add(image);

            var stack = new StackLayout();
            // Because the recognizer sits on the stack, a tap anywhere in it, image included,
            // raises OnItemSelected.
            stack.GestureRecognizers.Add(tapGesture);
            stack.Children.Add(grid);

            return new Frame
            {
                Margin = new Thickness(0d),
                Padding = new Thickness(0d),
                HasShadow = false,
                Content = stack
            };
        }
    }
}

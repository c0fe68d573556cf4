/*
 * Builds the item template for product images: each item becomes a zero-spacing stack holding one
 * cached image bound to the item, and a single tap on the stack is routed to
 * ZoomProductImagenTapped.
 */
using System;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    public partial class ProductDetailPage : ContentPage
    {
        DataTemplate CreateProductImageTemplate()
        {
            // The factory runs once per item, so each item gets its own recognizer and image.
            return new DataTemplate(() =>
            {
                TapGestureRecognizer zoomTap = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                zoomTap.Tapped += ZoomProductImagenTapped;

                CachedImage imagen = new CachedImage
                {
                    Aspect = Aspect.AspectFit,
                    DownsampleToViewSize = true,
                    HeightRequest = 200,
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.Center,
                    ErrorPlaceholder = ImageSource.FromUri(new Uri("https://storage.example/app/NoDisponible.jpg"))
                };
                // Path "." binds Source to the item itself, so each item must be usable as an
                // image source.
                imagen.SetBinding(CachedImage.SourceProperty, ".");

                StackLayout stack = new StackLayout
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    Spacing = 0
                };
                // The gesture sits on the stack, so a tap anywhere in it triggers the handler.
                stack.GestureRecognizers.Add(zoomTap);
                stack.Children.Add(imagen);
                return stack;
            });
        }
    }
}

using GalsaVo.Services;
using FFImageLoading.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Messaging;
using Color = Xamarin.Forms.Color;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using System.Net.Http;
using GalsaVo.Controls;
using Rg.Plugins.Popup.Pages;
using OnScreenSizeMarkup.Forms;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDetailPage : ContentPage
    {
    }
}

/*
 * Page constructor that only builds the XAML-defined layout; it sets up no state or handlers of
 * its own.
 */
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using ZXing;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using GalsaVo.Util;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TakePicture : ContentPage
    {

        public TakePicture()
        {
            InitializeComponent();
        }
    }
}

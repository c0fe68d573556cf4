/*
 * Shows one message string on a page; the default empty string leaves the label blank.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomMessagePage : ContentPage
    {
        public CustomMessagePage(string message = "")
        {
            InitializeComponent();

            CustomMessage.Text = message;
        }
    }
}

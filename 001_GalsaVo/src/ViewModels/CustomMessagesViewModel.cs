/*
 * Sets the look of a success or error message. The constructor picks the background from the
 * SuccessColor or ErrorColor application resource and the matching icon, with white text. After
 * that only Message changes, and it raises change notification.
 */
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class CustomMessagesViewModel : BaseViewModel
    {
        public CustomMessagesViewModel(bool isSuccessMessage)
        {
            Background = isSuccessMessage ? (Color)Application.Current.Resources["SuccessColor"] : (Color)Application.Current.Resources["ErrorColor"];
            TextColor = "#ffffff";
            Icon = isSuccessMessage ? "icon_success.png" : "icon_error.png";
        }

        private string _message = string.Empty;
        public string Message
        {
            get => _message;
            set
            {
                SetProperty(ref _message, value);
            }
        }

        public Color Background { get; private set; }

        public string TextColor { get; private set; }

        public string Icon { get; private set; }
    }
}

// Stand-in for Rg.Plugins.Popup (not served here): the popup page. A plain ContentPage whose popup-only
// settings are stored; PopupNavigation shows it by putting it on its in-memory stack.
namespace Rg.Plugins.Popup.Pages
{
    using Rg.Plugins.Popup.Animations.Base;
    using Xamarin.Forms;

    public class PopupPage : ContentPage
    {
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        public bool HasSystemPadding { get; set; } = true;

        public bool HasKeyboardOffset { get; set; } = true;

        /// <summary>Set from XAML (pages:PopupPage.Animation); visual only, kept as given.</summary>
        public BaseAnimation Animation { get; set; }

        /// <summary>
        /// A popup has no navigation of its own to go back in, so a back press left to the base
        /// popup is not consumed (Popup.SendBackPressed then closes it).
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}

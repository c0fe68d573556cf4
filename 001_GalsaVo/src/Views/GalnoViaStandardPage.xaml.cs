/*
 * Registration form behind a page whose view model is created here, bound, and shared with every
 * handler. On appearing, the page asks the view model to load user data and passes a callback that
 * recolors the gender and phone-type tiles to match. Tap handlers write gender, country or phone
 * type into the view model and swap the Green and Gray resource colors within each pair of tiles.
 * The register handler runs field checks in a fixed order, then executes the view model's request
 * command. Cancel pops the page from the tabbed page's navigation.
 */
using GalsaVo.Util;
using GalsaVo.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Text.RegularExpressions;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestGalnoViaPage : ContentPage
    {
        /// <summary>
        /// Both colors are read from Application.Current.Resources when the page is constructed, so
        /// those entries must already exist and hold Color values, or the lookup or cast throws.
        /// </summary>
        private Color COLOR_SELECTED = (Color)Application.Current.Resources["Green"];
        private Color COLOR_DEFAULT = (Color)Application.Current.Resources["Gray"];
        private GalnoViaRequestViewModel _vm;
        public RequestGalnoViaPage()
        {
            InitializeComponent();
            // One instance is both the binding context and the object handlers read and write, so
            // bound values and tap choices land where IsValid checks them.
            BindingContext = _vm = new GalnoViaRequestViewModel();
        }

        protected override void OnAppearing()
        {
            // The flag is set before the command runs and cleared right after Execute returns, so
            // it blocks registration only for the span of that call.
            _vm.IsProcessingRequest = true;
            // The command receives the action as its parameter and decides when to invoke it.
            _vm.ExcecuteGetUserData.Execute(new Action(() =>
            {
                OnAppearingFillForm();
            }));
            _vm.IsProcessingRequest = false;
            base.OnAppearing();
        }

        private async void RegisterButton_Clicked(object sender, EventArgs e)
        {
            // A tap that arrives while the flag is set is dropped silently.
            if (_vm.IsProcessingRequest)
                return;

            var valid = await IsValid();
            if (valid)
                _vm.ExceuteGalnoViaRequest.Execute(null);
        }

        /// <summary>
        /// All nine error labels are hidden first. The checks return at the first failure, so at
        /// most one label shows, and the order (name, last name, gender, birthday, nationality,
        /// email, phone, phone type, zip) decides which one it is.
        /// </summary>
        private async Task<bool> IsValid()
        {
            RegisterCard_NameError.IsVisible = false;
            RegisterCard_LastNameError.IsVisible = false;
            RegisterCard_GenderError.IsVisible = false;
            RegisterCard_BirthdayError.IsVisible = false;
            RegisterCard_NationalityError.IsVisible = false;
            RegisterCard_EmailError.IsVisible = false;
            RegisterCard_PhoneNumberError.IsVisible = false;
            RegisterCard_PhoneTypeError.IsVisible = false;
            RegisterCard_ZipCodeError.IsVisible = false;

            if (string.IsNullOrEmpty(_vm.Name))
            {
                RegisterCard_NameError.IsVisible = true;
                return false;
            }
            if (string.IsNullOrEmpty(_vm.LastNameFatherLastName))
            {
                RegisterCard_LastNameError.IsVisible = true;
                return false;
            }
            if (_vm.Gender == GenderType.None)
            {
                RegisterCard_GenderError.IsVisible = true;
                return false;
            }
            // A birth date equal to 1 January 1900 counts as unset. The string reads the same
            // whether the current culture parses month-first or day-first.
            if (_vm.BirthDate == DateTime.Parse("01/01/1900"))
            {
                RegisterCard_BirthdayError.IsVisible = true;
                return false;
            }
            if (_vm.Country == CountryType.None)
            {
                RegisterCard_NationalityError.IsVisible = true;
                return false;
            }
            var isEmailValid = !string.IsNullOrEmpty(_vm.Email) && Regex.IsMatch(_vm.Email, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase);
            if (string.IsNullOrEmpty(_vm.Email) || !isEmailValid)
            {
                RegisterCard_EmailError.IsVisible = true;
                return false;
            }
            // Length counts every character. "555-123-45" (10) passes and "5551234" (7) fails.
            if (string.IsNullOrEmpty(_vm.Phone) || _vm.Phone.Length < 10)
            {
                RegisterCard_PhoneNumberError.IsVisible = true;
                return false;
            }
            if (_vm.PhoneType == PhoneType.None)
            {
                RegisterCard_PhoneTypeError.IsVisible = true;
                return false;
            }
            if (string.IsNullOrEmpty(_vm.ZipCode))
            {
                RegisterCard_ZipCodeError.IsVisible = true;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only gender and phone type are restored. A None value matches no branch and leaves both
        /// tiles as they were. The country tiles are not touched here.
        /// </summary>
        private void OnAppearingFillForm()
        {
            if (_vm.Gender == GenderType.Male)
            {
                IsMale.BackgroundColor = COLOR_SELECTED;
                IsFemale.BackgroundColor = COLOR_DEFAULT;
            }
            if (_vm.Gender == GenderType.Female)
            {
                IsFemale.BackgroundColor = COLOR_SELECTED;
                IsMale.BackgroundColor = COLOR_DEFAULT;
            }
            if (_vm.PhoneType == PhoneType.Cellphone)
            {
                IsCellphone.BackgroundColor = COLOR_SELECTED;
                IsPhone.BackgroundColor = COLOR_DEFAULT;
            }
            if (_vm.PhoneType == PhoneType.Telephone)
            {
                IsPhone.BackgroundColor = COLOR_SELECTED;
                IsCellphone.BackgroundColor = COLOR_DEFAULT;
            }
        }

        /// <summary>
        /// Each tap handler sets one value and recolors both tiles of its pair, so at most one tile
        /// in the pair shows as selected.
        /// </summary>
        private void IsMale_Tapped(object sender, EventArgs e)
        {
            _vm.Gender = GenderType.Male;
            IsMale.BackgroundColor = COLOR_SELECTED;
            IsFemale.BackgroundColor = COLOR_DEFAULT;
        }
        private void IsFemale_Tapped(object sender, EventArgs e)
        {
            _vm.Gender = GenderType.Female;
            IsFemale.BackgroundColor = COLOR_SELECTED;
            IsMale.BackgroundColor = COLOR_DEFAULT;
        }
        private void IsMexican_Tapped(object sender, EventArgs e)
        {
            _vm.Country = CountryType.Mexico;
            IsMexican.BackgroundColor = COLOR_SELECTED;
            IsForeign.BackgroundColor = COLOR_DEFAULT;
        }
        private void IsForeign_Tapped(object sender, EventArgs e)
        {
            _vm.Country = CountryType.Extranjero;
            IsForeign.BackgroundColor = COLOR_SELECTED;
            IsMexican.BackgroundColor = COLOR_DEFAULT;
        }
        private void IsCellphone_Tapped(object sender, EventArgs e)
        {
            _vm.PhoneType = PhoneType.Cellphone;
            IsCellphone.BackgroundColor = COLOR_SELECTED;
            IsPhone.BackgroundColor = COLOR_DEFAULT;
        }
        private void IsPhone_Tapped(object sender, EventArgs e)
        {
            _vm.PhoneType = PhoneType.Telephone;
            IsPhone.BackgroundColor = COLOR_SELECTED;
            IsCellphone.BackgroundColor = COLOR_DEFAULT;
        }
        private async void Cancel_Tapped(object sender, EventArgs e)
        {
            // Pops through TabNavigation.TabbedPage's navigation stack, not through this page's
            // own Navigation.
            await TabNavigation.TabbedPage.Navigation.PopAsync();
        }
    }
}

/*
 * Fills the card request form from the user profile and the token's e-mail claim, then sends it to
 * the loyalty service and keeps the returned card. GetUserData runs through ExcecuteGetUserData
 * and calls back even after an error, so the page can go on. RequestCard runs through
 * ExceuteGalnoViaRequest and is guarded by IsProcessingRequest, so a second tap while a request is
 * out does nothing. After a card is stored, the success page is pushed on the tabbed page's
 * navigation stack.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalsaVo.Model.Transport;
using GalsaVo.Util;
using GalsaVo.Views;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    /// <summary>
    /// Request form of a new virtual loyalty card (RequestGalnoViaPage), prefilled from the user's
    /// profile. Its fields are also those ValidateCardAndSave reads.
    /// </summary>
    public class GalnoViaRequestViewModel : BaseViewModel
    {
        /// <summary>
        /// The form's "no date chosen" value.
        /// </summary>
        public static readonly DateTime EmptyBirthDate = new DateTime(1900, 1, 1);

        private string name;
        private string lastNameFatherLastName;
        private string lastNameMotherName;
        private string card;
        private string phone;
        private string email;
        private string zipCode;
        /// <summary>
        /// Starts at EmptyBirthDate, so an unset date is sent as "19000101" by FormatedBirthDate.
        /// </summary>
        private DateTime birthDate = EmptyBirthDate;
        private GenderType gender;
        private CountryType country;
        private PhoneType phoneType;
        private bool isProcessingRequest;

        public string Name { get => name; set => SetProperty(ref name, value); }
        public string LastNameFatherLastName { get => lastNameFatherLastName; set => SetProperty(ref lastNameFatherLastName, value); }
        public string LastNameMotherName { get => lastNameMotherName; set => SetProperty(ref lastNameMotherName, value); }
        public string Card { get => card; set => SetProperty(ref card, value); }
        public string Phone { get => phone; set => SetProperty(ref phone, value); }
        public string Email { get => email; set => SetProperty(ref email, value); }
        public string ZipCode { get => zipCode; set => SetProperty(ref zipCode, value); }
        public DateTime BirthDate { get => birthDate; set => SetProperty(ref birthDate, value); }
        public GenderType Gender { get => gender; set => SetProperty(ref gender, value); }
        public CountryType Country { get => country; set => SetProperty(ref country, value); }
        public PhoneType PhoneType { get => phoneType; set => SetProperty(ref phoneType, value); }
        public bool IsProcessingRequest { get => isProcessingRequest; set => SetProperty(ref isProcessingRequest, value); }

        /// <summary>
        /// yyyyMMdd, as the loyalty service takes dates.
        /// </summary>
        public string FormatedBirthDate => BirthDate.ToString("yyyyMMdd");

        /// <summary>
        /// Parameter: an Action run once the profile has filled the form.
        /// </summary>
        public ICommand ExcecuteGetUserData { get; }

        public ICommand ExceuteGalnoViaRequest { get; }

        public GalnoViaRequestViewModel()
        {
            // The command parameter becomes the callback; without one the callback is null and
            // GetUserData skips it.
            ExcecuteGetUserData = new Command<System.Action>(async callback => await GetUserData(callback));
            ExceuteGalnoViaRequest = new Command(async () => await RequestCard());
        }

        private async Task GetUserData(System.Action callback)
        {
            try
            {
                var profile = await _userService.GetUserProfile();
                if (profile != null)
                {
                    Name = profile.Name;
                    LastNameFatherLastName = profile.PaternalSurname;
                    LastNameMotherName = profile.MotherSurname;
                    // A profile without a birth date resets the field to EmptyBirthDate instead of
                    // keeping an earlier value.
                    BirthDate = profile.BirthDate ?? EmptyBirthDate;
                    Phone = profile.PhoneNumber;
                    Gender = ToGender(profile.Sex);
                }
                // Read outside the profile check, so the e-mail is filled even when the profile
                // comes back null.
                Email = TokenStore.GetClaim("email");
            }
            catch (Exception exception)
            {
                Logs.Exception(exception);
            }

            // Placed after the try, so the callback runs whether the profile loaded, came back
            // null or threw.
            callback?.Invoke();
        }

        private static GenderType ToGender(string sex)
        {
            // Null becomes empty, and the text is trimmed and upper-cased, so " m " and "Mujer"
            // both match. Anything else, including empty text, gives GenderType.None.
            switch ((sex ?? string.Empty).Trim().ToUpperInvariant())
            {
                case "M": case "H": case "MASCULINO": case "HOMBRE": case "MALE":
                    return GenderType.Male;
                case "F": case "FEMENINO": case "MUJER": case "FEMALE":
                    return GenderType.Female;
                default:
                    return GenderType.None;
            }
        }

        /// <summary>
        /// Sends the request; a card number in the answer is stored as the user's card (as a
        /// validated card is) and the success page follows.
        /// </summary>
        private async Task RequestCard()
        {
            if (IsProcessingRequest)
                return;

            IsProcessingRequest = true;
            try
            {
                // LastName joins both surnames and trims the result, so a missing mother's surname
                // leaves no trailing space. The number goes into Phone or CellPhone according to
                // PhoneType, and the other field stays null. Media carries PhoneType's numeric
                // value.
                var request = new CardAffiliationVirtualRequest
                {
                    Name = Name,
                    LastName = $"{LastNameFatherLastName} {LastNameMotherName}".Trim(),
                    BirthDate = FormatedBirthDate,
                    Gender = (int)Gender,
                    Email = Email,
                    Phone = PhoneType == PhoneType.Telephone ? Phone : null,
                    CellPhone = PhoneType == PhoneType.Cellphone ? Phone : null,
                    ZipCode = ZipCode,
                    Country = (int)Country,
                    Media = (int)PhoneType
                };

                var response = await _galnoViaService.GetCardAffiliationVirtual(request);
                var result = response?.Result;

                // Any of these counts as a refusal: no answer, Success false, no result, an
                // Errorid above zero, or an empty card.
                if (response == null || !response.Success || result == null || result.Errorid > 0 || string.IsNullOrEmpty(result.Card))
                {
                    // The first non-empty message of the answer is used, then the result's own
                    // message, then the generic error text.
                    var message = response?.Messages?.FirstOrDefault(m => !string.IsNullOrEmpty(m)) ?? result?.Message;
                    await DisplayAlert.ShowErrorAsync(string.IsNullOrEmpty(message) ? LocalizationResourceManager.Instance["GenericError"] : message);
                    return;
                }

                Card = result.Card;
                // Saved only after the card is known. The birth date is stored in the same
                // yyyyMMdd form that was sent.
                await TokenStore.SaveData("cardnumber", Card);
                await TokenStore.SaveData("cardphone", Phone);
                await TokenStore.SaveData("cardbirthdate", FormatedBirthDate);
                await TokenStore.SaveData("cardname", $"{Name} {LastNameFatherLastName} {LastNameMotherName}");

                // The new token carries the card; it is fetched while the success page shows.
                await TabNavigation.TabbedPage.Navigation.PushAsync(new RequestGalnoViaSucessPage(() => _userService.ForceRefreshToken()));
            }
            catch (Exception exception)
            {
                Logs.Exception(exception);
                await DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["GenericError"]);
            }
            finally
            {
                // Reset in finally, so the form can be sent again after an error or after the
                // early return on a refusal.
                IsProcessingRequest = false;
            }
        }
    }
}

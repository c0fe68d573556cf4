using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using GalsaVo.Model;
using GalsaVo.Util;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    /// <summary>
    /// Account form of RegisterPage: a new registration, or, when a profile is given, the edit of
    /// that profile. The fields are those of Model.Register, which RegisterCommand sends.
    /// </summary>
    public class RegisterViewModel : BaseViewModel
    {
        private const string EmailPattern = @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z";
        private const int PasswordMinLength = 8;

        private string name;
        private string paternalSurname;
        private string motherSurname;
        private string sex;
        private DateTime birthDate = new DateTime(1990, 1, 1);
        private string phone;
        private bool isPhone360;
        private string email;
        private string password;
        private string confirmPassword;
        // Kept from the edited profile so an update does not clear it; a new account has none.
        private readonly string employeeNumber;

        [Required]
        public string Name { get => name; set => SetProperty(ref name, value); }

        [Required]
        public string PaternalSurname { get => paternalSurname; set => SetProperty(ref paternalSurname, value); }

        public string MotherSurname { get => motherSurname; set => SetProperty(ref motherSurname, value); }

        /// <summary>
        /// "M" or "F", as the radio buttons' values.
        /// </summary>
        [Required]
        public string Sex { get => sex; set => SetProperty(ref sex, value); }

        public DateTime BirthDate { get => birthDate; set => SetProperty(ref birthDate, value); }

        [Required]
        public string Phone { get => phone; set => SetProperty(ref phone, value); }

        public bool IsPhone360 { get => isPhone360; set => SetProperty(ref isPhone360, value); }

        [Required]
        public string Email { get => email; set => SetProperty(ref email, value); }

        [Required]
        public string Password { get => password; set => SetProperty(ref password, value); }

        [Required]
        public string ConfirmPassword { get => confirmPassword; set => SetProperty(ref confirmPassword, value); }

        public bool IsEdit { get; }

        public bool Success { get; private set; }

        public string LastMessage { get; private set; }

        /// <summary>
        /// Set by the page; run after every answer of the service, once Success and LastMessage
        /// hold it.
        /// </summary>
        public Command ShowMessage { get; set; }

        public ICommand RegisterCommand { get; }

        /// <summary>
        /// Raised after a successful registration or update.
        /// </summary>
        public event EventHandler Close;

        public RegisterViewModel(UserProfile profile)
        {
            RegisterCommand = new Command(async () => await ExecuteRegisterCommand());

            if (profile == null)
                return;

            IsEdit = true;
            Name = profile.Name;
            PaternalSurname = profile.PaternalSurname;
            MotherSurname = profile.MotherSurname;
            Sex = profile.Sex;
            BirthDate = profile.BirthDate ?? BirthDate;
            Phone = profile.PhoneNumber;
            IsPhone360 = !string.IsNullOrEmpty(profile.PhoneNumber360);
            Email = TokenStore.GetClaim("email");
            employeeNumber = profile.EmployeeNumber?.ToString();
        }

        /// <summary>
        /// At least 10 characters, the rule of the loyalty card request form.
        /// </summary>
        public bool IsValidPhone() => !string.IsNullOrEmpty(Phone) && Phone.Length >= 10;

        public bool IsValidEmail() => !string.IsNullOrEmpty(Email) && Regex.IsMatch(Email, EmailPattern, RegexOptions.IgnoreCase);

        /// <summary>
        /// The rules the password forms list (PasswordLength, PasswordUppercase, PasswordLowercase,
        /// PasswordOneNumber), and the confirmation must repeat the password.
        /// </summary>
        public bool IsValidPassword() =>
            !string.IsNullOrEmpty(Password)
            && Password.Length >= PasswordMinLength
            && Password.Any(char.IsUpper)
            && Password.Any(char.IsLower)
            && Password.Any(char.IsDigit)
            && Password == ConfirmPassword;

        private async Task ExecuteRegisterCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                var register = new Register
                {
                    Name = Name,
                    PaternalSurname = PaternalSurname,
                    MotherSurname = MotherSurname,
                    Sex = Sex,
                    BirthDate = BirthDate.ToString("yyyy-MM-dd"),
                    Phone = Phone,
                    IsPhone360 = IsPhone360,
                    Email = Email,
                    Password = Password,
                    ConfirmPassword = ConfirmPassword,
                    IsEmployee = IsEdit && IsEmployee,
                    EmployeeNumber = employeeNumber
                };

                var result = IsEdit ? await _userService.UpdateProfile(register) : await _userService.Register(register);

                // Both calls answer a bool; false with HTTP success is a refusal too.
                Success = result.Success && !(result is ServiceResult<bool> answer && !answer.Data);
                if (Success)
                    LastMessage = LocalizationResourceManager.Instance[IsEdit ? "ProfileUpdated" : "RegisterSuccess"];
                else
                    LastMessage = string.IsNullOrEmpty(result.Message) ? LocalizationResourceManager.Instance["GenericError"] : result.Message;
            }
            catch (Exception exception)
            {
                Logs.Exception(exception);
                Success = false;
                LastMessage = LocalizationResourceManager.Instance["GenericError"];
            }
            finally
            {
                IsBusy = false;
            }

            ShowMessage?.Execute(null);

            if (Success)
                Close?.Invoke(this, EventArgs.Empty);
        }
    }
}

/*
 * Holds the login form values; Username and Password carry the Required data-annotation attribute,
 * and only Password raises change notifications through SetProperty.
 */
using System.ComponentModel.DataAnnotations;

namespace GalsaVo.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        private string _password;

        [RequiredAttribute]
        public string Username { get; set; }

        [RequiredAttribute]
        public string Password { 
            get => _password;
            set {
                SetProperty(ref _password, value);
            }
        }

        public LoginViewModel()
        {

        }
    }
}

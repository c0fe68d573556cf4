/*
 * Loads a user profile from the user service when LoadProfileCommand runs and exposes it as
 * Profile for binding.
 */
using System;
using GalsaVo.Model;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class ProfileViewModel:BaseViewModel
    {
        public UserProfile Profile
        {
            get;
            set;
        }
        public Command LoadProfileCommand { get; set; }
        public ProfileViewModel()
        {
            LoadProfileCommand = new Command(async () => await ExecuteLoadProfileCommand());
        }
        async Task ExecuteLoadProfileCommand()
        {
            Profile = await _userService.GetUserProfile();

            // Profile is an auto-property with no notification of its own, so the change is raised
            // by hand after the await.
            OnPropertyChanged("Profile");
        }
    }
}

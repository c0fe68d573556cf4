/*
 * Carries a user's profile fields and the LoadUser and UpdateUser commands for binding. The fields
 * are plain auto-properties that raise no change notifications.
 */
using GalsaVo.Model;
using GalsaVo.Util;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class UserProfileViewModel : BaseViewModel
    {
        public string Name { get; set; }

        public string PaternalSurename { get; set; }

        public string MaternalSurename { get; set; }

        public string Gender { get; set; }

        public string PhoneNumber { get; set; }

        public DateTime BirthDate { get; set; }

        public ICommand LoadUser { get; }

        public ICommand UpdateUser { get; }
    }
}

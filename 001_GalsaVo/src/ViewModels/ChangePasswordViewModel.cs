using System.ComponentModel.DataAnnotations;

namespace GalsaVo.ViewModels
{
	/// <summary>
	/// Both fields are marked required through data annotations.
	/// </summary>
	public class ChangePasswordViewModel : BaseViewModel
	{
		/// <summary>
		/// Define the Password property
		/// </summary>
		[Required]
		public string Password { get; set; }

		/// <summary>
		/// Define the PasswordConfirmation property
		/// </summary>
		[Required]
		public string PasswordConfirmation { get; set; }
        public ChangePasswordViewModel()
        {

        }
	}
}

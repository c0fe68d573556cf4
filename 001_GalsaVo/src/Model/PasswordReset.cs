/*
 * Carries the email address used to request a password reset.
 */
namespace GalsaVo.Model
{
    public class PasswordReset
    {
        public string Email { get; set; }
    }
}

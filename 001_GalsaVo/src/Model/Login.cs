/*
 * Carries the username and password pair for a login request.
 */
namespace GalsaVo.Model
{
    public class Login
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}

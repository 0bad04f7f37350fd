/*
 * Carries a sign-in request: e-mail, password, and the phone's platform, device name and OS
 * version.
 */
namespace Connect.Models
{
    public class LoginModel
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string Platform { get; set; }
        public string DeviceName { get; set; }
        public string OSVersion { get; set; }
    }
}

/*
 * Carries a sign-up request: names, e-mail, password, mobile, language and AffKey, the phone's
 * platform, device and OS version, its latitude, longitude and country, HowKnown, and the chosen
 * AppTheme.
 */
namespace Connect.Models
{
    public class RegisterModel
    {
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string Mobile { get; set; }
        public string Language { get; set; }
        public string AffKey { get; set; }
        public string Platform { get; set; }
        public string DeviceName { get; set; }
        public string OSVersion { get; set; }
        public float Latitude { get; set; }
        public float Longitude { get; set; }
        public string Country { get; set; }
        public string HowKnown { get; set; }
        public string AppTheme { get; set; }
    }
}

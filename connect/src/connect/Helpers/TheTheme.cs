/*
 * Applies the saved Settings.AppTheme string to the app-wide theme override, where "Default" lets
 * the device theme decide.
 */
using Xamarin.Forms;

namespace Connect.Helpers
{
    public static class TheTheme
    {
        public static void SetTheme()
        {
            // Any other string leaves UserAppTheme unchanged.
            switch (Settings.AppTheme)
            {
                case "Default":
                    Application.Current.UserAppTheme = OSAppTheme.Unspecified;
                    break;
                case "Light":
                    Application.Current.UserAppTheme = OSAppTheme.Light;
                    break;
                case "Dark":
                    Application.Current.UserAppTheme = OSAppTheme.Dark;
                    break;
            }
        }
    }
}

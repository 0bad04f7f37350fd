/*
 * Declares a single static database-location field on the partial App class.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SQLite;

namespace Connect
{
    public partial class App : Application
    {
        /// <summary>
        /// Static, so every part of the app shares one value.
        /// </summary>
        public static string DBLocation = string.Empty;
    }
}

// Stand-in for Rg.Plugins.Popup, for running on the stand-in phone: a popup page is a
// ContentPage shown over the app; the phone reads PopupNavigation.Instance.PopupStack.
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public ScaleAnimation Animation { get; set; }
    }
}

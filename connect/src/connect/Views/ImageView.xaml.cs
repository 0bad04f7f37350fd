/*
 * Popup page that displays a single image taken from a string source.
 */
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Connect.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageView : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ImageView(string ImgSrc)
        {
            InitializeComponent();
            // InitializeComponent must run first so that Img exists; the string converts
            // implicitly to an ImageSource.
            Img.Source = ImgSrc;
        }
    }
}

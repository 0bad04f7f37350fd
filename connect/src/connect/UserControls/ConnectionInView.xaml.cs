/*
 * StackLayout whose child views are built from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Connect.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectionInView : StackLayout
    {
        public ConnectionInView()
        {
            // Builds the XAML-defined children; named elements are null before this runs.
            InitializeComponent();
        }
    }
}

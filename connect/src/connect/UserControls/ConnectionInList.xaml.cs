/*
 * Xamarin.Forms StackLayout whose child views come from its paired XAML markup.
 */
using Xamarin.Forms;

namespace Connect.UserControls
{
    public partial class ConnectionInList: StackLayout
    {
        public ConnectionInList()
        {
            // Builds those XAML-declared children.
            InitializeComponent();
        }
    }
}

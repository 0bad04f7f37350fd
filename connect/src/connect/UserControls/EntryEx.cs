using Xamarin.Forms;

namespace Connect.UserControls
{
    /// <summary>
    /// Entry with rounded corners; the radius is drawn by the platform renderer.
    /// </summary>
    public class EntryEx : Entry
    {
        public static readonly BindableProperty BorderRadiusProperty =
            BindableProperty.Create(nameof(BorderRadius), typeof(int), typeof(EntryEx), 0);

        public int BorderRadius
        {
            get { return (int)GetValue(BorderRadiusProperty); }
            set { SetValue(BorderRadiusProperty, value); }
        }
    }
}

// Stand-in for MarcTron ads (NuGet MarcTron.Admob), for running on the stand-in phone: the banner
// view keeps its ad unit id, which the stand-in phone shows as an "ad" line.
using Xamarin.Forms;

namespace MarcTron.Plugin.Controls
{
    public class MTAdView : View
    {
        public static readonly BindableProperty AdsIdProperty =
            BindableProperty.Create(nameof(AdsId), typeof(string), typeof(MTAdView));

        public string AdsId
        {
            get => (string)GetValue(AdsIdProperty);
            set => SetValue(AdsIdProperty, value);
        }
    }
}

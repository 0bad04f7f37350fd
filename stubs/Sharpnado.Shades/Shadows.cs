// Stand-in for Sharpnado.Shades (NuGet Sharpnado.Shadows), for running on the stand-in phone:
// the shadow wrapper keeps its shades and corner radius; the console phone draws no shadows.
using System.Collections.Generic;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://sharpnado.com", "Sharpnado.Shades")]

namespace Sharpnado.Shades
{
    /// <summary>
    /// Initialize ignores both flags here, unlike the library's version, which turns its own
    /// logging on or off from them.
    /// </summary>
    public static class Initializer
    {
        /// <summary>Nothing to set up on the stand-in phone.</summary>
        public static void Initialize(bool loggerEnable, bool debugLogEnable)
        {
        }
    }

    public class Shadows : ContentView
    {
        public static readonly BindableProperty ShadesProperty =
            BindableProperty.Create(nameof(Shades), typeof(IEnumerable<Shade>), typeof(Shadows));

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(Shadows), 0);

        public IEnumerable<Shade> Shades
        {
            get => (IEnumerable<Shade>)GetValue(ShadesProperty);
            set => SetValue(ShadesProperty, value);
        }

        public int CornerRadius
        {
            get => (int)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }

    public class Shade : BindableObject
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(Shade), Color.Black);

        public static readonly BindableProperty BlurRadiusProperty =
            BindableProperty.Create(nameof(BlurRadius), typeof(double), typeof(Shade), 0d);

        public static readonly BindableProperty OpacityProperty =
            BindableProperty.Create(nameof(Opacity), typeof(double), typeof(Shade), 1d);

        public static readonly BindableProperty OffsetProperty =
            BindableProperty.Create(nameof(Offset), typeof(Point), typeof(Shade), default(Point));

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public double BlurRadius
        {
            get => (double)GetValue(BlurRadiusProperty);
            set => SetValue(BlurRadiusProperty, value);
        }

        public double Opacity
        {
            get => (double)GetValue(OpacityProperty);
            set => SetValue(OpacityProperty, value);
        }

        public Point Offset
        {
            get => (Point)GetValue(OffsetProperty);
            set => SetValue(OffsetProperty, value);
        }
    }

    public class ShadesCollection : List<Shade>
    {
    }
}

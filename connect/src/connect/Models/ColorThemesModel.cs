/*
 * Names a color theme and gives its light, middle and dark color values.
 */
namespace Connect.Models
{
    public class ColorThemesModel
    {
        public string ThemeName { get; set; }
        public string ColorLight { get; set; }
        public string ColorMiddle { get; set; }
        public string ColorDark { get; set; }
    }
}

using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Connect.Resources
{
    /// <summary>
    /// {res:Translate key} gives the AppResources text for the key in the current culture, or the
    /// key itself when there is no such text.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return AppResources.ResourceManager.GetString(Text, AppResources.Culture) ?? Text;
        }
    }
}

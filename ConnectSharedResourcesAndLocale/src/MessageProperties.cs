/*
 * The locale property key is the namespace string plus a dotted suffix.
 */
using Connect.Shared;

namespace Connect.Shared.ResourcesAndLocale
{
    public class MessageProperties
    {
        public const string NamespaceName = "ContentExplorer";
        public const string ClientUICultureNamePropertyName = "ContentExplorer.ClientLocaleName";
        
    }
}

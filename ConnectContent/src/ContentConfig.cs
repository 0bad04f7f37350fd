using System.Configuration;

namespace Connect.Content
{
    /// <summary>
    /// Content has a configuration for the indexing and extraction providers it uses. 
    /// </summary>
    public class ContentConfig : ConfigurationSection
    {
        /// <summary>
        /// Section path in the configuration file; it must match the section's registered group and
        /// name.
        /// </summary>
        private const string ENTITY_CONFIGURATION = "Connect/Content";
        private const string ENTITY_PROVIDER_ELEMENT_NAME = "Providers";
        private const string ENTITY_CONTENT_PROPERTIES = "Properties";
        private const string BASIC_SEARCH_PROPERTIES = "BasicSearchProperties";

        /// <summary>
        /// Returns the current instance of the configuration section
        /// </summary>
        public static ContentConfig Instance { get { return m_instance; } }

        /// <summary>
        /// Read once when the type is first used; if the section is absent or of another type, the
        /// as-cast leaves Instance null for the life of the process.
        /// </summary>
        private static ContentConfig m_instance = ConfigurationManager.GetSection(ENTITY_CONFIGURATION) as ContentConfig;

        /// <summary>
        /// Content needs to know which providers to create.
        /// </summary>
        [ConfigurationProperty(ENTITY_PROVIDER_ELEMENT_NAME)]
        public ContentProviderCollection Providers
        {
            // The cast follows the declared property type, so the configuration system creates
            // this collection when the element is absent.
            get { return (ContentProviderCollection)this[ENTITY_PROVIDER_ELEMENT_NAME]; }
        }
        
        /// <summary>
        /// The various properties that are available for the content can be configured and controlled here.
        /// </summary>
        [ConfigurationProperty(ENTITY_CONTENT_PROPERTIES)]
        public ContentPropertyCollection Properties
        {
            get { return (ContentPropertyCollection)this[ENTITY_CONTENT_PROPERTIES]; }
        }

        /// <summary>
        /// Need to configure the properties that are basically searchable
        /// </summary>
        [ConfigurationProperty(BASIC_SEARCH_PROPERTIES, IsDefaultCollection = true)]
        public BasicSearchPropertyCollection BasicSearchProperties
        {
            // The section's one default collection: the configuration system allows only one per
            // element, and this is the collection the services read.
            get { return (BasicSearchPropertyCollection) this[BASIC_SEARCH_PROPERTIES]; }
        }

    }
}

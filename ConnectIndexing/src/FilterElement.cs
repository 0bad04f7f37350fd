/*
 * Binds a configuration element with a required key attribute Id and a child collection of
 * conditions, reading and writing both through the base element's property bag.
 */
using System.Configuration;

namespace Connect.Indexing
{
    public sealed class FilterElement : ConfigurationElement
    {
        private const string FILTER_ID = "Id";
        private const string CONDITIONS_NAME = "Conditions";
        [ConfigurationProperty(FILTER_ID, IsKey = true, IsRequired = true)]
        public string Id
        {
            get { return (string)base[FILTER_ID]; }
            set { base[FILTER_ID] = value; }
        }

        /// <summary>
        /// Marking it the default collection lets condition entries sit directly inside the
        /// element; there is no setter because the base element supplies the collection.
        /// </summary>
        [ConfigurationProperty(CONDITIONS_NAME, IsDefaultCollection = true)]
        public ConditionsCollection Conditions
        {
            get { return (ConditionsCollection)base[CONDITIONS_NAME]; }
        }
    }
}

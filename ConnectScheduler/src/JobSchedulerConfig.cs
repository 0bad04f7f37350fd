/*
 * Configuration section read from "Connect/Scheduler" that holds a collection of named scheduler
 * properties, such as the worker count.
 */
using System.Configuration;

namespace Connect.Scheduler
{
    public class JobSchedulerConfig : ConfigurationSection
    {
        public JobSchedulerConfig()
        {
        }

        private const string ENTITY_CONFIGURATION_SCHEDULER = "Connect/Scheduler";
        private const string ENTITY_SCHEDULER_PROPERTIES = "Properties";

        /// <summary>
        /// Loaded once when the type is initialized; the "as" cast leaves it null if the section is
        /// absent or of another type, so callers must check for null.
        /// </summary>
        static JobSchedulerConfig m_instance = ConfigurationManager.GetSection(ENTITY_CONFIGURATION_SCHEDULER) as JobSchedulerConfig;

        public static JobSchedulerConfig Instance
        {
            get
            {              
                return m_instance;
            }
        }

        /// <summary>
        /// With IsDefaultCollection set, the property elements can sit directly inside the section
        /// without a wrapping "Properties" element.
        /// </summary>
        [ConfigurationProperty(ENTITY_SCHEDULER_PROPERTIES, IsDefaultCollection = true)]
        public SchedulerPropertyCollection Properties
        {
            get
            {
                return (SchedulerPropertyCollection)this[ENTITY_SCHEDULER_PROPERTIES];
            }
        }
        
    }
}

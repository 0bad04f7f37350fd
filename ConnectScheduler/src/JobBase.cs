/*
 * Decides whether a job type may run by reading an appSettings key made of the runtime type's full
 * name plus ".Enabled", and caches each answer in a static map shared by all instances. The
 * constructor also sets the thread cultures for each new job.
 */
using System;
using System.Collections.Concurrent;
using System.Configuration;
using Connect.Shared.ResourcesAndLocale;

namespace Connect.Scheduler
{
    public abstract class JobBase
    {
        protected JobBase()
        {
            //Set the cultures for the new thread
            ApplicationCulture.SetThreadCultures();
        }

        private static ConcurrentDictionary<string, bool> _enabledFlagPerDerivedCLass = new ConcurrentDictionary<string, bool>();
        private static object _lock = new object();
        /// <summary>
        /// Caches per derived type, not per instance, so all jobs of one class share one answer
        /// until the process restarts.
        /// </summary>
        private static bool IsJobEnabled(JobBase job)
        {
            try
            {
                string derivedClassFullName = job.GetType().FullName;

                //Check if the entry for this Job type already exists
                if (_enabledFlagPerDerivedCLass.ContainsKey(derivedClassFullName))
                    return _enabledFlagPerDerivedCLass[derivedClassFullName];
                
                // Double-checked lookup: the lock keeps two threads from reading configuration for
                // the same type at once, and the second check returns the value another thread may
                // have stored meanwhile.
                lock (_lock)
                {
                    if (_enabledFlagPerDerivedCLass.ContainsKey(derivedClassFullName))
                        return _enabledFlagPerDerivedCLass[derivedClassFullName];

                    string configPropertyName = derivedClassFullName + ".Enabled";
                    // A missing key gives a null value, so Trim fails and the catch below caches
                    // true.
                    string enabledPropertyValue = ConfigurationManager.AppSettings[configPropertyName].Trim();

                    bool enabled;
                    if (!string.IsNullOrEmpty(enabledPropertyValue))
                    {
                        if (bool.TryParse(enabledPropertyValue, out enabled))
                        {
                            _enabledFlagPerDerivedCLass[derivedClassFullName] = enabled;
                            return enabled;
                        }

                        // An unparseable value such as "yes" returns true but is not cached, so
                        // the setting is read again on the next call.
                        return true;
                    }

                    _enabledFlagPerDerivedCLass[derivedClassFullName] = true;
                    return true;
                }

            }
            catch
            {
                // Make sure this job is executed
                _enabledFlagPerDerivedCLass[job.GetType().FullName] = true;
                return true;
            }
        }


        public bool IsEnabled { get { return IsJobEnabled(this); } }
    }
}

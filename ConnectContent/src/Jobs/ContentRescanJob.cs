using Connect.Extraction;
using Connect.Scheduler;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Connect.Content.Jobs
{
    /// <summary>
    /// This job will check if there are new file types being added config and
    /// if so will schedule rescan job for all folders
    /// </summary>
    internal class ContentRescanJob : Job, IJobOnlyOneScheduledConcurrently
    {
        #region private fields

        //execution delay for content rescan job
        private static TimeSpan m_executionDelay = new TimeSpan(0, 15, 0);// 15 mins after application starts
        /// <summary>
        /// Also the text this job is listed under. Both public constructors pass it with the fixed
        /// delay.
        /// </summary>
        private const string DESCRIPTION = "Content Rescan";

        //format of config date to be saved in properties DB table
        private const string CONFIG_DATE_FORMAT_STRING = "yyyy-MM-dd HH:mm:ss";

        #endregion

        // constructor for existing content rescan instance
        public ContentRescanJob(Dictionary<string, DateTime> currentConfigDates)
            : base(JobPriority.Low, DESCRIPTION, m_executionDelay)
        {
            // Null here leaves Properties empty. The next run then sees every current file type as
            // new, because the counts differ.
            SetProperties(currentConfigDates);
        }

        /// <summary>
        /// constructor for content rescan job instance to be scheduled for first time after application restarts
        /// </summary>
        public ContentRescanJob()
            : base(JobPriority.Low, DESCRIPTION, m_executionDelay)
        {
            Dictionary<string, DateTime> currentConfigDates = GetCurrentFileExtensionConfigDates();
            SetProperties(currentConfigDates);
        }

        /// <summary>
        /// One property per file type, holding its date as text. Properties.Add throws on a
        /// duplicate key, but keys come from a dictionary, so each name appears once.
        /// </summary>
        private void SetProperties(Dictionary<string, DateTime> currentConfigDates)
        {
            if (currentConfigDates != null)
            {
                string dateString;
                foreach (string fileTypeName in currentConfigDates.Keys)
                {
                    dateString = currentConfigDates[fileTypeName].ToString(CONFIG_DATE_FORMAT_STRING, CultureInfo.InvariantCulture);
                    Properties.Add(fileTypeName, dateString);
                }
            }
        }

        private Dictionary<string, DateTime> GetCurrentFileExtensionConfigDates()
        {
            return ExtractionManagerFactory.GetExtractionManager().GetAllFileTypeConfigurationDates();
        }

        /// <summary>
        /// Rebuilds a job from its saved id, time and properties. Properties holds the date strings
        /// written by SetProperties.
        /// </summary>
        public ContentRescanJob(Guid id, String description, JobPriority priority, DateTime createTime, Dictionary<string, string> properties)
            : base(id, description, priority, createTime, properties)
        {
        }

        /// <summary>
        /// Rebuilds the baseline, reads the current dates, queues the rescans and then reschedules
        /// itself. If anything throws before the last step, no further run is scheduled.
        /// </summary>
        protected override void OnExecute()
        {
            //convert the properties to fileTypeName,configDate format so as to comapre with the current config below
            //compare each file type configuration date and in case anything is changed, schedule a content rescan for all folders
            Dictionary<string, DateTime> oldConfigDates = new Dictionary<string, DateTime>();
            DateTime configDate;
            foreach (string fileTypeName in Properties.Keys)
            {
                configDate = DateTime.MinValue;
                // A stored value that does not match the format becomes DateTime.MinValue. It then
                // differs from any real configuration date, so that file type counts as changed.
                if (!DateTime.TryParseExact(Properties[fileTypeName], CONFIG_DATE_FORMAT_STRING, CultureInfo.InvariantCulture, DateTimeStyles.None, out configDate))
                {
                    configDate = DateTime.MinValue;
                }
                oldConfigDates.Add(fileTypeName, configDate);
            }

            Dictionary<string, DateTime> currentConfigDates = GetCurrentFileExtensionConfigDates();

            List<string> deletedFileTypes;
            Dictionary<string, DateTime> updateFileTypes;

            // The out lists are built but only the bool decides here. Any removed, changed or
            // added file type triggers a rescan of every listed folder.
            if (CompareConfigSets(oldConfigDates, currentConfigDates, out deletedFileTypes, out updateFileTypes))
            {
                //schedule rescan for all folders
                Object[] folders = Objects.GetObjectsByParent(Guid.Empty, ObjectType.Folder);
                foreach (Object folder in folders)
                {
                    if (!folder.IsDeleted)
                    {
                        ObjectJobQueue.Instance.Enqueue(new RescanFolderJob(folder.Id, folder.FullPathString));
                    }
                }
            }

            //schedule again

            JobScheduler.Instance.Schedule(new Jobs.ContentRescanJob(currentConfigDates));
        }


        /// <summary>
        /// this function compares if the config has changed also details of changes, including newly added or deleted file types 
        /// </summary>
        private bool CompareConfigSets(Dictionary<string, DateTime> oldConfigDates, Dictionary<string, DateTime> currentConfigDates, out List<string> deletedFileTypes, out Dictionary<string, DateTime> updateFileTypes)
        {
            bool configChanged = false;
            deletedFileTypes = new List<string>();
            updateFileTypes = new Dictionary<string, DateTime>();

            DateTime oldConfigDate;
            foreach (string oldFileTypeName in oldConfigDates.Keys)
            {
                oldConfigDate = oldConfigDates[oldFileTypeName];
                if (!currentConfigDates.ContainsKey(oldFileTypeName))
                {
                    //key not present, so extension was removed. Add it to the deleted file list
                    deletedFileTypes.Add(oldFileTypeName);
                    configChanged = true;
                }
                else if (DateTime.Compare(oldConfigDate, currentConfigDates[oldFileTypeName]) != 0)
                {
                    //Config date has changed for this file type configuration.  Add it to the updated file type list.
                    updateFileTypes.Add(oldFileTypeName, currentConfigDates[oldFileTypeName]);
                    configChanged = true;
                }
            }

            //Due to the logic above, we have ensured that we can't have added file type config to list
            //so just check if counts are different
            if (oldConfigDates.Count != currentConfigDates.Count)
            {
                configChanged = true;
            }

            return configChanged;
        }
    }
}

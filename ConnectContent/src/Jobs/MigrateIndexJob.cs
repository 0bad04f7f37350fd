using System;
using System.Collections.Generic;
using Connect.Content.IndexMigration;
using Connect.Scheduler;

namespace Connect.Content.Jobs
{
    /// <summary>
    /// Job that migrates an existing index to the current version of Connect.
    /// </summary>
    public class MigrateIndexJob : Connect.Scheduler.Job, Connect.Scheduler.IJobOnlyOneScheduledConcurrently
    {
        private const string DESCRIPTION = "Migrate Index";

        /// <summary>
        /// Constructs a new migrate job.
        /// </summary>
        public MigrateIndexJob() : base(Job.JobPriority.NORMAL, DESCRIPTION) {}

        /// <summary>
        /// Reconstructs a migrate index from the base job.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="description"></param>
        /// <param name="priority"></param>
        /// <param name="createTime"></param>
        /// <param name="properties"></param>
        public MigrateIndexJob(Guid id, string description, JobPriority priority, DateTime createTime, Dictionary<string, string> properties) : base(id, description, priority, createTime, properties) {}

        /// <summary>
        /// Executes a job that migrates the Connect index across versions.
        /// </summary>
        protected override void OnExecute()
        {
            // This skips building the migrator when the job was cancelled before it started.
            if (this.IsCancelled())
            {
                return;
            }

            Migrator mig = new Migrator();
            // Migration stops at the next cancellation check once the cancel event is set, leaving
            // batches that were already saved in place.
            mig.Migrate(m_cancelEvent);
        }
    }
}

/*
 * Queues one crawl job for each root folder when executed, passing the folder's id and full path,
 * so the indexing work itself happens in those queued jobs.
 */
using System;
using System.Collections.Generic;
using Connect.Scheduler;

namespace Connect.Content
{
    public class ReindexJob : Job, IJobOnlyOneScheduledConcurrently
    {
        public ReindexJob()
            : base(JobPriority.BelowNormal, "Reindex Content")
        {
        }

        /// <summary>
        /// Same name and priority as the default constructor, but execution is delayed by the given
        /// span.
        /// </summary>
        public ReindexJob( TimeSpan executionDelay ) 
            : base( JobPriority.BelowNormal, "Reindex Content", executionDelay )
        {
        }

        public ReindexJob( Guid id, string description, JobPriority priority, DateTime createTime, Dictionary<string, string> properties ) 
            : base( id, description, priority, createTime, properties )
        {
        }

        protected override void OnExecute()
        {
            // Get all root folders and crawl them
            Object[] relevantFolders = Objects.GetObjectsByParent( Guid.Empty, ObjectType.Folder );

            // If there are no root folders, nothing is queued.
            foreach ( Object relevantFolder in relevantFolders )
                ObjectJobQueue.Instance.Enqueue( new CrawlFolderJob( relevantFolder.Id, relevantFolder.FullPathString ) );
        }
    }
}

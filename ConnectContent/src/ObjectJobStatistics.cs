namespace Connect.Content
{
    using System.Collections.Generic;

    /// <summary>
    /// Job Statistics of the Content Indexing Service
    /// </summary>
    public class ObjectJobStatistics
    {
        /// <summary>
        /// Internal so only the indexing service builds snapshots; callers read them but cannot
        /// change the counts, since every setter is private.
        /// </summary>
        internal ObjectJobStatistics(int waitingJobs, int folderDirtyJobs, int folderCrawlJobs, int folderDeleteJobs, int fileDirtyJobs, int fileDeepIndexJobs, int fileDeleteJobs, List<ObjectJob> topPrioritizedQueuedJobs)
        {
            WaitingJobs = waitingJobs;
            FolderDirtyJobs = folderDirtyJobs;
            FolderCrawlJobs = folderCrawlJobs;
            FolderDeleteJobs = folderDeleteJobs;
            FileDirtyJobs = fileDirtyJobs;
            // The deep-index count is exposed as FileDeepJobs, not under the parameter's name.
            FileDeepJobs = fileDeepIndexJobs;
            FileDeleteJobs = fileDeleteJobs;
            // A null list becomes an empty one, so readers can enumerate TopPrioritizedQueuedJobs
            // without a null check. A list that is passed in is stored as given, not copied, so
            // later changes by the caller show through.
            TopPrioritizedQueuedJobs = topPrioritizedQueuedJobs == null ? new List<ObjectJob>() : topPrioritizedQueuedJobs;
        }

        /// <summary>
        /// Gets the number of waiting jobs.
        /// </summary>
        /// <value>The number of waiting jobs.</value>
        public int WaitingJobs { get; private set; }

        /// <summary>
        /// Gets the number of pending dirty file jobs.
        /// </summary>
        /// <value>The number of pending dirty file jobs.</value>
        public int FileDirtyJobs { get; private set; }
        
        /// <summary>
        /// Gets the number of pending deep index file jobs
        /// </summary>
        /// <value>The number of pending deep index file jobs.</value>
        public int FileDeepJobs { get; private set; }

        /// <summary>
        /// Gets the number of pending delete file jobs.
        /// </summary>
        /// <value>The number of pending delete file jobs.</value>
        public int FileDeleteJobs { get; private set; }

        /// <summary>
        /// Gets the number of pending dirty folder jobs.
        /// </summary>
        /// <value>The number of pending dirty folder jobs.</value>
        public int FolderDirtyJobs { get; private set; }

        /// <summary>
        /// Gets the number of pending crawl folder jobs.
        /// </summary>
        /// <value>The number of pending crawl folder jobs.</value>
        public int FolderCrawlJobs { get; private set; }
      
        /// <summary>
        /// Gets the number of pending delete folder jobs.
        /// </summary>
        /// <value>The number of pending delete folder jobs.</value>
        public int FolderDeleteJobs { get; private set; }

        /// <summary>
        /// Gets the list of top prioritized queued jobs.
        /// </summary>
        /// <value>The list of top prioritized queued jobs.</value>
        public List<ObjectJob> TopPrioritizedQueuedJobs { get; private set; }
    }
}

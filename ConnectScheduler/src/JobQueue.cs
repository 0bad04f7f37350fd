/*
 * Thin wrapper that passes enqueue, dequeue and count calls straight to the job store taken from
 * the shared MetaStorage.
 */
namespace Connect.Scheduler
{
    class JobQueue
    {
        private IJobStore m_jobStore;

        public JobQueue()
        {
            m_jobStore = Connect.MetaStore.MetaStorage.Instance.GetStore<IJobStore>();
        }

        public void Enqueue(Job job)
        {
            m_jobStore.EnqueueJob(job);
        }

        public Job Dequeue(Job.JobPriority priority)
        {
            return m_jobStore.DequeueJob(priority);
        }

        public int NumberOfJobs
        {
            get
            {
                return m_jobStore.TotalJobs;
            }
        }
    }
}

using System;
using Connect.MetaStore;

namespace Connect.Scheduler
{
    /// <summary>
    /// Persistent job queue contract served through MetaStorage.
    /// </summary>
    public interface IJobStore : IStore
    {
        /// <summary>
        /// This method returns an array of the existing Jobs 
        /// </summary>
        /// <returns>Job instances array</returns>
        Job[] GetJobs();

        /// <summary>
        /// This method returns the number of jobs ever in the queue..
        /// </summary>
        int TotalJobs { get; }

        /// <summary>
        /// This method returns the number of jobs currently in the queue..
        /// </summary>
        int TotalCurrentJobs { get; }

        // This method enqueues the recieved Job instance
        void EnqueueJob(Job job);

        // This method dequeues a Job instance in the queue
        Job DequeueJob(Job.JobPriority priority);

        /// <summary>
        /// Returns the next job regardless of time; its null behaviour on an empty queue is up to
        /// the implementation.
        /// </summary>
        Job GetNextFutureJob();

        /// <summary>
        /// jobClassName is compared to the stored Class value, which the scheduler sets to the
        /// assembly-qualified type name.
        /// </summary>
        Job[] GetAllJobsByClass(string jobClassName);

        void DeleteJob(Guid id);
    }
}

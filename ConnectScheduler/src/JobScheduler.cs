using System;
using System.Collections.Generic;
using System.Threading;


namespace Connect.Scheduler
{
    public class JobScheduler
    {
        private static JobScheduler m_scheduler = null;

        public static JobScheduler Instance
        {
            get
            {
                // Creation is not locked; two threads on first access could each build an
                // instance.
                if (m_scheduler == null)
                {
                    m_scheduler = new JobScheduler();
                }
                return m_scheduler;
            }
        }

        private AutoResetEvent m_jobAvaliableEvent = new AutoResetEvent(false);
        private ManualResetEvent m_shutdownEvent = new ManualResetEvent(false);

        private static string MAX_WORKERS = "MaxWorkers";
        private static int DEFAULT_MAX_WORKERS = 1;
        
        private List<JobWorker> m_workers = new List<JobWorker>();

        private JobScheduler()
        {
        }

        /// <summary>
        /// initialize the jobscheduler and all the workers it manages.  The
        /// MaxWorkers property is used to determine how many worker threads to 
        /// create.
        /// </summary>
        public void Initialize()
        {
            // MaxWorkers is read again on each loop test, so config is scanned once per worker
            // created.
            for(int workerCount = 0; workerCount < MaxWorkers; workerCount++)
            {
                m_workers.Add(new JobWorker(m_jobAvaliableEvent, m_shutdownEvent));
            }
        }

        /// <summary>
        /// looks in the configuration for the max worker configuration setting
        /// to determine how many workers we create. If we do not find it, we
        /// will create default number of workers.
        /// </summary>
        private int MaxWorkers
        {
            get
            {
                JobSchedulerConfig config = JobSchedulerConfig.Instance;
                if (config != null)
                {
                    foreach (SchedulerPropertyElement element in config.Properties)
                    {
                        if (element.Name == MAX_WORKERS)
                        {
                            // The first element named "MaxWorkers" wins; a value that is not an
                            // integer throws here instead of falling back to the default.
                            return int.Parse(element.Value);
                        }
                    }
                }
                return DEFAULT_MAX_WORKERS;
            }
        }

        /// <summary>
        /// The public method used to add jobs for the JobScheduler to handle.
        /// </summary>
        /// <param name="job"></param>
        public void Schedule(Job job)
        {
            IJobStore jobStore = MetaStore.MetaStorage.Instance.GetStore<IJobStore>();

            // For these types only the oldest stored or new job survives. Example: stored jobs at
            // 10:00 and 10:05 with a new one at 10:10 keep 10:00 and delete 10:05; the new job is
            // not queued.
            if (job is IJobOnlyOneScheduledConcurrently)
            {
                Job[] similarJobs = jobStore.GetAllJobsByClass(job.GetType().AssemblyQualifiedName);

                Guid jobToRun = job.Id;
                DateTime createTime = job.CreateTime;

                foreach (Job similarJob in similarJobs)
                {
                    // A stored job older than the current oldest is kept, and the previous oldest
                    // is deleted when it was a stored job.
                    if (similarJob.CreateTime < createTime)
                    {
                        if (jobToRun != job.Id)
                        {
                            jobStore.DeleteJob(jobToRun);
                        }
                        jobToRun = similarJob.Id;
                        createTime = similarJob.CreateTime;
                    }
                    else
                    {
                        jobStore.DeleteJob(similarJob.Id);
                    }
                }

                // Another job of this type is older, so this one is dropped.
                if (jobToRun != job.Id)
                {
                    return;
                }
            }

            jobStore.EnqueueJob(job);
            // AutoResetEvent releases a single waiting worker per scheduled job.
            m_jobAvaliableEvent.Set();
        }

        /// <summary>
        /// Going away call.  Notify all our child threads to complete.
        /// </summary>
        public void Shutdown()
        {
            // Set before telling workers so any waiting on it wake and see the shutdown.
            m_shutdownEvent.Set();

            foreach (JobWorker worker in m_workers)
            {
                worker.Shutdown();
            }
        }
    }
}

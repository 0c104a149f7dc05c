using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
    /// <summary>
    /// A simple scheduler for AsyncJobs with all methods being thread-safe.
    /// </summary>
    internal sealed class AsyncJobScheduler : IDisposable
    {
        #region Inner Classes, Structs, Enums
        //
        // Inner Classes, Structs, Enums
        //
        internal enum ExecuterState { Normal, Suspend, Resume };

        //
        // internal sealed class AsyncJobList
        //
        /// <summary>
        /// A class which holds a list of AsyncJob(s) with methods to easily perform some operations on the list.
        /// Thread-safe dependent of the list!
        /// </summary>
        internal sealed class AsyncJobList : List<AsyncJob>
        {
            #region Methods
            //
            // Methods
            //
            /// <summary>
            /// Removes the AsyncJob with the specified job id from this list.
            /// </summary>
            /// <param name="jobId">The job id.</param>
            internal void RemoveById(string jobId)
            {
                // List.Remove drops only the first match; SetJob cancels any job with the same id
                // before adding, so one match is expected.
                AsyncJob asyncJob = FindAsyncJobById(jobId);
                if (asyncJob != null)
                    Remove(asyncJob);
            }

            /// <summary>
            /// Gets the AsyncJob with the specified job id.
            /// </summary>
            /// <param name="jobId">The job id.</param>
            /// <param name="asyncJob">The AsyncJob with the specified job id.</param>
            /// <returns>true if the job id was found, otherwise false.</returns>
            internal bool TryGetValue(string jobId, out AsyncJob asyncJob)
            {
                // False means the id is absent, not that a null job was stored; Find returns null
                // for both.
                asyncJob = FindAsyncJobById(jobId);
                if (asyncJob == null)
                    return false;

                return true;
            }

            private AsyncJob FindAsyncJobById(string jobId)
            {
                // Linear search comparing ids with string equality; a null jobId matches only jobs
                // whose Id is null.
                return Find(asyncJob => asyncJob.Id == jobId);
            }
            #endregion
        }
        #endregion

        #region Member Fields
        //
        // Member Fields
        //
        private volatile int m_MaxJobThreadCount;

        // [SyncRoot: m_TodoJobs] and [SyncRoot: m_DoneJobs] and
        // [SyncRoot: m_RunningJobExecuters] always must be locked (OR synchronized) within [SyncRoot: this]
        // to guarantee thread-safe operation!!

        // GENERALLY: NEVER access a resource which is "thread-safed" with another
        //            [SyncRoot: this]! Always use a consistent [SyncRoot: this]! (e.g. when calling
        //            a method within the current instance)
        // EXAMPLE:
        // [SyncRoot: A] { Call method <void GetObject(B)> }
        // [SyncRoot: B] { Access member or method on B to get something }

        private AsyncJobList m_TodoJobs;
        /// <summary>
        /// Keyed by job id; Dictionary.Add throws on a duplicate, so an id must leave this map
        /// before a finished job with that id is added again.
        /// </summary>
        private Dictionary<string, AsyncJob> m_DoneJobs;
        /// <summary>
        /// Holds only executers started by the scheduler thread; its Count is checked against
        /// m_MaxJobThreadCount before another job starts.
        /// </summary>
        private Dictionary<string, AsyncJobExecuter> m_RunningJobExecuters;

        private Thread m_SchedulerThread;
        private ManualResetEvent m_ExitThreadEvent;
        /// <summary>
        /// Signalled after every finished executer so the scheduler loop checks again for a free
        /// slot for waiting jobs.
        /// </summary>
        private AutoResetEvent m_JobExecuterFinishedEvent;
        private AutoResetEvent m_JobAddedEvent;

        /// <summary>
        /// The outer lock: every read or change of the three job collections happens inside it, and
        /// the collection SyncRoots are taken only after it.
        /// </summary>
        private object m_SyncRoot;
        #endregion

        #region Constructors
        //
        // Constructors
        //
        internal AsyncJobScheduler(int maxJobThreadCount)
        {
            // Not checked: at zero or below the scheduler loop never starts a job, and jobs wait
            // until fetched with GetJobResult or cancelled.
            m_MaxJobThreadCount = maxJobThreadCount;

            m_SyncRoot = new object();

            m_ExitThreadEvent = new ManualResetEvent(false);
            m_JobAddedEvent = new AutoResetEvent(false);
            m_JobExecuterFinishedEvent = new AutoResetEvent(false);

            m_TodoJobs = new AsyncJobList();
            m_DoneJobs = new Dictionary<string, AsyncJob>();
            m_RunningJobExecuters = new Dictionary<string, AsyncJobExecuter>();

            // The scheduler thread starts here and only stops in Dispose; it is a foreground
            // thread, so an undisposed scheduler keeps the process alive.
            m_SchedulerThread = new Thread(SchedulerLoop);
            m_SchedulerThread.Start();
        }
        #endregion

        #region Properties
        //
        // Properties
        //
        /// <summary>
        /// The maximum number of jobs running at the same time.
        /// </summary>
        internal int MaxJobThreadCount
        {
            get { return m_MaxJobThreadCount; }
            // A larger value only takes effect on the next wake-up of the scheduler loop, which
            // happens when a job is added or an executer finishes.
            set { m_MaxJobThreadCount = value; }
        }
        #endregion

        #region Methods
        //
        // Methods
        //
        /* [Method is thread-safe] */
        /// <summary>
        /// Removes the AsyncJob with the specified job id from the list of running,
        /// already finished jobs or jobs and stops the job thread if already running.
        /// When called by the JobRunner of the AsyncJob which is going to be removed
        /// this method needs the parameter wait to be false OR the current instance
        /// will be waiting for its own AsyncJobExecuter to exit.
        /// </summary>
        /// <param name="jobId">The job id.</param>
        /// <param name="wait">If true waits for a called AsyncJobExecuter which
        /// has been cancelled to exit.</param>
        internal void CancelAsyncJob(string jobId, bool wait)
        {
            AsyncJobExecuter jobExecuter = null;

            lock (m_SyncRoot)
            {
                m_RunningJobExecuters.TryGetValue(jobId, out jobExecuter);
                CancelAsyncJobUnlocked(jobId, false);
            }

            // The wait happens after m_SyncRoot is released, because the finishing executer
            // locks it in jobExecuter_Finished.
            if (wait && jobExecuter != null)
            {
                jobExecuter.WaitForExit();
            }
        }

        /* [Method is thread-safe] */
        /// <summary>
        /// Cancels the job scheduler and all AsyncJob(s). When the current instance will be disposed this method
        /// has to be invoked with wait = true to avoid writing to abandoned AsyncJob(s).
        /// </summary>
        /// <param name="wait">Synchronously waits for all running jobs to exit.
        /// When it is for any reason NOT possible to wait synchronously because the call to this
        /// method is performed by a job executer then set wait to false. However, if the called
        /// method writes to an AsyncJob this may cause an exception.</param>
        internal void Cancel(bool wait)
        {
            // Jobs not yet started get OnFinished with IsCanceled set, so callers waiting on them
            // are released and not left hanging.
            lock (m_SyncRoot)
            {
                // Cancel scheduled jobs, not yet running
                lock (((ICollection)m_TodoJobs).SyncRoot)
                {
                    foreach (AsyncJob asyncJob in m_TodoJobs)
                    {
                        asyncJob.IsCanceled = true;
                        asyncJob.OnFinished();
                    }
                    m_TodoJobs.Clear();
                }
            }

            // Cancel running jobExecuter
            List<AsyncJobExecuter> asyncJobExecutors = new List<AsyncJobExecuter>();
            {
                // Taken without m_SyncRoot, unlike the other paths; the finished handler may run
                // at the same time, but skips canceled jobs.
                lock (((ICollection)m_RunningJobExecuters).SyncRoot)
                {
                    foreach (AsyncJobExecuter asyncJobExecuter in m_RunningJobExecuters.Values)
                    {
                        asyncJobExecuter.Cancel();
                        asyncJobExecuter.AsyncJob.OnFinished();
                    }

                    asyncJobExecutors.AddRange(m_RunningJobExecuters.Values);
                    m_RunningJobExecuters.Clear();
                }

                // Waiting happens after every lock is released, so a finishing executer can still
                // enter jobExecuter_Finished without a deadlock.
                if (wait)
                {
                    foreach (AsyncJobExecuter asyncJobExecuter in asyncJobExecutors)
                        asyncJobExecuter.WaitForExit();
                }

                // Cancel finished Jobs
                {
                    // Cleared last, after the executers have stopped, so jobs that finish while
                    // being cancelled are removed too.
                    lock (m_SyncRoot)
                    {
                        lock (((ICollection)m_DoneJobs).SyncRoot)
                        {
                            foreach (AsyncJob asyncJob in m_DoneJobs.Values)
                                asyncJob.IsCanceled = true;

                            m_DoneJobs.Clear();
                        }
                    }
                }
            }
        }

        /* [Method is thread-safe] */
        /// <summary>
        /// Schedules the AsyncJob. A job with the same job id which is scheduled, running or
        /// already finished is cancelled first.
        /// </summary>
        /// <param name="asyncJob">The AsyncJob for scheduling.</param>
        internal void SetJob(AsyncJob asyncJob)
        {
            lock (m_SyncRoot)
            {
                // A job with the same id is dropped first, so a repeated SetJob replaces the older
                // request; wait is false because m_SyncRoot is held.
                CancelAsyncJobUnlocked(asyncJob.Id, false);
                m_TodoJobs.Add(asyncJob);

                // The AutoResetEvent collects several adds into one wake-up; the loop then starts
                // as many jobs as free slots allow.
                m_JobAddedEvent.Set();
            }
        }

        /* [Method is thread-safe] */
        /// <summary>
        /// Gets the AsyncJob with the specified job id. A scheduled job is run synchronously,
        /// a running job is given high priority and waited for.<br></br>
        /// WARNING: Must not be called from within the thread of the executing AsyncJob or the
        /// JobRunner / ProgressJobRunner of the executing AsyncJob, because it would wait for itself.
        /// </summary>
        /// <param name="jobId">The job id.</param>
        /// <returns>The AsyncJob for the specified job id which is already finished, not executed
        /// or already running.</returns>
        internal AsyncJob GetJobResult(string jobId)
        {
            AsyncJob asyncJob = null;
            AsyncJobExecuter asyncJobExecuter = null;
            lock (m_SyncRoot)
            {
                lock (((ICollection)m_TodoJobs).SyncRoot)
                {
                    m_TodoJobs.TryGetValue(jobId, out asyncJob);
                    if (asyncJob != null)
                    {
                        // Other executers are paused while the caller's thread runs the job
                        // itself, so it does not compete with them for the CPU.
                        SetExecutersState(null, ExecuterState.Suspend);
                        // Run job synchronously on demand
                        asyncJob.JobRunner(asyncJob);
                        asyncJob.OnFinished();
                        SetExecutersState(null, ExecuterState.Resume);
                        // Removed only after the run; holding both locks keeps the scheduler from
                        // starting the same job on a second thread meanwhile.
                        m_TodoJobs.RemoveById(jobId);
                    }
                }
                if (asyncJob == null)
                {
                    lock (((ICollection)m_RunningJobExecuters).SyncRoot)
                    {
                        m_RunningJobExecuters.TryGetValue(jobId, out asyncJobExecuter);
                    }
                    if (asyncJobExecuter != null)
                    {
                        // Every executer except the wanted one is paused, and the wanted one gets
                        // high priority, to shorten the wait.
                        SetExecutersState(asyncJobExecuter, ExecuterState.Suspend);
                        asyncJobExecuter.SetHighPriority();
                    }
                }
            }
            if (asyncJobExecuter != null)
            {
                // Waits outside m_SyncRoot, because the executer's finished handler needs that
                // lock to move the job into m_DoneJobs.
                asyncJobExecuter.AsyncJob.WaitForFinish();
                SetExecutersState(asyncJobExecuter, ExecuterState.Resume);
            }
            if (asyncJob == null)
            {
                // A result is removed when fetched, so a second GetJobResult for the same id
                // returns null.
                lock (m_SyncRoot)
                {
                    // Also reached after waiting on a running job; by then the finished handler
                    // has stored it here unless FinishWithoutQueuing was set.
                    m_DoneJobs.TryGetValue(jobId, out asyncJob);
                    if (asyncJob != null)
                        m_DoneJobs.Remove(jobId);
                }
            }

            return asyncJob;
        }

        #region Private Methods
        //
        // Private
        //
        /* Scheduler-Thread: Create job executers when needed and wait for jobs... */
        private void SchedulerLoop()
        {
            // Index 0 is the exit event; WaitAny returns the lowest signalled index, so exit takes
            // priority over new work.
            WaitHandle[] waitHandles = new WaitHandle[]
                {m_ExitThreadEvent, m_JobAddedEvent, m_JobExecuterFinishedEvent};

            while (WaitHandle.WaitAny(waitHandles) != 0)
            {
                AsyncJobExecuter asyncJobExecuter = null;

                lock (m_SyncRoot)
                {
                    // Fills every free slot in one pass; e.g. with a limit of 3, 2 running and 5
                    // waiting, exactly one job is started.
                    while (m_TodoJobs.Count > 0 && m_RunningJobExecuters.Count < m_MaxJobThreadCount)
                    {
                        lock (((ICollection)m_TodoJobs).SyncRoot)
                        {
                            lock (((ICollection)m_RunningJobExecuters).SyncRoot)
                            {
                                AsyncJob asyncJob = m_TodoJobs[0];
                                m_TodoJobs.Remove(asyncJob);
                                asyncJobExecuter = new AsyncJobExecuter(asyncJob);
                                m_RunningJobExecuters.Add(asyncJob.Id, asyncJobExecuter);
                            }
                        }
                        if (asyncJobExecuter != null)
                        {
                            asyncJobExecuter.Finished += jobExecuter_Finished;
                            // Run is called while m_SyncRoot is held; Finished is attached before
                            // it, so a job that ends at once still reports back.
                            asyncJobExecuter.Run();
                        }
                    }
                }
            }
        }

        private void jobExecuter_Finished(object sender, System.EventArgs e)
        {
            AsyncJobExecuter asyncJobExecuter = (AsyncJobExecuter)sender;
            AsyncJob asyncJob = asyncJobExecuter.AsyncJob;

            // Detached first so the handler runs only once per executer.
            asyncJobExecuter.Finished -= jobExecuter_Finished;
            bool failed;

            lock (m_SyncRoot)
            {
                // A canceled job was already removed and given OnFinished by the cancel path, so
                // it is neither stored nor finished a second time. A job that threw was canceled by
                // its executer and still holds its slot, so it is removed and finished, not stored.
                lock (((ICollection)m_RunningJobExecuters).SyncRoot)
                {
                    failed = asyncJob.IsCanceled && m_RunningJobExecuters.ContainsValue(asyncJobExecuter);
                }
                if (asyncJob.IsCanceled == false || failed)
                {
                    lock (((ICollection)m_RunningJobExecuters).SyncRoot)
                    {
                        m_RunningJobExecuters.Remove(asyncJob.Id);
                    }
                    if (asyncJob.FinishWithoutQueuing == false && failed == false)
                    {
                        lock (((ICollection)m_DoneJobs).SyncRoot)
                        {
                            m_DoneJobs.Add(asyncJob.Id, asyncJob);
                        }
                    }
                }
                // Signalled in every case, so the scheduler rechecks for waiting jobs whenever a
                // slot may have been freed.
                m_JobExecuterFinishedEvent.Set();
            }
            // Raised outside the lock so code reacting to OnFinished can call back into the
            // scheduler without blocking.
            if (asyncJob.IsCanceled == false || failed)
                asyncJob.OnFinished();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private void SetExecutersState(AsyncJobExecuter excludeExecuter, ExecuterState state)
        {
            // Callers hold m_SyncRoot or run after it; this lock keeps the executer set from
            // changing during the walk.
            lock (((ICollection)m_RunningJobExecuters).SyncRoot)
            {
                foreach (AsyncJobExecuter asyncJobExecuter in m_RunningJobExecuters.Values)
                {
                    if (asyncJobExecuter != excludeExecuter)
                    {
                        if (state == ExecuterState.Suspend)
                            asyncJobExecuter.Suspend();
                        else if (state == ExecuterState.Resume)
                            asyncJobExecuter.Resume();
                    }
                }
            }
        }

        /// <summary>
        /// The caller must hold m_SyncRoot. A job is looked for in order: waiting, running, done;
        /// only the first place where it is found is handled.
        /// </summary>
        private void CancelAsyncJobUnlocked(string jobId, bool wait)
        {
            AsyncJob asyncJob = null;
            if (m_TodoJobs.TryGetValue(jobId, out asyncJob))
            {
                m_TodoJobs.RemoveById(jobId);
                asyncJob.IsCanceled = true;
                asyncJob.OnFinished();
            }

            // asyncJob stays null only when the id was not waiting, so at most one of the three
            // places is cleared.
            if (asyncJob == null)
            {
                AsyncJobExecuter asyncJobExecuter = null;
                m_RunningJobExecuters.TryGetValue(jobId, out asyncJobExecuter);
                if (asyncJobExecuter != null)
                {
                    asyncJob = asyncJobExecuter.AsyncJob;
                    asyncJobExecuter.Cancel();
                    asyncJobExecuter.AsyncJob.OnFinished();
                    // Removed here, before the finished handler runs; that handler sees IsCanceled
                    // and does not touch the map again.
                    m_RunningJobExecuters.Remove(jobId);
                    if (wait)
                        asyncJobExecuter.WaitForExit();
                }
                else
                {
                    // A done job is only marked canceled and dropped; OnFinished already ran for
                    // it when it finished.
                    AsyncJob finishedAsyncJob = null;
                    if (m_DoneJobs.TryGetValue(jobId, out finishedAsyncJob))
                    {
                        finishedAsyncJob.IsCanceled = true;
                        m_DoneJobs.Remove(jobId);
                    }
                }
            }
        }
        #endregion
        #endregion

        #region IDisposable Member
        //
        // IDisposable Member
        //
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public void Dispose()
        {
            // Runs before the exit event so no running executer writes to a job after teardown;
            // wait is true for that reason.
            Cancel(true);

            m_ExitThreadEvent.Set();
            // The events are closed only after Join, because the loop still waits on them until it
            // exits.
            m_SchedulerThread.Join();

            m_JobAddedEvent.Close();
            m_ExitThreadEvent.Close();
            m_JobExecuterFinishedEvent.Close();
        }
        #endregion
    }
}

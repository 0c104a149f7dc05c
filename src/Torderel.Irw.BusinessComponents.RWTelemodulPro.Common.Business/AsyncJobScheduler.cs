/*
 * Schedules AsyncJobs over a bounded number of threads. A job waits in a FIFO list, then moves
 * into a dictionary of running executers keyed by job id when the scheduler thread starts it. When
 * its executer finishes, it moves into a done dictionary, unless it was created to finish without
 * queuing. The scheduler thread wakes on a new job or a finished executer and starts queued jobs
 * while fewer than MaxJobThreadCount are running. GetJobResult lets a caller get a result early.
 * Locks are taken as m_SyncRoot first, then the collections' SyncRoot objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
    internal sealed class AsyncJobScheduler : IDisposable
    {
        /// <summary>
        /// Volatile, so a new limit set from another thread is seen by the scheduler thread on its
        /// next pass. Lowering the limit stops no running job.
        /// </summary>
        private volatile int m_MaxJobThreadCount;
               
        /// <summary>
        /// The scheduler always takes index 0, so jobs start in the order SetJob added them.
        /// </summary>
        private AsyncJobList m_TodoJobs;
        
        /// <summary>
        /// Holds finished jobs waiting for GetJobResult. Each entry is removed when it is fetched
        /// or cancelled, so a result can be fetched only once.
        /// </summary>
        private Dictionary<string, AsyncJob> m_DoneJobs;
        
        private Dictionary<string, AsyncJobExecuter> m_RunningJobExecuters;

        private Thread m_SchedulerThread;
        
        /// <summary>
        /// Manual reset, so once Dispose sets it, it stays signalled and the loop exits on its next
        /// wait.
        /// </summary>
        private ManualResetEvent m_ExitThreadEvent;
               
        /// <summary>
        /// Several Set calls on an auto-reset event merge into one wake-up. That is enough, because
        /// one pass starts as many jobs as the limit allows.
        /// </summary>
        private AutoResetEvent m_JobExecuterFinishedEvent;
        
        private AutoResetEvent m_JobAddedEvent;

        private object m_SyncRoot;


        internal AsyncJobScheduler(int maxJobThreadCount)
        {
            m_MaxJobThreadCount = maxJobThreadCount;

            m_SyncRoot = new Object();
            m_ExitThreadEvent = new ManualResetEvent(false);
            m_JobAddedEvent = new AutoResetEvent(false);
            m_JobExecuterFinishedEvent = new AutoResetEvent(false);
            m_TodoJobs = new AsyncJobList();
            m_DoneJobs = new Dictionary<string, AsyncJob>();
            m_RunningJobExecuters = new Dictionary<string, AsyncJobExecuter>();

            m_SchedulerThread = new Thread(this.SchedulerLoop);
            // The scheduler thread starts in the constructor and runs until Dispose signals the
            // exit event.
            m_SchedulerThread.Start();
        }


        internal void CancelAsyncJob(string jobId, bool wait)
        {
            AsyncJobExecuter jobExecuter = null;

            lock (m_SyncRoot)
            {
                // The executer is looked up before CancelAsyncJobUnlocked removes it from the
                // dictionary, so it can still be awaited below.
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


        /// <summary>
        /// Cancels in three steps. First, queued jobs are marked cancelled and finished. Second,
        /// running executers are cancelled, dropped and optionally awaited. Third, all stored
        /// results are cancelled and discarded.
        /// </summary>
        internal void Cancel(bool wait)
        {
            lock (m_SyncRoot)
            {
                lock (((ICollection)m_TodoJobs).SyncRoot)
                {
                    foreach (AsyncJob asyncJob in m_TodoJobs)
                    {
                        asyncJob.IsCanceled = true;

                        // Queued jobs never had an executer, so OnFinished is called here to
                        // release any callers blocked in WaitForFinish.
                        asyncJob.OnFinished();
                    }
                    m_TodoJobs.Clear();
                }
            }            
            
            {
                var jobExecuters = new List<AsyncJobExecuter>();

                {
                    lock (((ICollection)m_RunningJobExecuters).SyncRoot)
                    {
                        foreach (AsyncJobExecuter jobExecuter in m_RunningJobExecuters.Values)
                        {
                            // Cancel raises the executer's Finished only when its thread was never
                            // created. A running thread finishes later, and jobExecuter_Finished
                            // then skips it because the job is cancelled and no longer in the
                            // dictionary.
                            jobExecuter.Cancel();
                            jobExecuter.AsyncJob.OnFinished();
                        }
                        // The executers are copied out before Clear, so they can still be joined
                        // after the lock is released.
                        jobExecuters.AddRange(m_RunningJobExecuters.Values);
                        m_RunningJobExecuters.Clear();
                    }

                    // The wait happens outside all scheduler locks, because each finishing
                    // executer needs m_SyncRoot in jobExecuter_Finished.
                    if (wait)
                    {
                        foreach (AsyncJobExecuter jobExecuter in jobExecuters)
                        {
                            jobExecuter.WaitForExit();
                        }
                    }
                    

                    {
                        lock (m_SyncRoot)
                        {
                            lock (((ICollection)m_DoneJobs).SyncRoot)
                            {
                                // Runs last, so it also discards results stored by jobs that
                                // completed while the running executers were being cancelled.
                                foreach (AsyncJob asyncJob in m_DoneJobs.Values)
                                {
                                    asyncJob.IsCanceled = true;
                                }
                                m_DoneJobs.Clear();
                            }
                        }
                    }
                }
            }
        }

        
        internal int MaxJobThreadCount
        {
            get
            {
                return m_MaxJobThreadCount;
            }
            set
            {
                m_MaxJobThreadCount = value;
            }
        }


        internal void SetJob(AsyncJob asyncJob)
        {
            lock (m_SyncRoot)
            {
                // Any job with the same id that is queued, running or stored is cancelled first,
                // which keeps ids unique across the three collections. Example: calling SetJob
                // twice with id "A" while the first job is still queued removes and finishes the
                // first job and queues only the second.
                this.CancelAsyncJobUnlocked(asyncJob.Id, false);

                m_TodoJobs.Add(asyncJob);
             
                // Wakes the scheduler thread, which can start the job only after this method
                // releases m_SyncRoot.
                m_JobAddedEvent.Set();
            }
        }   


        /// <summary>
        /// Returns the job with its Result, or null when no job with that id is queued, running or
        /// stored. The cases are tried in that order: queued, then running, then done.
        /// </summary>
        internal AsyncJob GetJobResult(string jobId)
        {
            AsyncJob asyncJob = null;
            AsyncJobExecuter jobExecuter = null;

            lock (m_SyncRoot)
            {
                lock (((ICollection)m_TodoJobs).SyncRoot)
                {
                    m_TodoJobs.TryGetValue(jobId, out asyncJob);

                    if (asyncJob != null)
                    {
                        // Passing null excludes no executer, so every running thread is lowered to
                        // the lowest priority while the caller runs the job.
                        this.SetExecutersState(null, ExecuterState.Suspend);

                        // The queued job runs on the caller's thread while m_SyncRoot is held, so
                        // the scheduler thread cannot start other jobs until it returns. This job
                        // is returned directly and never enters the done dictionary.
                        asyncJob.JobRunner(asyncJob);

                        asyncJob.OnFinished();

                        this.SetExecutersState(null, ExecuterState.Resume);

                        m_TodoJobs.RemoveById(jobId);
                    }
                }

                if (asyncJob == null)
                {
                    lock (((ICollection)m_RunningJobExecuters).SyncRoot)
                    {
                        m_RunningJobExecuters.TryGetValue(jobId, out jobExecuter);
                    }

                    if (jobExecuter != null)
                    {
                        // Every other running executer is lowered, and then the awaited one is
                        // raised to the highest priority.
                        this.SetExecutersState(jobExecuter, ExecuterState.Suspend);

                        jobExecuter.SetHighPriority();
                    }
                }
            }

            if (jobExecuter != null)
            {
                // The wait is outside m_SyncRoot, because the job's executer has to take that lock
                // in jobExecuter_Finished before the job counts as finished.
                jobExecuter.AsyncJob.WaitForFinish();

                this.SetExecutersState(jobExecuter, ExecuterState.Resume);
            }

            if (asyncJob == null)
            {
                lock (m_SyncRoot)
                {
                    // Reached for a job that finished earlier and for a running job after the wait
                    // above. A job that finishes without queuing is never stored, so in that case
                    // this returns null.
                    m_DoneJobs.TryGetValue(jobId, out asyncJob);

                    if (asyncJob != null)
                    {
                        m_DoneJobs.Remove(jobId);
                    }
                }
            }

            return asyncJob;
        }


        private void SchedulerLoop()
        {
            WaitHandle[] waitHandles = new WaitHandle[]
                                        {
                                            m_ExitThreadEvent, 
                                            m_JobAddedEvent, 
                                            m_JobExecuterFinishedEvent
                                        };

            // WaitAny returns the index of the signalled handle. Index 0 is the exit event, so
            // only Dispose ends the loop, while indexes 1 and 2 trigger a scheduling pass.
            while (WaitHandle.WaitAny(waitHandles) != 0)
            {
                AsyncJobExecuter jobExecuter = null;

                lock (m_SyncRoot)
                {            
                    // Example: with a limit of 2 and three queued jobs, one pass starts two. The
                    // third waits until an executer finishes and sets m_JobExecuterFinishedEvent.
                    while (m_TodoJobs.Count > 0 && m_RunningJobExecuters.Count < m_MaxJobThreadCount)
                    {
                        lock (((ICollection)m_TodoJobs).SyncRoot)
                        {
                            lock (((ICollection)m_RunningJobExecuters).SyncRoot)
                            {        
                                AsyncJob asyncjob = m_TodoJobs[0];
                                m_TodoJobs.Remove(asyncjob);
                                jobExecuter = new AsyncJobExecuter(asyncjob);
                                m_RunningJobExecuters.Add(asyncjob.Id, jobExecuter);
                            }
                        }

                        if (jobExecuter != null)
                        {
                            jobExecuter.Finished += this.jobExecuter_Finished;
                            // Run may raise Finished synchronously for a job cancelled before it
                            // started. The handler then takes m_SyncRoot again on this same
                            // thread, which Monitor locks allow.
                            jobExecuter.Run();
                        }

                    }
                }
            }
        }


        /// <summary>
        /// Runs on the job's worker thread, or on the thread that calls Run or Cancel when no
        /// worker thread was created.
        /// </summary>
        private void jobExecuter_Finished(object sender, EventArgs e)
        {
            AsyncJobExecuter jobExecuter = (AsyncJobExecuter)sender;
            AsyncJob asyncJob = jobExecuter.AsyncJob;
            // Unsubscribes first, so a later Finished from the same executer does not run this
            // handler twice.
            jobExecuter.Finished -= this.jobExecuter_Finished;
            bool failed;

            lock (m_SyncRoot)
            {
                // Cancelled jobs are skipped because the cancel paths have already removed them
                // and called OnFinished. A job that threw was cancelled by its executer and still
                // holds its slot, so it is removed and finished here, but not stored.
                lock (((ICollection)m_RunningJobExecuters).SyncRoot)
                {
                    failed = asyncJob.IsCanceled && m_RunningJobExecuters.ContainsValue(jobExecuter);
                }
                if (!asyncJob.IsCanceled || failed)
                {
                    lock (((ICollection)m_RunningJobExecuters).SyncRoot)
                    {
                        m_RunningJobExecuters.Remove(asyncJob.Id);
                    }
           
                    if (!asyncJob.FinishWithoutQueuing && !failed)
                    {
                        lock (((ICollection)m_DoneJobs).SyncRoot)
                        {
                            m_DoneJobs.Add(asyncJob.Id, asyncJob);
                        }
                    }
                }
                // Set in every case, so the scheduler loop re-checks the queue now that a slot may
                // be free.
                m_JobExecuterFinishedEvent.Set();
            }

            if (!asyncJob.IsCanceled || failed)
            {
                // Raised outside m_SyncRoot, so handlers of the job's Finished event can call back
                // into the scheduler without holding its lock.
                asyncJob.OnFinished();
            }
            
        }


        /// <summary>
        /// Suspend lowers each running executer other than excludeExecuter to the lowest priority,
        /// and Resume restores normal priority. Normal matches neither branch and changes nothing.
        /// </summary>
        private void SetExecutersState(AsyncJobExecuter excludeExecuter, ExecuterState state)
        {
            lock (((ICollection)m_RunningJobExecuters).SyncRoot)
            {
                foreach (AsyncJobExecuter jobExecuter in m_RunningJobExecuters.Values)
                {
                    if (jobExecuter != excludeExecuter)
                    {
                        if (state == ExecuterState.Suspend)
                        {
                            jobExecuter.Suspend();
                        }
                        else if (state == ExecuterState.Resume)
                        {
                            jobExecuter.Resume();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Expects the caller to hold m_SyncRoot and does not take the collections' own locks. It
        /// looks for the id in the queue, then among running executers, then among done jobs, and
        /// cancels only the first match.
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

            if (asyncJob == null)
            {
                AsyncJobExecuter jobExecuter = null;

                m_RunningJobExecuters.TryGetValue(jobId, out jobExecuter);

                if (jobExecuter != null)
                {
                    asyncJob = jobExecuter.AsyncJob;

                    jobExecuter.Cancel();
                    jobExecuter.AsyncJob.OnFinished();
                    // Removing the executer here makes jobExecuter_Finished skip the job later, so
                    // the OnFinished call above completes it.
                    m_RunningJobExecuters.Remove(jobId);

                    if (wait)
                    {
                        jobExecuter.WaitForExit();
                    }
                }
                else
                {
                    AsyncJob doneAsyncJob = null;
                    if (m_DoneJobs.TryGetValue(jobId, out doneAsyncJob))
                    {
                        // The stored result is marked cancelled and dropped, so GetJobResult no
                        // longer returns it.
                        doneAsyncJob.IsCanceled = true;
                        m_DoneJobs.Remove(jobId);
                    }
                }
            }
        }
        

        /// <summary>
        /// The order matters. Jobs are cancelled and their threads joined first, then the loop is
        /// told to exit and joined, and only then are the events it waits on closed.
        /// </summary>
        public void Dispose()
        {
            this.Cancel(true);
            m_ExitThreadEvent.Set();
            m_SchedulerThread.Join();
            m_JobAddedEvent.Close();
            m_ExitThreadEvent.Close();
            m_JobExecuterFinishedEvent.Close();
        }


        internal enum ExecuterState
        {
            Normal,
            Suspend,
            Resume
        }

        /// <summary>
        /// A list of jobs with lookups by id. Each lookup scans from the front and acts on the
        /// first match.
        /// </summary>
        internal sealed class AsyncJobList : List<AsyncJob>
        {
            internal void RemoveById(string jobId)
            {
                AsyncJob asyncJob = this.FindAsyncJobById(jobId);

                if (asyncJob != null)
                {
                    this.Remove(asyncJob);
                }
            }

            internal bool TryGetValue(string jobId, out AsyncJob asyncJob)
            {
                asyncJob = this.FindAsyncJobById(jobId);

                if (asyncJob == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            private AsyncJob FindAsyncJobById(string jobId)
            {
                return this.Find(delegate(AsyncJob asyncJob)
                {
                    return asyncJob.Id == jobId;
                });
            }
        }
    }
}

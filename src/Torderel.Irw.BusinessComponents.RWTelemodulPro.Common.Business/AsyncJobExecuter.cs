/*
 * Runs one AsyncJob on a dedicated thread and reports completion to the scheduler through its
 * Finished event. Run creates and starts the thread unless the job was cancelled first. In that
 * case, and when Cancel arrives before Run, Finished is raised at once so the scheduler still
 * frees the job's slot. Cancel only sets the job's flag and never interrupts a running thread, so
 * a running job stops only if its runner checks IsCanceled. Suspend and Resume change the thread's
 * priority rather than pausing it.
 */
using System;
using System.Threading;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
    internal class AsyncJobExecuter
    {
        private AsyncJob m_AsyncJob;

        private Thread m_Thread;

        /// <summary>
        /// Serializes thread creation against Cancel, WaitForExit and the priority changes.
        /// </summary>
        private object m_SyncRoot;

        internal event EventHandler Finished;


        internal AsyncJobExecuter(AsyncJob asyncJob)
        {
            m_AsyncJob = asyncJob;
            m_SyncRoot = new Object();
        }


        internal AsyncJob AsyncJob
        {
            get
            {
                return m_AsyncJob;
            }
        }


        internal void Run()
        {
            lock (m_SyncRoot)
            {
                if (!m_AsyncJob.IsCanceled)
                {
                    m_Thread = new Thread(this.ThreadRun);
                    if (m_AsyncJob.RunInSingleThreadedApartment)
                    {
                        // The apartment state has to be set before Start is called.
                        m_Thread.TrySetApartmentState(ApartmentState.STA);
                    }

                    m_Thread.Start();
                }
            }

            // A null thread here means the cancelled check above skipped creating one, so
            // completion is reported directly.
            if (m_Thread == null)
            {
                this.OnFinished();
            }
        }

        internal void Cancel()
        {
            lock (m_SyncRoot)
            {
                m_AsyncJob.IsCanceled = true;

                // A thread that already exists raises Finished itself from ThreadRun, so this
                // branch covers only a job cancelled before Run.
                if (m_Thread == null)
                {
                    this.OnFinished();
                }

            }     
        }


        internal void WaitForExit()
        {
            lock (m_SyncRoot)
            {
                if (m_Thread != null)
                {
                }
                else
                {
                    return;
                }

            }
            // Join runs after the lock is released, so Cancel and the priority calls from other
            // threads are not blocked for the job's whole run.
            m_Thread.Join();
        }


        internal void Suspend()
        {
            lock (m_SyncRoot)
            {
                if (m_Thread != null)
                {
                    m_Thread.Priority = ThreadPriority.Lowest;
                }
            }    
        }


        internal void Resume()
        {
            lock (m_SyncRoot)
            {
                if (m_Thread != null)
                {
                    m_Thread.Priority = ThreadPriority.Normal;
                }
            }
        }


        /// <summary>
        /// Expects Run to have created the thread. The scheduler calls this only for an executer in
        /// its running list.
        /// </summary>
        internal void SetHighPriority()
        {
            m_Thread.Priority = ThreadPriority.Highest;
        }


        private void ThreadRun()
        {
            // Checked again on the worker thread, because Cancel may have run between Start and
            // this point.
            if (!m_AsyncJob.IsCanceled)
            {
                try
                {
                    m_AsyncJob.JobRunner(m_AsyncJob);
                }
                catch (Exception)
                {
                    // A job that throws is flagged as cancelled and still finishes, so the
                    // scheduler frees its slot and waiters are released.
                    m_AsyncJob.IsCanceled = true;
                }
            }

            this.OnFinished();
        }


        private void OnFinished()
        {
            if (this.Finished != null)
            {
                this.Finished(this, EventArgs.Empty);
            }
        }
 
    }
}

/*
 * Holds one unit of background work: an id, the runner delegate, its input and result, and the
 * cancelled and finished flags. An executer calls the runner with the job. The runner stores its
 * output in Result and has to check IsCanceled itself to stop early. Callers block in
 * WaitForFinish until OnFinished sets every registered event. Both methods run under the event
 * list's lock, so a waiter either sees the job as finished or has its event in the list before the
 * events are set. GetJobResult works only after AsyncJobManager.SetJob has attached the manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
    public class AsyncJob
    {
        private string m_Id;

        private AsyncJobRunner m_JobRunner;

        private object m_Data;

        private object m_Result;

        /// <summary>
        /// Guards m_Result, which the worker thread writes and callers read.
        /// </summary>
        private object m_SyncObject;

        private volatile bool m_IsCanceled;

        private bool m_FinishWithoutQueuing;

        private AsyncJobManager m_AsyncJobManager;

        /// <summary>
        /// Holds one event per thread currently blocked in WaitForFinish. The list's SyncRoot also
        /// orders reads and writes of m_IsFinished against those events.
        /// </summary>
        private List<ManualResetEvent> m_FinishedEvents;

        private volatile bool m_IsFinished;

        private bool m_RunInSingleThreadedApartment;


        public event EventHandler Finished;


        /// <summary>
        /// This overload runs the job without requesting a single-threaded apartment.
        /// </summary>
        public AsyncJob(string jobId, AsyncJobRunner jobRunner, object data, bool finishWithoutQueuing) 
            : this(jobId, jobRunner, data, finishWithoutQueuing, false)
        {
        }

        public AsyncJob(string jobId, AsyncJobRunner jobRunner, object data, bool finishWithoutQueuing, bool runInSingleThreadedApartment)
        {
            m_SyncObject = new Object();
            m_Id = jobId;
            m_JobRunner = jobRunner;
            m_Data = data;
            m_FinishWithoutQueuing = finishWithoutQueuing;
            m_RunInSingleThreadedApartment = runInSingleThreadedApartment;
            m_FinishedEvents = new List<ManualResetEvent>();
        }


        public bool RunInSingleThreadedApartment
        {
            get
            {
                return m_RunInSingleThreadedApartment;
            }
        }

        /// <summary>
        /// Gets the job ID.
        /// </summary>
        public string Id
        {
            get
            {
                return m_Id;
            }
        }

        /// <summary>
        /// Gets the job runner.
        /// </summary>
        public AsyncJobRunner JobRunner
        {
            get
            {
                return m_JobRunner;
            }
        }
                
        /// <summary>
        /// Gets the job data.
        /// </summary>
        public object Data
        {
            get
            {
                return m_Data;
            }
        }


        /// <summary>
        /// Gets or sets the job result.
        /// </summary>
        public object Result
        {
            get
            {
                object result;

                lock (m_SyncObject)
                {
                    result = m_Result;
                }

                return result;
            }
            set
            {
                lock (m_SyncObject)
                {
                    m_Result = value;
                }
            }
        }

        /// <summary>
        /// Forwards to the attached manager with this job's id. Until SetJob has attached a
        /// manager, the field is null and the call throws.
        /// </summary>
        public AsyncJob GetJobResult()
        {
            return m_AsyncJobManager.GetJobResult(m_Id);
        }

        /// <summary>
        /// Returns at once when the job has already finished, because m_IsFinished is never reset.
        /// </summary>
        public void WaitForFinish()
        {
            ManualResetEvent waitingEvent = null;

            lock (((ICollection)m_FinishedEvents).SyncRoot)
            {
                if (!m_IsFinished)
                {
                    waitingEvent = new ManualResetEvent(false);
                    m_FinishedEvents.Add(waitingEvent);
                }
            }

            if (waitingEvent != null)
            {
                // Waits without a timeout, so a job that never reaches OnFinished keeps this
                // caller blocked.
                waitingEvent.WaitOne();

                lock (((ICollection)m_FinishedEvents).SyncRoot)
                {
                    m_FinishedEvents.Remove(waitingEvent);
                }

                // The event is taken out of the list before it is closed, so a later OnFinished
                // never sets a closed handle.
                waitingEvent.Close();
            }
        }

        internal void SetAsyncJobManager(AsyncJobManager asyncJobManager)
        {
            m_AsyncJobManager = asyncJobManager;
        }

        internal bool FinishWithoutQueuing
        {
            get
            {
                return m_FinishWithoutQueuing;
            }
        }

        
        public bool IsCanceled
        {
            get
            {
                return m_IsCanceled;
            }
            // Any assignment marks the job cancelled, whatever value is passed. The flag is never
            // cleared.
            internal set
            {
                m_IsCanceled = true;
            }
        }


        public bool IsFinished
        {
            get
            {
                return m_IsFinished;
            }
        }


        internal void OnFinished()
        {
            lock (((ICollection)m_FinishedEvents).SyncRoot)
            {
                foreach (ManualResetEvent finishedEvent in m_FinishedEvents)
                {
                    finishedEvent.Set();
                }
                // The flag is set inside the same lock as the events. This closes the gap in which
                // a waiter could check m_IsFinished just before the events are set and then wait
                // forever.
                m_IsFinished = true;
            }

            // Finished is raised outside the lock, so a handler can call WaitForFinish on this job
            // and it returns at once.
            if (this.Finished != null)
            {
                this.Finished(this, EventArgs.Empty);
            }
        }
    }
}

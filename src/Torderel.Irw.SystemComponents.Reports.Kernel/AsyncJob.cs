/*
 * Represents one unit of background work: an id, a runner delegate, input data, a locked result
 * slot, and cancel and finish flags. Callers block in WaitForFinish, and the worker signals
 * completion through OnFinished. Both methods take the event list's SyncRoot lock, so a waiter
 * either sees the job already finished or registers an event that OnFinished will set.
 * GetJobResult only works once AsyncJobManager.SetJob has attached the manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
   public class AsyncJob
   {
      private string m_Id;
      private AsyncJobRunner m_JobRunner;
      private Object m_Data;
      private Object m_Result;
      private Object m_SyncObject;
      /// <summary>
      /// Volatile because the flag is written on the worker or cancelling thread and read on other
      /// threads without a lock.
      /// </summary>
      private volatile bool m_IsCanceled = false;
      private bool m_FinishWithoutQueuing;
      private AsyncJobManager m_AsyncJobManager;
      private List<ManualResetEvent> m_FinishedEvents;
      private volatile bool m_IsFinished = false;
      private bool m_RunInSingleThreadedApartment;
      public event EventHandler Finished;
      public AsyncJob(string jobId, AsyncJobRunner jobRunner, Object data, bool finishWithoutQueuing)
          : this(jobId, jobRunner, data, finishWithoutQueuing, false)
      {
      }

       /// <summary>
       /// m_SyncObject guards only Result. The finish handshake uses the event list's SyncRoot
       /// instead.
       /// </summary>
       public AsyncJob(string jobId, AsyncJobRunner jobRunner, Object data, bool finishWithoutQueuing, bool runInSingleThreadedApartment)
      {
          m_SyncObject = new object();
         this.m_Id = jobId;
         this.m_JobRunner = jobRunner;
         this.m_Data = data;
         this.m_FinishWithoutQueuing = finishWithoutQueuing;
          this.m_RunInSingleThreadedApartment = runInSingleThreadedApartment;
          m_FinishedEvents = new List<ManualResetEvent>();

      }
       public bool RunInSingleThreadedApartment
       {
           get { return m_RunInSingleThreadedApartment;}
       }

      public string Id
      {
         get { return m_Id; }
      }
      public AsyncJobRunner JobRunner
      {
         get { return m_JobRunner; }
      }
      public Object Data
      {
         get { return m_Data; }
      }
      /// <summary>
      /// Both get and set lock, so a result written on the worker thread is seen by readers on
      /// other threads.
      /// </summary>
      public Object Result
      {
         get
         {
            lock (m_SyncObject)
            {
               return m_Result;
            }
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
      /// Forwards to the manager stored by SetAsyncJobManager. Before the job is given to a
      /// manager, that field is null.
      /// </summary>
      public AsyncJob GetJobResult()
      {
          return m_AsyncJobManager.GetJobResult(m_Id);
      }

      /// <summary>
      /// Each caller gets its own unsignalled event, added only if the job has not finished yet. If
      /// the job has already finished, no event is created and the call returns at once. After
      /// waking, the caller removes and closes its own event, so repeated or concurrent waits do
      /// not share handles.
      /// </summary>
      public void WaitForFinish()
      {
          ManualResetEvent finishedEvent = null;
          lock (((ICollection)m_FinishedEvents).SyncRoot)
          {
              if (!m_IsFinished)
              {
                  finishedEvent = new ManualResetEvent(false);
                  m_FinishedEvents.Add(finishedEvent);
              }
          }
          if (finishedEvent != null)            
          {
              finishedEvent.WaitOne();
              lock (((ICollection)m_FinishedEvents).SyncRoot)
              {
                  m_FinishedEvents.Remove(finishedEvent);
              }
              finishedEvent.Close();
          }
      }

      internal void SetAsyncJobManager(AsyncJobManager asyncJobManager)
      {
          m_AsyncJobManager = asyncJobManager;
      }

      internal bool FinishWithoutQueuing
      {
          get { return m_FinishWithoutQueuing; }
      }

      public bool IsCanceled
      {
          get { return m_IsCanceled; }
          internal set { m_IsCanceled = true; }
      }

      public bool IsFinished {
          get { return m_IsFinished; }
      }

      /// <summary>
      /// Every pending event is set and the finished flag is raised inside one lock, so a
      /// concurrent WaitForFinish cannot slip in between them. The Finished handlers run
      /// afterwards, outside the lock, on the thread that called this method.
      /// </summary>
      internal void OnFinished() {
          lock (((ICollection)m_FinishedEvents).SyncRoot)
          {
              foreach (ManualResetEvent finishedEvent in m_FinishedEvents)
              {
                  finishedEvent.Set();
              }
              m_IsFinished = true;
          }
          if (Finished != null)
          {
              Finished(this, EventArgs.Empty);
          }
      }

   }
}

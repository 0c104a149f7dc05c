/*
 * Runs one AsyncJob on its own thread and raises Finished when that thread ends. If the job was
 * canceled before Run, or is canceled before any thread exists, Finished is raised with no thread
 * at all. Run and Cancel share m_SyncRoot, so only one of them decides whether a thread is
 * created. Suspend and Resume only change the thread's priority.
 */
using System;
using System.Threading;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
   internal class AsyncJobExecuter
   {
      private AsyncJob m_AsyncJob;
      private object m_SyncRoot;
      private Thread m_Thread;
      internal event EventHandler Finished;
      internal AsyncJobExecuter(AsyncJob asyncJob)
      {
         m_AsyncJob = asyncJob;
         m_SyncRoot = new object();
      }
      internal AsyncJob AsyncJob
      {
         get { return m_AsyncJob; }
      }
      internal void Run()
      {
         lock (m_SyncRoot)
         {
            if (m_AsyncJob.IsCanceled == false)
            {
               m_Thread = new Thread(ThreadRun);
                if (m_AsyncJob.RunInSingleThreadedApartment)
                {
                    // Apartment state can only be set before Start. TrySetApartmentState reports
                    // failure by returning false instead of throwing, and the job still runs.
                    m_Thread.TrySetApartmentState(ApartmentState.STA);
                }
                m_Thread.Start();               
            }
         }
         // A null thread here means the job was canceled before Run, so listeners still get
         // Finished.
         if (m_Thread == null)			
            OnFinished();
      }
      internal void Cancel()
      {
         lock (m_SyncRoot)
         {
            m_AsyncJob.IsCanceled = true;
            if (m_Thread == null)			
               OnFinished();
         }
      }
      /// <summary>
      /// Join happens outside the lock, so Cancel, Suspend and Resume stay callable while another
      /// thread waits here.
      /// </summary>
      internal void WaitForExit()
      {
         lock (m_SyncRoot)
         {
            if (m_Thread == null)
               return;
         }
         m_Thread.Join();
      }
      internal void Suspend()
      {
         lock (m_SyncRoot)
         {
            if (m_Thread != null)
               m_Thread.Priority = ThreadPriority.Lowest;
         }
      }
      internal void Resume()
      {
         lock (m_SyncRoot)
         {
            if (m_Thread != null)
               m_Thread.Priority = ThreadPriority.Normal;
         }
      }
      internal void SetHighPriority()
      {
         m_Thread.Priority = ThreadPriority.Highest;
      }
      /// <summary>
      /// The canceled flag is checked again because Cancel may arrive after Start but before this
      /// thread begins.
      /// </summary>
      private void ThreadRun()
      {
         if (m_AsyncJob.IsCanceled == false)
            try
            {
               m_AsyncJob.JobRunner(m_AsyncJob);
            }
            catch (Exception)
            {
               // A job that throws is flagged as canceled and still finishes, so the scheduler
               // frees its slot and waiters are released.
               m_AsyncJob.IsCanceled = true;
            }
         OnFinished();
      }
      private void OnFinished()
      {
         if (Finished != null)
            Finished(this, EventArgs.Empty);
      }
   }
}

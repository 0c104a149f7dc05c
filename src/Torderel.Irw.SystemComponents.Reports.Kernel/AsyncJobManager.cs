/*
 * Public front end that forwards each call to an AsyncJobScheduler while holding one lock, so
 * manager operations run one at a time. The default constructor allows as many job threads as
 * Environment.ProcessorCount reports.
 */
using System;
using System.Collections.Generic;
namespace Torderel.Irw.SystemComponents.Reports.Kernel {
   public sealed class AsyncJobManager: IDisposable {
      private AsyncJobScheduler m_JobScheduler;
      private object m_SyncRoot;
      
      public AsyncJobManager() : this(Environment.ProcessorCount) {
      }

      public AsyncJobManager(int maxJobThreadCount) {
         m_JobScheduler = new AsyncJobScheduler(maxJobThreadCount);
         m_SyncRoot = new object();
      }
      public void SetJob(AsyncJob asyncJob) {
         lock (m_SyncRoot) {
            // The manager is attached before scheduling, so the job's own GetJobResult can reach
            // it.
            asyncJob.SetAsyncJobManager(this);
            m_JobScheduler.SetJob(asyncJob);
         }
      }
      /// <summary>
      /// The monitor is reentrant, so the nested SetJob calls re-enter the same lock, and the whole
      /// batch is queued without other manager calls in between.
      /// </summary>
      public void SetJobRange(IEnumerable<AsyncJob> asyncJobs) {
          lock (m_SyncRoot)
          {
              foreach (AsyncJob asyncJob in asyncJobs)
              {
                  SetJob(asyncJob);
              }
          }
      }
      /// <summary>
      /// Unlike the other members, this property is not guarded by m_SyncRoot.
      /// </summary>
      public int MaxJobThreadCount
      {
         get { return m_JobScheduler.MaxJobThreadCount; }
         set { m_JobScheduler.MaxJobThreadCount = value; }
      }


      public AsyncJob GetJobResult(string jobId) {
         lock (m_SyncRoot) {
            return m_JobScheduler.GetJobResult(jobId);
         }
      }
      /// <summary>
      /// The wait flag is passed on to the scheduler unchanged, and m_SyncRoot stays held for as
      /// long as that call takes.
      /// </summary>
      public void CancelAsyncJob(string jobId, bool wait) {
         lock (m_SyncRoot) {
            m_JobScheduler.CancelAsyncJob(jobId, wait);
         }
      }
      public void Cancel(bool wait) {
         lock (m_SyncRoot) {
            m_JobScheduler.Cancel(wait);
         }
      }
      public void Dispose() {
         lock (m_SyncRoot) {
            m_JobScheduler.Dispose();
         }
      }
   }
}

using System;
using System.Collections.Generic;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
    /// <summary>
    /// Public entry point for the job scheduler. Every call is serialised on m_SyncRoot, so a
    /// GetJobResult that waits for a running job also blocks SetJob and Cancel calls from other
    /// threads until it returns.
    /// </summary>
    public sealed class AsyncJobManager : IDisposable
    {
        private AsyncJobScheduler m_JobScheduler;

        private Object m_SyncRoot;


        /// <summary>
        /// With 4 processors, up to 4 jobs run in parallel.
        /// </summary>
        public AsyncJobManager() : this(Environment.ProcessorCount)
        {

        }

        /// <summary>
        ///   Initialisiert eine neue Instanz der AsyncJobManager Klasse.
        /// </summary>
        /// <param name="maxJobThreadCount">Gibt die Höhe möglicher Threads für parallelisierung der Joblaufzeiten an.</param>
        public AsyncJobManager(int maxJobThreadCount)
        {
            m_JobScheduler = new AsyncJobScheduler(maxJobThreadCount);
            m_SyncRoot = new Object();
        }
        
        public void SetJob(AsyncJob asyncJob)
        {
            lock (m_SyncRoot)
            {
                if (asyncJob != null)
                {
                    // Attaching the manager is what lets AsyncJob.GetJobResult work. A null job is
                    // ignored.
                    asyncJob.SetAsyncJobManager(this);
                    m_JobScheduler.SetJob(asyncJob);
                }
            }
        }

        
        public void SetJobRange(IEnumerable<AsyncJob> asyncJobs)
        {
            lock (m_SyncRoot)
            {
                if (asyncJobs != null)
                {
                    // The nested lock in SetJob is reentrant. Null entries are skipped, and later
                    // entries replace earlier ones with the same Id.
                    foreach (AsyncJob asyncJob in asyncJobs)
                    {
                        this.SetJob(asyncJob);
                    }
                }
            }
        }


        /// <summary>
        /// Gets or sets the maximal job thread count.
        /// </summary>
        public int MaxJobThreadCount
        {
            get
            {
                return m_JobScheduler.MaxJobThreadCount;
            }
            set
            {
                // This is not taken under m_SyncRoot. The new limit applies the next time the
                // scheduler wakes.
                m_JobScheduler.MaxJobThreadCount = value;
            }
        }

        /// <summary>
        ///   Holt ggf. synchron die Ausführung eines anstehenenden Job-Auftrags vor und gibt das Jobergebnis zurück. 
        /// </summary>
        /// <param name="jobId">Job-ID, über die ein Job-Auftrag eindeutig identifiziert werden kann.</param>
        /// <returns>Null oder die Felder des Jobauftrags.</returns>
        public AsyncJob GetJobResult(string jobId)
        {
            AsyncJob result;
            
            lock (m_SyncRoot)
            {
                result = m_JobScheduler.GetJobResult(jobId);
            }

            return result;
        }


        /// <summary>
        ///   Bricht die Abarbeitung eines vorhandenen Jobauftrags ab.
        /// </summary>
        /// <param name="jobId">Job-ID, über die ein Job-Auftrag eindeutig identifiziert werden kann.</param>
        /// <param name="wait">
        ///  <para>Wenn <strong>true</strong> angegeben ist, wartet der Aufrufer auf die Beendigung der Abarbeitung
        ///        der bearbeiteten Jobaufträge.</para>
        ///
        ///  <para>Wenn <strong>false</strong> angegeben ist, kann es sein, dass die Abarbeitung der bearbeiteten Jobaufträge
        ///        noch läuft, wenn der Aufruf zurück kommt.</para>
        /// </param>
        public void CancelAsyncJob(string jobId, bool wait)
        {
            lock (m_SyncRoot)
            {
                m_JobScheduler.CancelAsyncJob(jobId, wait);
            }
        }


        /// <summary>
        ///   Bricht die Abarbeitung aller vorhandenen Jobaufträge ab, zieht die Jobaufträge aus dem Jobcenter
        ///   ab und entfernt diese endgültig aus der Liste. Ein Jobauftrag, welcher bereits initiiert, aber
        ///   noch nicht von einem der Threads abgeholt worden ist, wird ebenfalls aus der Liste entfernt
        ///   und nicht abgearbeitet.
        /// </summary>
        /// <param name="wait">
        ///  <para>Wenn <strong>true</strong> angegeben ist, wartet der Aufrufer auf die Beendigung der Abarbeitung
        ///        der bearbeiteten Jobaufträge.</para>
        /// <para>Wenn <strong>false</strong> angegeben ist, kann es sein, dass die Abarbeitung der bearbeiteten Jobaufträge
        ///        noch läuft, wenn der Aufruf zurück kommt.</para>
        /// </param>
        public void Cancel(bool wait)
        {
            lock (m_SyncRoot)
            {
                m_JobScheduler.Cancel(wait);
            }
        }

        /// <summary>
        ///   Gibt alle vom AsyncJobManager genutzten Ressourcen frei und entfernt
        ///   ggf. noch anstehende Jobaufträge.
        /// </summary>
        public void Dispose()
        {
            lock (m_SyncRoot)
            {
                m_JobScheduler.Dispose();
            }
        }
    }
}

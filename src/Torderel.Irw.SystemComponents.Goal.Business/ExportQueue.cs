/*
 * Runs export jobs one after another, in FIFO order, on a single worker thread started by the
 * constructor. EnqueueTask adds a job under locker and pulses the worker. The worker waits while
 * the queue is empty and calls Do outside the lock, so new jobs can be enqueued during an export.
 * A null job ends the worker.
 */
using Torderel.Irw.Kernel;
using System.Collections.Generic;
using System.Threading;

namespace Torderel.Irw.SystemComponents.Goal.Business
{
    class ExportQueue
    {
        private Thread worker;
        private object locker = new object();

        public System.Action Finished
        {
            get;
            set;
        }

        private Queue<ExportQueueJob> JobQueue = new Queue<ExportQueueJob>();

        public ExportQueue()
        {
            // IsBackground is not set, so this is a foreground thread. It keeps the process alive
            // until EndQueue's null job arrives.
            this.worker = new Thread(new ThreadStart(this.Execute));
            this.worker.Start();
        }

        public void EndQueue()
        {
            // The null is queued behind any pending jobs, so they still run. Because Finished is
            // cleared right away, those jobs run without a callback.
            this.EnqueueTask(null);
            Finished = null;
        }

        public void EnqueueTask(ExportQueueJob expArgumentObj)
        {
            lock (this.locker)
            {
                this.JobQueue.Enqueue(expArgumentObj);
                Monitor.Pulse(this.locker);
            }
        }

        private void Execute()
        {
            while (true)
            {
                ExportQueueJob exportJob;
                lock (this.locker)
                {
                    // Wait releases locker until a Pulse arrives. Count is checked again after
                    // waking because the lock is reacquired before the loop continues.
                    while (this.JobQueue.Count == 0)
                    {
                        Monitor.Wait(this.locker);
                    }

                    exportJob = this.JobQueue.Dequeue();
                }

                if (exportJob == null)
                {
                    return;
                }

                try
                {
                    bool result = exportJob.Do();
                    bool isEmpty;
                    lock (this.locker)
                    {
                        if (!result)
                        {
                            // A failed job drops every job still waiting, which ends the current
                            // batch. This and the count check below touch the queue while holding
                            // locker.
                            this.JobQueue.Clear();
                        }

                        isEmpty = this.JobQueue.Count == 0;
                    }

                    // Finished runs on the worker thread, outside the lock, so a handler that
                    // touches UI must marshal its own calls.
                    if (isEmpty && this.Finished != null)
                    {
                        this.Finished();
                    }
                }
                catch (System.Exception ex)
                {
                    // An exception from Do or Finished is reported and Finished is raised. Unlike
                    // a false result, the remaining jobs are kept and the loop continues.
                    UnhandledExceptionHandler.HandleException(ex, false);
                    if (Finished != null)
                    {
                        Finished();
                    }
                }
            }
        }
    }
}

using System;
using System.Threading;
using System.Threading.Tasks;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// Extensions of tasks.
    /// </summary>
    internal static class TaskExtensions
    {
        /// <summary>
        /// Runs <paramref name="whileCompleting"/> on <paramref name="scheduler"/> when <paramref name="task"/> is still
        /// running after <paramref name="delay"/>; if it ran, <paramref name="completed"/> (when given) runs on the
        /// scheduler once the task has finished.
        /// </summary>
        public static void WhileCompleting<T>(this Task<T> task, Action<Task<T>> whileCompleting, Action<Task<T>> completed, TimeSpan delay, TaskScheduler scheduler)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            if (whileCompleting == null)
            {
                throw new ArgumentNullException("whileCompleting");
            }

            scheduler = scheduler ?? TaskScheduler.Default;
            Task.Delay(delay).ContinueWith(
                delayed =>
                {
                    if (task.IsCompleted)
                    {
                        return;
                    }

                    whileCompleting(task);
                    if (completed != null)
                    {
                        task.ContinueWith(completed, CancellationToken.None, TaskContinuationOptions.None, scheduler);
                    }
                },
                CancellationToken.None,
                TaskContinuationOptions.None,
                scheduler);
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.Windows.Forms.ViewBinding.Properties;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// Bietet Erweiterungsmethoden um den Datenfluss zwischen einem XGrid und einem Task zu koodinieren.
    /// </summary>
    /// <remarks>
    /// <para>Dient dazu einen finishing Task einer asynchronen Operation, die den Inhalt des Grids mit Hilfe des <see cref="ExtendedGrid.DataSource"/> setzt, an das Grid zu koppeln. Dadurch wird erreicht, dass beim Aufruf des Tasks auf dem
    /// Grid der Textwert ${CommonResources:Standard_AutomaticallyDataLoadingText} angezeigt wird.</para>
    /// 	<para>Hierzu übergibt die Task Continuation auf der übergebenen <see cref="TaskScheduler"/> den Wrapper-Task (Task der den auszuführenden Task in
    /// das Grid kapselt) an den Aufrufer, damit er direkt oder indirekt weitere Continuations anhängen bzw. auf die Task warten kann. Sie hängt weiterhin eine
    /// Continuation an die übergebene Task an, die bei Vollenzug das Textlabel ausblendet.</para>
    /// </remarks>
    public static class TaskToGridExtension
    {
        #region Private Fields

        /// <summary>
        /// Resources are read lazily on first use, so the UI culture in effect at that moment
        /// decides the text.
        /// </summary>
        private static readonly Lazy<string> CompletingMessage = new Lazy<string>(() => LocalizableResources.TaskToGridExtensions_CompletingMessage);

        private static readonly Lazy<string> ExceptionMessagePattern = new Lazy<string>(() => LocalizableResources.TaskToGridExtensions_Exception);

        private static readonly Lazy<string> UnknownErrorMessage = new Lazy<string>(() => LocalizableResources.TaskToGridExtensions_UnknownError);

        #endregion Private Fields

        #region Private Methods

        private static void AttachCancellationContinuation<TDataContainer>(ExtendedGrid extendedGrid, Task<TDataContainer> dataTask, TaskScheduler uiScheduler, TaskCompletionSource<Task<TDataContainer>> tcs)
            where TDataContainer : class, IEnumerable
        {
            // Reacts only to cancellation. The result is set synchronously, because completion and
            // failure set it in their own continuations.
            dataTask.ContinueWith(_ => tcs.TrySetResult(dataTask), TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.NotOnFaulted | TaskContinuationOptions.ExecuteSynchronously);

            // This one has no options, so HidePrompt runs on the UI scheduler after every outcome,
            // including success and failure.
            dataTask.ContinueWith(_ =>
            {
                extendedGrid.HidePrompt();
            }, uiScheduler);
        }

        private static void AttachCompletionContinuation<TDataContainer>(ExtendedGrid extendedGrid, Task<TDataContainer> dataTask, TaskScheduler uiScheduler, TaskCompletionSource<Task<TDataContainer>> tcs)
                where TDataContainer : class, IEnumerable
        {
            // Setting the data source must run on the UI scheduler. OnlyOnRanToCompletion
            // guarantees that t.Result does not throw here.
            dataTask.ContinueWith(
                t => OnTaskCompleted(extendedGrid, t.Result),
                CancellationToken.None,
                TaskContinuationOptions.OnlyOnRanToCompletion,
                uiScheduler)

                .ContinueWith(t => tcs.TrySetResult(dataTask), TaskContinuationOptions.NotOnCanceled);
        }

        private static void AttachFailureContinuation<TDataContainer>(ExtendedGrid extendedGrid, Task<TDataContainer> dataTask, TaskScheduler uiScheduler, Func<Task, string> errorMessageHandler, TaskCompletionSource<Task<TDataContainer>> tcs)
                where TDataContainer : class, IEnumerable
        {
            // The empty array gives the grid an empty list rather than null, so the no-data prompt
            // that shows the error text is displayed.
            dataTask.ContinueWith(t => OnTaskFaulted(extendedGrid, t, errorMessageHandler, new TDataContainer[0]), CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, uiScheduler)
                    .ContinueWith(t => tcs.TrySetResult(dataTask), TaskContinuationOptions.NotOnCanceled);
        }

        private static string HandleError(Task task)
        {
            // Exception can be null when the task did not fault; in that case the generic
            // unknown-error text is returned.
            AggregateException exception = task.Exception;
            if (exception != null)
            {
                // GetBaseException unwraps the AggregateException so that the innermost cause is
                // both logged and shown.
                Exception baseException = exception.GetBaseException();

                Tracer.Error(typeof(TaskToGridExtension).Name, baseException);

                return string.Format(CultureInfo.CurrentCulture, ExceptionMessagePattern.Value, baseException.Message);
            }

            return UnknownErrorMessage.Value;
        }

        private static void OnTaskCompleted(ExtendedGrid grid, object dataSource)
        {
            grid.HidePrompt();
            grid.DataSource = dataSource;
        }

        private static void OnTaskCompleting(ExtendedGrid grid, string completingMessage)
        {
            // Clearing the data source first keeps stale rows from showing under the working
            // prompt.
            grid.DataSource = null;
            grid.ShowPrompt(PromptTypes.Working, completingMessage);
        }

        private static void OnTaskFaulted(ExtendedGrid grid, Task task, Func<Task, string> errorMessageHandler, object emptyListValue)
        {
            // The prompt is switched on and given the text before the data source is set, and then
            // refreshed so that the error shows at once.
            grid.ShowNoDataPrompt = true;
            grid.NoDataPrompt = errorMessageHandler.Invoke(task);
            grid.DataSource = emptyListValue;
            grid.RefreshNoDataPrompt();
        }

        private static void ShowWorkingPrompt<TDataContainer>(ExtendedGrid extendedGrid, Task<TDataContainer> dataTask, TaskScheduler uiScheduler, string completingMessage)
            where TDataContainer : class, IEnumerable
        {
            // The working prompt is only requested if the task is still running after one second,
            // so fast loads skip it.
            dataTask.WhileCompleting(t => OnTaskCompleting(extendedGrid, completingMessage), null, TimeSpan.FromSeconds(1), uiScheduler);
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Die async Extension für XGrid
        /// </summary>
        /// <typeparam name="TData"></typeparam>
        /// <param name="extendedGrid"></param>
        /// <param name="dataTask"></param>
        /// <param name="uiScheduler"></param>
        /// <returns></returns>
        public static Task<Task<IList<TData>>> AttachDataSource<TData>(this ExtendedGrid extendedGrid, Task<IList<TData>> dataTask, TaskScheduler uiScheduler)
        {
            return extendedGrid.AttachDataSource(dataTask, uiScheduler, TaskToGridExtension.CompletingMessage.Value);
        }

        /// <summary>
        /// Die async Extension für XGrid
        /// </summary>
        /// <typeparam name="TData"></typeparam>
        /// <param name="extendedGrid"></param>
        /// <param name="dataTask"></param>
        /// <param name="uiScheduler"></param>
        /// <returns></returns>
        public static Task<Task<BindingList<TData>>> AttachDataSource<TData>(this ExtendedGrid extendedGrid, Task<BindingList<TData>> dataTask, TaskScheduler uiScheduler)
        {
            return extendedGrid.AttachDataSource(dataTask, uiScheduler, TaskToGridExtension.CompletingMessage.Value);
        }

        /// <summary>
        /// Die async Extension für XGrid
        /// </summary>
        /// <typeparam name="TData"></typeparam>
        /// <param name="extendedGrid"></param>
        /// <param name="dataTask"></param>
        /// <param name="uiScheduler"></param>
        /// <param name="completingMessage"></param>
        /// <returns></returns>
        public static Task<Task<IList<TData>>> AttachDataSource<TData>(this ExtendedGrid extendedGrid, Task<IList<TData>> dataTask, TaskScheduler uiScheduler, string completingMessage)
        {
            return extendedGrid.AttachDataSource(dataTask, uiScheduler, completingMessage, HandleError);
        }

        /// <summary>
        /// Die async Extension für XGrid
        /// </summary>
        /// <typeparam name="TData"></typeparam>
        /// <param name="extendedGrid"></param>
        /// <param name="dataTask"></param>
        /// <param name="uiScheduler"></param>
        /// <param name="completingMessage"></param>
        /// <returns></returns>
        public static Task<Task<BindingList<TData>>> AttachDataSource<TData>(this ExtendedGrid extendedGrid, Task<BindingList<TData>> dataTask, TaskScheduler uiScheduler, string completingMessage)
        {
            return extendedGrid.AttachDataSource(dataTask, uiScheduler, completingMessage, HandleError);
        }

        /// <summary>
        /// Die async Extension für XGrid
        /// </summary>
        /// <typeparam name="TData"></typeparam>
        /// <param name="extendedGrid"></param>
        /// <param name="dataTask"></param>
        /// <param name="uiScheduler"></param>
        /// <param name="completingMessage"></param>
        /// <param name="errorMessageHandler">Ausgelagerte Methode hier wird der errormessage erzeugt</param>
        /// <returns></returns>
        public static Task<Task<IList<TData>>> AttachDataSource<TData>(this ExtendedGrid extendedGrid, Task<IList<TData>> dataTask, TaskScheduler uiScheduler, string completingMessage, Func<Task, string> errorMessageHandler)
        {
            // Only the grid is checked; a null dataTask is a valid input and means no data.
            if (extendedGrid == null)
            {
                throw new ArgumentNullException("extendedGrid");
            }

            var tcs = new TaskCompletionSource<Task<IList<TData>>>();

            if (dataTask != null)
            {
                // All continuations are attached right away, and exactly one of the completion,
                // failure or cancellation paths sets the wrapper result.
                ShowWorkingPrompt(extendedGrid, dataTask, uiScheduler, completingMessage);

                AttachCompletionContinuation(extendedGrid, dataTask, uiScheduler, tcs);

                AttachFailureContinuation(extendedGrid, dataTask, uiScheduler, errorMessageHandler, tcs);

                AttachCancellationContinuation(extendedGrid, dataTask, uiScheduler, tcs);
            }
            else
            {
                // Without a task the grid gets an empty array, and the wrapper completes
                // immediately with a null inner task, so callers must check for null.
                extendedGrid.DataSource = new TData[0];
                tcs.TrySetResult(null);
            }

            return tcs.Task;
        }

        /// <summary>
        /// Die async Extension für XGrid
        /// </summary>
        /// <typeparam name="TData"></typeparam>
        /// <param name="extendedGrid"></param>
        /// <param name="dataTask"></param>
        /// <param name="uiScheduler"></param>
        /// <param name="completingMessage"></param>
        /// <param name="errorMessageHandler">die ausgelagerte Methode hier wird die errormessage erzeugt</param>
        /// <returns></returns>
        public static Task<Task<BindingList<TData>>> AttachDataSource<TData>(this ExtendedGrid extendedGrid, Task<BindingList<TData>> dataTask, TaskScheduler uiScheduler, string completingMessage, Func<Task, string> errorMessageHandler)
        {
            if (extendedGrid == null)
            {
                throw new ArgumentNullException("extendedGrid");
            }

            var tcs = new TaskCompletionSource<Task<BindingList<TData>>>();

            if (dataTask != null)
            {
                // This matches the IList overload: one of the three paths sets the wrapper result.
                ShowWorkingPrompt(extendedGrid, dataTask, uiScheduler, completingMessage);

                AttachCompletionContinuation(extendedGrid, dataTask, uiScheduler, tcs);

                AttachFailureContinuation(extendedGrid, dataTask, uiScheduler, errorMessageHandler, tcs);

                AttachCancellationContinuation(extendedGrid, dataTask, uiScheduler, tcs);
            }
            else
            {
                // Without a task the grid is emptied and the wrapper result is null.
                extendedGrid.DataSource = new TData[0];
                tcs.TrySetResult(null);
            }

            return tcs.Task;
        }

        #endregion Public Methods
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.Messages;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Reports an exception no one handled: it is traced and, unless dialogs are suppressed,
    /// shown to the user (by its message id through the message manager when it has one,
    /// otherwise in an error box with the shell's title).
    /// </summary>
    public static class UnhandledExceptionHandler
    {
        /// <summary>Message manager that shows exceptions carrying a message id.</summary>
        public static IMessageManager MessageManager { get; set; }

        /// <summary>Title of the error box.</summary>
        public static string ExceptionFormTitle { get; set; }

        /// <summary>Icon of the shell (kept for the error window).</summary>
        public static Icon ExceptionFormIcon { get; set; }

        /// <summary>Whether the exceptions are only traced, not shown.</summary>
        public static bool SupressExceptionDialog { get; set; }

        /// <summary>Reports an exception that does not end the application.</summary>
        public static void HandleException(Exception exception)
        {
            HandleException(exception, false, null);
        }

        /// <summary>Reports an exception.</summary>
        /// <param name="exception">The exception.</param>
        /// <param name="isTerminating">Whether it ends the application.</param>
        public static void HandleException(Exception exception, bool isTerminating)
        {
            HandleException(exception, isTerminating, null);
        }

        /// <summary>Reports an exception.</summary>
        /// <param name="exception">The exception.</param>
        /// <param name="isTerminating">Whether it ends the application.</param>
        /// <param name="owner">Window the error box belongs to, or null.</param>
        public static void HandleException(Exception exception, bool isTerminating, IWin32Window owner)
        {
            if (exception == null)
            {
                return;
            }
            TraceEvent.TraceError(exception);
            Tracer.Error(TraceCategories.Default, exception, "Unhandled exception (terminating: {0})", isTerminating);
            if (SupressExceptionDialog)
            {
                return;
            }
            IrwException irwException = exception as IrwException;
            if (irwException != null && !string.IsNullOrEmpty(irwException.MessageId) && MessageManager != null)
            {
                MessageManager.Show(irwException.MessageId);
                return;
            }
            string title = string.IsNullOrEmpty(ExceptionFormTitle) ? "Fehler" : ExceptionFormTitle;
            MessageBox.Show(owner, exception.Message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}

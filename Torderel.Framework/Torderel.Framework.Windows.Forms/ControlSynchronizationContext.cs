using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Forms
{
    /// <summary>
    /// The synchronization context of a second user interface thread: Send and Post run on the thread of the
    /// given form. Under Mono every <see cref="WindowsFormsSynchronizationContext"/> of the process sends
    /// through one control, made on the program's thread, so the context that a wait dialog's own thread
    /// captures would reach the program's thread instead of its own. Mono also raises the program's
    /// <see cref="Application.Idle"/> from the message loop of every thread, so the program's idle handlers,
    /// which touch the program's controls, would run on the second thread; its loop raises none.
    /// </summary>
    public sealed class ControlSynchronizationContext : SynchronizationContext
    {
        private readonly Control control;

        /// <summary>
        /// Initializes a new instance for the thread that shows <paramref name="control"/>.
        /// </summary>
        /// <param name="control">The form whose thread the calls are sent to; made on that thread.</param>
        public ControlSynchronizationContext(Control control)
        {
            this.control = control;
            FieldInfo driver = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI")?.GetField("driver", BindingFlags.NonPublic | BindingFlags.Static);
            MethodInfo threadQueue = driver?.FieldType.Assembly.GetType("System.Windows.Forms.XplatUIX11")?.GetMethod("ThreadQueue", BindingFlags.NonPublic | BindingFlags.Instance);
            object queue = threadQueue != null && threadQueue.DeclaringType.IsInstanceOfType(driver.GetValue(null)) ? threadQueue.Invoke(driver.GetValue(null), new object[] { Thread.CurrentThread }) : null;
            queue?.GetType().GetProperty("DispatchIdle")?.SetValue(queue, false);
        }

        /// <inheritdoc/>
        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        /// <summary>
        /// Runs <paramref name="d"/> on the form's thread and waits for it; throws
        /// <see cref="InvalidAsynchronousStateException"/> once the form is gone.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state)
        {
            if (this.control.IsDisposed)
            {
                throw new InvalidAsynchronousStateException("The thread of the form has ended.");
            }

            this.control.Invoke(d, state);
        }

        /// <summary>
        /// Queues <paramref name="d"/> on the form's thread.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state)
        {
            this.control.BeginInvoke(d, state);
        }
    }
}

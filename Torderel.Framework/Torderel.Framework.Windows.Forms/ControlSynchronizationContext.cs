using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Forms
{
    /// <summary>
    /// The synchronization context of a second user interface thread: Send and Post run on the thread of the
    /// given form. Under Mono every <see cref="WindowsFormsSynchronizationContext"/> of the process sends
    /// through one control, made on the program's thread, so the context that a wait dialog's own thread
    /// captures would reach the program's thread instead of its own.
    /// </summary>
    public sealed class ControlSynchronizationContext : SynchronizationContext
    {
        private readonly Control control;

        /// <summary>
        /// Initializes a new instance for the thread that shows <paramref name="control"/>.
        /// </summary>
        /// <param name="control">The form whose thread the calls are sent to.</param>
        public ControlSynchronizationContext(Control control)
        {
            this.control = control;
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

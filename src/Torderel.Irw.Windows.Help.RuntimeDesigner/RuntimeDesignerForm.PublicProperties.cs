namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows.Forms;
    using Torderel.Framework.Interface;
    using Torderel.Framework.Windows.Controls.Interface;
    using Torderel.Framework.Windows.Forms;

    /// <summary>
    /// A form providing help texts and help location associations for arbitrary controls in a user interface.
    /// </summary>
    internal partial class RuntimeDesignerForm : Form, IRuntimeDesignerForm
    {
        /// <summary>
        ///     Gets a value indicating whether the form has been closed.
        /// </summary>
        public bool IsClosed { get; private set; }

        /// <summary>
        ///     Gets a value indicating whether the form is shown.
        /// </summary>
        public bool IsShown { get; private set; }

        /// <summary>
        ///     The handlers of <see cref="ControlSelected"/>.
        /// </summary>
        private EventHandler<ControlSelectedEventArgs> controlSelected;

        /// <summary>
        ///     Occurs when a control has been selected.
        /// </summary>
        public event EventHandler<ControlSelectedEventArgs> ControlSelected
        {
            // Lock-free add: retry until no other thread replaced the delegate in 'controlSelected' between
            // reading it and swapping in the combined list, so concurrent subscriptions are never
            // lost.
            add
            {
                EventHandler<ControlSelectedEventArgs> observed = controlSelected;
                EventHandler<ControlSelectedEventArgs> expected;
                do
                {
                    expected = observed;
                    var combined = (EventHandler<ControlSelectedEventArgs>)Delegate.Combine(expected, value);
                    // CompareExchange writes only if 'controlSelected' still equals 'expected' and returns the
                    // value it found; a different result means another thread won and the loop
                    // retries with that value.
                    observed = Interlocked.CompareExchange(ref controlSelected, combined, expected);
                }
                while (observed != expected);
            }
            // Mirrors add; Delegate.Remove drops the last matching entry, and removing a handler
            // that is not subscribed leaves the list unchanged.
            remove
            {
                EventHandler<ControlSelectedEventArgs> observed = controlSelected;
                EventHandler<ControlSelectedEventArgs> expected;
                do
                {
                    expected = observed;
                    // Removing the only handler yields null, so 'controlSelected' is null whenever nothing is
                    // subscribed.
                    var reduced = (EventHandler<ControlSelectedEventArgs>)Delegate.Remove(expected, value);
                    observed = Interlocked.CompareExchange(ref controlSelected, reduced, expected);
                }
                while (observed != expected);
            }
        }

        /// <summary>
        /// Gets or sets the default <see cref="HelpRuntimeDesignerControlFilter"/> of the
        /// <see cref="RuntimeDesignerForm"/>.
        /// </summary>
        public HelpRuntimeDesignerControlFilter InitialControlFilter
        {
            // Plain field access with no synchronization, unlike the event above.
            get { return initialControlFilter; }
            set { initialControlFilter = value; }
        }

        /// <summary>
        /// Gets or sets the default help data handler key.
        /// </summary>
        public string DefaultHelpDataHandlerKey
        {
            get { return defaultHelpDataHandlerKey; }
            set { defaultHelpDataHandlerKey = value; }
        }
    }
}

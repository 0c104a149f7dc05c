using System;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Published after the main context was changed: the new context and what changed.
    /// </summary>
    public class MainContextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the event arguments.
        /// </summary>
        /// <param name="newContext">The new main context.</param>
        /// <param name="contextChangeInfo">What differs from the old one.</param>
        public MainContextChangedEventArgs(Context newContext, ContextChangeInfo contextChangeInfo)
        {
            this.NewContext = newContext;
            this.ContextChangeInfo = contextChangeInfo;
        }

        /// <summary>The new main context.</summary>
        public Context NewContext { get; private set; }

        /// <summary>What differs from the old main context.</summary>
        public ContextChangeInfo ContextChangeInfo { get; private set; }
    }
}

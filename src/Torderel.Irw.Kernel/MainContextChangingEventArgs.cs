using System;
using Torderel.Framework.Messages;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Tells the modules that the main context is about to change; a module that cannot give up the
    /// current context sets <see cref="Cancel"/>.
    /// </summary>
    public class MainContextChangingEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="currentContext">The main context now.</param>
        /// <param name="newContext">The context that is to become the main context.</param>
        /// <param name="contextChangeInfo">What changes between the two.</param>
        public MainContextChangingEventArgs(Context currentContext, Context newContext, ContextChangeInfo contextChangeInfo)
        {
            this.CurrentContext = currentContext;
            this.NewContext = newContext;
            this.ContextChangeInfo = contextChangeInfo;
        }

        /// <summary>Gets the main context now.</summary>
        public Context CurrentContext { get; private set; }

        /// <summary>Gets the context that is to become the main context.</summary>
        public Context NewContext { get; private set; }

        /// <summary>Gets what changes between the two contexts.</summary>
        public ContextChangeInfo ContextChangeInfo { get; private set; }

        /// <summary>Gets or sets whether the change is refused.</summary>
        public bool Cancel { get; set; }

        /// <summary>Gets or sets the message shown to the user when the change is refused.</summary>
        public IMessageObject MessageObject { get; set; }
    }
}

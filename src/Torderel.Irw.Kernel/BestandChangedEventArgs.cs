using System;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Tells that data of the inventory (Bestand) has changed.
    /// </summary>
    public class BestandChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="originalSender">The object that changed the data.</param>
        /// <param name="refreshInfo">What has changed.</param>
        public BestandChangedEventArgs(object originalSender, RefreshInfo refreshInfo)
        {
            this.OriginalSender = originalSender;
            this.RefreshInfo = refreshInfo;
        }

        /// <summary>Gets the object that changed the data.</summary>
        public object OriginalSender { get; private set; }

        /// <summary>Gets what has changed.</summary>
        public RefreshInfo RefreshInfo { get; private set; }
    }
}

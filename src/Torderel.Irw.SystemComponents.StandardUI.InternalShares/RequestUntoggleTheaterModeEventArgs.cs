namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
    using System;
    using Torderel.Framework.PresentationModel.ToolWindows;

    /// <summary>
    /// Asks the theatre mode to be left for the tool window host named here; a theatre mode work
    /// item honours it only for its own host.
    /// </summary>
    public class RequestUntoggleTheaterModeEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance for the given tool window host.
        /// </summary>
        public RequestUntoggleTheaterModeEventArgs(IToolWindowHost toolWindowHost)
        {
            this.ToolWindowHost = toolWindowHost;
        }

        /// <summary>
        /// Gets the tool window host whose theatre mode is to be left.
        /// </summary>
        public IToolWindowHost ToolWindowHost { get; private set; }
    }
}

using System.Diagnostics.CodeAnalysis;

namespace Torderel.Irw.Kernel.ProgramLink
{
    /// <summary>
    /// Class used to register the ProgramLinkServer to its broadcasts.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId="Start", Justification="Start is an ActionId in ProgramLink; this method is used for processing it within the application")]
    public class ProgramLinkBroadcastStart
    {
        /// <summary>
        /// Parameter for an exotic action in ProgramLink.
        /// </summary>
        public static string ExecuteActionForCompareOB { get; internal set; }

        /// <summary>
        /// Returns the existence of a connection (or multiple connections) to ProgramLink.
        ///
        /// This is usefull, if you do not want to confuse the user with a question whether to broadcast start some existing applications.
        /// </summary>
        public static bool ProgramLinkServerConnectionExists
        {
            get
            {
                // Every member of this class is a static pass-through to ProgramLinkServer, giving
                // applications one entry point without referencing the server type directly.
                return ProgramLinkServer.ConnectionExists;
            }
        }

        /// <summary>
        /// This method is called (maybe by backend) to broadcast the last "Start" action that occured in the ProgramLink service,
        /// so that all connected components are informed about the start.
        /// </summary>
        public static void BroadcastStart()
        {
            // Re-sends the start data of the most recently connected client, so components that
            // connected later receive the same start parameters.
            ProgramLinkServer.BroadcastStartOfLastConnectedClient();
        }

        /// <summary>
        /// This method is called to retrieve the event arguments of the last "Start" action that occurred in the ProgramLink service.
        /// </summary>
        /// <returns>The event arguments of the last "Start" action.</returns>
        public static ProgramLinkStartEventArgs GetStartProgramLinkEventArgs()
        {
            // May yield whatever ProgramLinkServer holds for the last start; before any start has
            // occurred this depends on that server's state.
            return ProgramLinkServer.GetStartProgramLinkEventArgs();
        }

        /// <summary>
        /// If there exists a connection to a component.
        /// </summary>
        /// <param name="compId">compId of the special component</param>
        /// <returns><c>true</c> if a connection for compId exists<br/>
        /// <c>false</c> otherwise</returns>
        public static bool ProgramLinkServerSpecialConnectionExists(string compId)
        {
            // Only connections registered for the given compId count, unlike
            // ProgramLinkServerConnectionExists, which reports any connection.
            return ProgramLinkServer.SpecialConnectionExists(compId);
        }

        /// <summary>
        /// Method to remove all connections from ProgramLink service.
        /// </summary>
        public static void DisconnectAll()
        {
            ProgramLinkServer.DisconnectAll();
        }

        /// <summary>
        /// Method to tell all ProgramLink clients that a message should be sent to
        /// ProgramLink.
        /// </summary>
        /// <param name="function">function id of the message</param>
        public static void InformAllClients(int function)
        {
            ProgramLinkServer.InformAllClients(function);
        }

        /// <summary>
        /// Method to tell a ProgramLink client that a message should be sent to
        /// ProgramLink.
        /// </summary>
        /// <param name="compId">compId of interest</param>
        /// <param name="function">function id of the message</param>
        public static void InformClient(string compId, int function)
        {
            ProgramLinkServer.InformClient(compId, function);
        }

        /// <summary>
        /// Method to set an int value (constId) in client side OB with id compId.
        /// </summary>
        /// <param name="compId">compId of the component to find OB</param>
        /// <param name="constId">ZVE constant (e.g. 30100)</param>
        /// <param name="value">new value</param>
        public static void SetClientOBLONG(string compId, int constId, int value)
        {
            // The value is written into the client-side object of the component identified by
            // compId, keyed by the constant id.
            ProgramLinkServer.SetClientOBLONG(compId, constId, value);
        }

        /// <summary>
        /// Method to retrieve the client's process-window handle of the
        /// client's main window (ATL AppWizard-generated "UIDesignApp" in
        /// case of a ProgramLink client).
        /// </summary>
        /// <param name="compId">compId of the special component</param>
        /// <returns>client process-window handle;
        /// 0 if error</returns>
        public static int GetClientWindowHandle(string compId)
        {
            // A return of 0 signals an error rather than a valid handle.
            return ProgramLinkServer.GetClientWindowHandle(compId);
        }
    }
}

namespace Torderel.Irw.Kernel.ProgramLink
{
    /// <summary>
    /// This interface describes a wrapper for calls to the client regarding the exchange of data.
    /// </summary>
    public interface IInformClientHandler
    {
        /// <summary>
        /// Gets or sets a value indicating whether the server will be notified from the client,
        /// if it is about to shutdown.
        /// <remarks>Must be true, on ExcelApp.aspx.</remarks>
        /// </summary>
        bool HandlesServerClosed { get; set; }

        /// <summary>
        /// Informs the client about a state change.
        /// </summary>
        /// <param name="functionId">The function id.</param>
        /// <returns>
        /// <c>true</c> if the information could be transfered; otherwise <c>false</c>
        /// </returns>
        bool InformClient(int functionId);
    }
}

using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    /// <summary>
    /// Interface for classes requiring Temp Tables.
    /// </summary>
    public interface IRequiresTempTables
    {
        /// <summary>
        /// Activate Temp Tables.
        /// This is done by ConSys in the <see cref="IConsoleApplication.Init"/>-Method.
        /// </summary>
        /// <param name="context">Current Context.</param>
        /// <param name="dataAccessService">Data access service used for the Temp Tables.</param>
        void ActivateTempTables(Context context, IDataAccessService dataAccessService);
        /// <summary>
        /// Whether the Temp Tables were activated or not.
        /// </summary>
        bool AreTempTablesActivated { get; }
        /// <summary>
        /// Dispose all internal Temp Tables.
        /// Is called by ConSys before the destruction of the Application.
        /// Should also be called by clients too, before they dispose the connection.
        /// </summary>
        void DisposeTempTables();
    }
}

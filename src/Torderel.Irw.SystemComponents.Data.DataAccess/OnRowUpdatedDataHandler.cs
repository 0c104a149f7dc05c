/*
 * Bridges a SqlDataAdapter's RowUpdated event to a DzsRowUpdatedCallback and acts only on rows
 * whose update failed. Without a callback, the failure is logged and the rest of the update is
 * skipped; with one, the callback decides the status, which is mapped back onto the event
 * arguments. Each failed row is also traced as a row error event.
 */
using System.Data.SqlClient;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using System.Data;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
    /// <summary>
    /// delegation of the OnRowUpdated Event from a DataAdapter to a DzClient delegate
    /// </summary>
    internal class OnRowUpdatedDataHandler
    {

        /// <summary>
        /// Here we receive the DzClient delegate
        /// </summary>
        /// <param name="cb"></param>
        public OnRowUpdatedDataHandler(DzsRowUpdatedCallback cb)
        {
            RowUpdateDelegate = cb;
        }
       private Irw.SystemComponents.Data.Interface.DzsRowUpdatedCallback RowUpdateDelegate;

       /// <summary>
       /// we conerting the eventargs to our DzsRowUpdatedParams and call the DzClient delegate.
       /// </summary>
       /// <param name="sender"></param>
       /// <param name="args"></param>
        public void OnRowUpdated(object sender, SqlRowUpdatedEventArgs args)
        {
            // Rows that updated normally, or that were already skipped, pass through untouched.
            if (args.Status == UpdateStatus.ErrorsOccurred)
            {
                if (null == RowUpdateDelegate)
                {
                    Tracer.Information(TraceCategories.Default, "Error OnRowUpdated: {0}; message: {1}", args.Command, args.Errors.Message);
                    // SkipAllRemainingRows stops the adapter without throwing for this row, so
                    // rows after it are not sent.
                    args.Status = UpdateStatus.SkipAllRemainingRows;
                }
                else
                {
                    // Status starts as Continue, so a callback that doesn't set it lets the
                    // adapter carry on past the error.
                    var rowUpdatedParams = new DzsRowUpdatedParams 
                                        { Errors = args.Errors, 
                                          StmtType = args.StatementType, 
                                          Row = args.Row,
                                          Status = DzsUpdateStatus.Continue };
                   RowUpdateDelegate(rowUpdatedParams);

                   // Each DzsUpdateStatus value maps to the UpdateStatus of the same name; any
                   // other value leaves args.Status at ErrorsOccurred, so the adapter handles the
                   // error itself.
                   switch (rowUpdatedParams.Status)
                   {
                       case DzsUpdateStatus.Continue:
                           args.Status = UpdateStatus.Continue;
                           break;
                       case DzsUpdateStatus.ErrorsOccurred:
                           args.Status = UpdateStatus.ErrorsOccurred;
                           break;
                       case DzsUpdateStatus.SkipAllRemainingRows:
                           args.Status = UpdateStatus.SkipAllRemainingRows;
                           break;
                       case DzsUpdateStatus.SkipCurrentRow:
                           args.Status = UpdateStatus.SkipCurrentRow;
                           break;
                   }
                 

                }
#pragma warning disable 618
                // This runs in both branches, after the status has been decided.
                TraceEvent.Trace(DataAccessOPCodes.Event.RowError,  args.Errors.Message);
#pragma warning restore 618

            }
        }
    }
}

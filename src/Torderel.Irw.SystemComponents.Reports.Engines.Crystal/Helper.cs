/*
 * Gives unsupported members one shared failure path: ReportError traces a NotImplementedException
 * under ReportsOPCodes.Common and then throws it, so its callers never return normally.
 */
#region Usings

using System;

#endregion

namespace Torderel.Irw.SystemComponents.Reports.Engines.Crystal
{
    /// <summary>
    /// provides helper methods
    /// </summary>
    class Helper
    {
        private Helper()
        {
        }

        #region error reporting
        internal static void ReportError()
        {
            Exception ex = new NotImplementedException("The method or operation is not implemented.");
            Kernel.Helper.TraceError(ReportsOPCodes.Common, ex);
            throw ex;
        }
        #endregion
    }
}

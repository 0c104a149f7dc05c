/*
 * Turns on AsynchronousProcessing in a SqlConnection's connection string, which SqlClient needs
 * for its Begin/End command methods. The string is rewritten only when the flag is off, and only
 * while the connection is closed, because the connection string cannot be changed on an open
 * connection.
 */
#region

using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Torderel.Framework.Diagnostics.RealTimeTracing;

#endregion

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
  public static class AsyncConnectionHelper
  {
    internal static void SetAsync(this SqlConnection self)
    {
      SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(self.ConnectionString);

      if(false == builder.AsynchronousProcessing)
      {
        if(ConnectionState.Closed != self.State)
        {
          throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Cannot set async flag on {0} SqlConnection", self.State)).TraceException();
        }

        builder.AsynchronousProcessing = true;
        self.ConnectionString = builder.ToString();
      }
    }
  }
}

using System;
using System.Diagnostics.CodeAnalysis;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
  /// <summary>
  /// Simple helper class which throws the correct exception in race conditions with CancelManager
  /// </summary>
  public static class AsyncExceptionHelper
  {
    /// <summary>
    /// A cancellation caused by a TimeoutCancelManager that has timed out is reported as
    /// DataAccessTimeoutException; any other manager, including null, rethrows the given exception.
    /// </summary>
    public static void ThrowAsyncException(this ICancelManager cancelManager, Exception toThrow)
    {
      var timeoutCancelManager = cancelManager as TimeoutCancelManager;
      if(timeoutCancelManager != null && timeoutCancelManager.IsTimedOut)
      {
        throw new DataAccessTimeoutException().TraceException();
      }
      throw toThrow.TraceException();
    }
  }
}

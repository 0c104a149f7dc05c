namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    using System;
    using Torderel.Framework.Diagnostics.RealTimeTracing;

    /// <summary>
    /// Extensions for <see cref="AccessPermit"/>.
    /// </summary>
    public static class AccessPermitExtension
    {
        /// <summary>
        /// Records the specified exception.
        /// </summary>
        /// <param name="self">The object on which the method is called.</param>
        /// <param name="toThrow">The exception to throw.</param>
        /// <returns>Original exception.</returns>
        internal static Exception Error(this AccessPermit self, Exception toThrow)
        {
            // The error is recorded on the permit's trace object before disposing, while the
            // permit is still usable for tracing.
            Exception resultException = Traceable.Error(self, toThrow);

            // Dispose here relies on the disposed flag already being set when called from inside
            // Dispose; otherwise it would release the lock again.
            self.Dispose();
            return resultException;
        }
    }
}

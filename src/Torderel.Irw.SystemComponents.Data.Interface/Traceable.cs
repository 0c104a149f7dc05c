/*
 * Adds a GetObjectId extension to data sources, select statements, data readers and transactions.
 * Each one casts its receiver to ITraceable and hands it to the framework's Traceable.GetObjectId.
 */
using System.Data;

using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    public static class Traceable
    {
        public static ObjectId GetObjectId(this IExtendedDataSource self)
        {
            // The "as" cast gives null when the object does not implement ITraceable, so the
            // framework method decides the result in that case.
            return Torderel.Framework.Diagnostics.RealTimeTracing.Traceable.GetObjectId(self as ITraceable);
        }

        public static ObjectId GetObjectId(this IExtendedSelectStatement self)
        {
            return Torderel.Framework.Diagnostics.RealTimeTracing.Traceable.GetObjectId(self as ITraceable);
        }

        public static ObjectId GetObjectId(this IDataReader self)
        {
            return Torderel.Framework.Diagnostics.RealTimeTracing.Traceable.GetObjectId(self as ITraceable);
        }

        public static ObjectId GetObjectId(this IDataTransaction self)
        {
            return Torderel.Framework.Diagnostics.RealTimeTracing.Traceable.GetObjectId(self as ITraceable);
        }
    }
}

/*
 * Adds GetObjectId to IBuchenSession; the session must also implement ITraceable, otherwise the
 * call fails.
 */
namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    using Torderel.Framework.Diagnostics.RealTimeTracing;

    public static class Traceable
    {
        public static ObjectId GetObjectId(this IBuchenSession self)
        {
            return ((self as ITraceable).GetObjectId());
        }
    }
}

/*
 * Writes a ListParam into a trace scope. A present parameter becomes a bracketed block holding its
 * three members, and an absent one becomes a single "= null" line.
 */
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;
using SCSDDI=Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    public static class DataInterfaceTraceExtensions
    {
        public static void TraceValue(this TraceScope tracer, string propertyName, SCSDDI.ListParam listParam)
        {
            // A null property name is shown as "<null>". For "Param" the block opens with "<--
            // Param.ListParam" and closes with "Param.ListParam -->".
            var memberName =string.Format("{0}.ListParam", propertyName ?? "<null>");
            if (listParam != null)
            {
               tracer.ExtraTrace(string.Format("<-- {0}", memberName));
                // The object casts send each member through the object-typed TraceValue overload.
                TracingExtensions.TraceValue(tracer, "AddDeltaInfo", (object)listParam.AddDeltaInfo);
                TracingExtensions.TraceValue(tracer, "ListType", (object)listParam.ListType);
                TracingExtensions.TraceValue(tracer, "ReadForward", (object)listParam.ReadForward);
                tracer.ExtraTrace(string.Format("{0} -->", memberName));
            }
            else
            {
                tracer.ExtraTrace(string.Format("{0} = null", memberName));
            }
        }

    }
}

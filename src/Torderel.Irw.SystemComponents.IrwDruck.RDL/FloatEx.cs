/*
 * Float helpers for the larger or smaller of two values and for tolerance checks.
 */
using System;

#pragma warning disable 1591

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{ 
    /// <summary> 
    /// FloatExtensions für Float.</summary> 
    public static class FloatEx
    {
        public static float Max(this Single d1, Single d2)
        {
            return ((d1 < d2) ? d2 : d1);
        }

        public static float Min(this Single d1, Single d2)
        {
            return ((d1 < d2) ? d1 : d2);
        }

        /// <summary>
        /// The comparison is strict: Nearby(1f, 1.5f, 0.5f) is false because 0.5 is not below 0.5.
        /// </summary>
        public static bool Nearby(this Single x1, Single x2, Single dist)
        {
            return ((Math.Abs(x1 - x2) < dist));
        }
        /// <summary>
        /// Open interval widened by dist on both sides: 1f.Between(0f, 1f, 0.5f) checks -0.5 &lt; 1
        /// &lt; 1.5 and is true.
        /// </summary>
        public static bool Between(this Single between, Single left, Single right, Single dist)
        {
            return (((left - dist) < between) && (between < (right + dist)));
        }

    }
}

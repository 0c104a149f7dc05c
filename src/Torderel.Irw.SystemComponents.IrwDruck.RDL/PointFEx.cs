/*
 * PointF helpers for componentwise max and min, conversion between Point and PointF sequences,
 * distance, addition and scaling.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
#pragma warning disable 1591

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    /// <summary>
    /// PointFExtensions für PointF.
    /// </summary>
    public static class PointFEx
    {

        /// <summary>
        /// PointF is a struct, so s1 is a copy and the caller's point is unchanged;
        /// Max((1,5),(3,2)) gives (3,5).
        /// </summary>
        public static PointF Max(this PointF s1, PointF s2)
        {
            s1.X = s1.X.Max(s2.X);
            s1.Y = s1.Y.Max(s2.Y);
            return s1;
        }


        public static PointF Min(this PointF s1, PointF s2)
        {
            s1.X = s1.X.Min(s2.X);
            s1.Y = s1.Y.Min(s2.Y);
            return s1;
        }



        /// <summary>
        /// Each point is rounded with Point.Round, lazily as the sequence is enumerated.
        /// </summary>
        public static IEnumerable<Point> ConvertPoints(IEnumerable<PointF> pnts)
        {
            return pnts.Select(Point.Round);
        }

        public static IEnumerable<PointF> ConvertPoints(IEnumerable<Point> pnts)
        {
            return pnts.Select(p => new PointF(p.X, p.Y));
        }



        /// <summary>
        /// Euclidean distance: from (0,0) to (3,4) it is the square root of 9 + 16, which is 5.
        /// </summary>
        public static float Distance(this PointF pc, PointF p)
        {
            return ((float)Math.Sqrt(Math.Pow(pc.X - p.X, 2) + Math.Pow(pc.Y - p.Y, 2)));
        }



        public static PointF Add(this PointF pc, PointF p)
        {
            return new PointF(pc.X + p.X, pc.Y + p.Y);
        }


        public static PointF Mul(this PointF pc, float f)
        {
            return new PointF(pc.X * f, pc.Y * f);
        }


    }
}

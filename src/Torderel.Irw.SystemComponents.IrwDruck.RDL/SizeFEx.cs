using System;
using System.Drawing;
using System.Drawing.Drawing2D;
#pragma warning disable 1591

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    /// <summary>
    /// SizeFExtensions für SizeF.
    /// </summary>
    public static class SizeFEx
    {

        public static SizeF Max(this SizeF s1, SizeF s2)
        {
            s1.Width = s1.Width.Max(s2.Width);
            s1.Height = s1.Height.Max(s2.Height);
            return s1;
        }

        public static SizeF MaxHeight(this SizeF s1, SizeF s2)
        {
            s1.Height = s1.Height.Max(s2.Height);
            return s1;
        }

        public static SizeF MaxWidth(this SizeF s1, SizeF s2)
        {
            s1.Width = s1.Width.Max(s2.Width);
            return s1;
        }


        /// <summary>
        /// Lays sizes side by side: widths add and the taller height wins, e.g. 10x5 with 20x8
        /// gives 30x8.
        /// </summary>
        public static SizeF Horz(this SizeF s1, SizeF s2)
        {
            s1.Width += s2.Width;
            s1 = MaxHeight(s1, s2);
            return s1;
        }

        /// <summary>
        /// Stacks sizes: heights add and the wider width wins, e.g. 10x5 with 20x8 gives 20x13.
        /// </summary>
        public static SizeF Vert(this SizeF s1, SizeF s2)
        {
            s1.Height += s2.Height;
            s1 = MaxWidth(s1, s2);
            return s1;
        }

        public static SizeF Fixed(this SizeF s1, SizeF s2)
        {
            s1 = MaxWidth(s1, s2);
            s1 = MaxHeight(s1, s2);
            return s1;
        }


        /// <summary>
        /// Transforms the specified Matrix and encapsulates the result in a SizeF.
        /// </summary>
        /// <param name="s1">matrix structure to use as the right multiplicand</param>
        /// <param name="mat"></param>
        /// <returns>the matrix product of matrix this and matrix matrix</returns>
        public static SizeF Transform(this SizeF s1, Matrix mat)
        {
            // Uses only the linear part of the matrix and ignores translation in Elements[4] and
            // [5], as a size has no position.
            SizeF mp = new SizeF(s1.Width * mat.Elements[0] + s1.Height * mat.Elements[2],
                s1.Width * mat.Elements[1] + s1.Height * mat.Elements[3]);
            return mp;
        }


        public static SizeF Mul(this SizeF s, Single f)
        {
            return new SizeF(s.Width * f, s.Height * f);
        }
    }
}

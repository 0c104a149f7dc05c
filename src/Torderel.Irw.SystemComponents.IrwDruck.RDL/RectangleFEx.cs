/*
 * Helpers for System.Drawing.RectangleF: building rectangles from corners or a center, centering,
 * moving edges, insetting by padding or margins, scaling, clamping points, normalizing negative
 * sizes, and hit-testing which edges or center lines of a rectangle lie near a point. RectangleF
 * is a struct, so every method that changes rc works on its own copy and returns it, and callers
 * must use the returned value. Several helpers build on one another: Center(RectangleF) feeds
 * CenterOn and both PositionAt methods, Horizontal and Vertical feed Padding(RectangleF), and
 * BottomRight(PointF) chains Bottom and Right.
 */
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using System;
using System.Drawing;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    public static class RectangleFEx
    {
        /// <summary>
        /// The size is the corner difference, e.g. corners (10,20) and (40,60) give size (30,40);
        /// if bottomright lies above or left of topleft the size is negative, which Normalize can
        /// correct.
        /// </summary>
        public static RectangleF FromPoints(PointF topleft, PointF bottomright)=>
            new RectangleF(topleft, new SizeF(bottomright) - new SizeF(topleft));

        /// <summary>
        /// Each axis is centered only when its condition holds; otherwise that coordinate stays as
        /// it is. Example: rc (0,0,10,10) in outrect (0,0,100,50) has outer center (50,25), so X
        /// becomes 0 + 50 - 5 = 45 and Y becomes 0 + 25 - 5 = 20.
        /// </summary>
        public static RectangleF Center(this RectangleF rc, RectangleF outrect)
        {
            var center = outrect.Center();

            if (rc.Right < outrect.Right)
            {
                rc.X += center.X - (rc.Left + rc.Right) / 2;
            }
            // Vertical centering also needs rc to be lower than outrect, unlike the horizontal
            // test, which only compares the right edges.
            if (rc.Height < outrect.Height && rc.Bottom < outrect.Bottom)
            {
                rc.Y += center.Y - (rc.Top + rc.Bottom) / 2;
            }
            return rc;
        }

        public static PointF Center(this RectangleF rectangle)=>
            new PointF((rectangle.Left + rectangle.Right) / 2, (rectangle.Top + rectangle.Bottom) / 2);

        /// <summary>
        /// size is applied on both sides of the center, so the result is twice as large: center
        /// (50,50) with size (10,5) gives left 40, top 45, right 60, bottom 55, i.e. width 20 and
        /// height 10.
        /// </summary>
        public static RectangleF FromCenter(PointF center, SizeF size)=>
            RectangleF.FromLTRB(center.X - size.Width, center.Y - size.Height, center.X + size.Width, center.Y + size.Height);
        
        /// <summary>
        /// Setzt den überegebenen Punkt in die Mitte des Rechtecks
        /// (verschiebt das REchteck einfach)
        /// </summary>
        public static RectangleF CenterOn(this RectangleF rectangle, PointF point)
        {
            var center = rectangle.Center();
            // Offsetting by the difference keeps the size. Example: a 10x10 rectangle at (0,0) has
            // center (5,5); centering on (50,50) moves it by (45,45).
            rectangle.Offset(point.X - center.X, point.Y - center.Y);
            return rectangle;
        }

        /// <summary>
        /// Only the vertical extent is compared, with inclusive bounds; X and width are ignored.
        /// </summary>
        public static bool ContainsVertical(this RectangleF outer, RectangleF inner)=>
            outer.Top <= inner.Top && inner.Bottom <= outer.Bottom;

        public static bool ContainsVertical(this RectangleF outer, float y) =>
            outer.Top <= y && y <= outer.Bottom;

        public static PointF TopLeft(this RectangleF rc) => new PointF(rc.Left, rc.Top);
        public static PointF TopRight(this RectangleF rc) => new PointF(rc.Right, rc.Top);
        public static PointF BottomLeft(this RectangleF rc) => new PointF(rc.Left, rc.Bottom);
        public static PointF BottomRight(this RectangleF rc) => new PointF(rc.Right, rc.Bottom);

        /// <summary>
        /// Moves the bottom edge to f while the top stays fixed; an f above Top yields a negative
        /// height.
        /// </summary>
        public static RectangleF Bottom(this RectangleF rc, float f)
        {
            rc.Height = f - rc.Top;
            return rc;
        }
        /// <summary>
        /// Moves the right edge to f while the left stays fixed; an f left of Left yields a
        /// negative width.
        /// </summary>
        public static RectangleF Right(this RectangleF rc, float f)
        {
            rc.Width = f - rc.Left;
            return rc;
        }

        public static RectangleF BottomRight(this RectangleF rc, PointF p)
        {
            rc = rc.Bottom(p.Y);
            rc = rc.Right(p.X);
            return rc;
        }

        /// <summary>
        /// These sums are the doubled center coordinates; Padding(RectangleF) also uses them as the
        /// amount to shrink.
        /// </summary>
        public static float Horizontal(this RectangleF rc) => rc.Left + rc.Right;
        public static float Vertical(this RectangleF rc) => rc.Top + rc.Bottom;

        /// <summary>
        /// The padding rectangle's own Left/Top shift the location, and its Left+Right and
        /// Top+Bottom shrink the size. Example: padding RectangleF(2,3,4,5) moves rc by (2,3) and
        /// shrinks it by 2+6=8 in width and 3+8=11 in height.
        /// </summary>
        public static RectangleF Padding(this RectangleF rc, RectangleF padding)
        {
            rc.X += padding.Left;
            rc.Y += padding.Top;
            rc.Width -= padding.Horizontal();
            rc.Height -= padding.Vertical();
            return rc;
        }

        /// <summary>
        /// Same shape as the other overloads, but width and height shrink by the PaddingF's own
        /// Horizontal and Vertical values.
        /// </summary>
        public static RectangleF Padding(this RectangleF rc, PaddingF padding)
        {
            rc.X += padding.Left;
            rc.Y += padding.Top;
            rc.Width -= padding.Horizontal;
            rc.Height -= padding.Vertical;
            return rc;
        }

        /// <summary>
        /// As with PaddingF: the padding's values count in the rectangle's own unit.
        /// </summary>
        public static RectangleF Padding(this RectangleF rc, System.Windows.Forms.Padding padding)
        {
            rc.X += padding.Left;
            rc.Y += padding.Top;
            rc.Width -= padding.Horizontal;
            rc.Height -= padding.Vertical;
            return rc;
        }

        /// <summary>
        /// The location moves by Left and Top, and the size shrinks by both margins of each axis.
        /// </summary>
        public static RectangleF Padding(this RectangleF rc, MarginsF margin)
        {
            // Example: margins left 5, top 10, right 15, bottom 20 move rc by (5,10) and shrink it
            // by 20 in width and 30 in height.
            rc.X += margin.Left;
            rc.Y += margin.Top;
            rc.Width -= margin.Left + margin.Right;
            rc.Height -= margin.Top + margin.Bottom;
            return rc;
        }

        /// <summary>
        /// Compares aspect ratios (height per width) and fills whichever parent dimension limits
        /// the fit, anchored at the parent's top-left corner, not centered. Example: rc 100x200
        /// (ratio 2) in a 300x300 parent (ratio 1) takes the first branch and gets size 150x300.
        /// </summary>
        public static RectangleF FitProportional(this RectangleF rc, RectangleF rcparent)
        {
            float rc_n = rc.Height / rc.Width;
            float parent_n = rcparent.Height / rcparent.Width;
            if (rc_n > parent_n)
            {
                return new RectangleF(rcparent.Location, new SizeF(rcparent.Height / rc_n, rcparent.Height));
            }
            else
            {
                return new RectangleF(rcparent.Location, new SizeF(rcparent.Width, rcparent.Width * rc_n));
            }

        }
        /// <summary>
        /// Same inset as Padding(MarginsF), but with four loose values; negative values enlarge the
        /// rectangle.
        /// </summary>
        public static RectangleF AddMargin(this RectangleF f, float left, float top, float right, float bottom)=>
            new RectangleF(f.Left + left, f.Top + top, f.Width - right - left, f.Height - bottom - top);

        /// <summary>
        /// Sides is Top|Left|Bottom|Right (15), Outside equals nix and Border equals Sides;
        /// CustomMask combines every single flag (255).
        /// </summary>
        [Flags]
        public enum PositionAtEnum
        {
            /// <summary>
            /// ist NICHT in Position
            /// </summary>
            nix = 0,
            /// <summary>
            /// Oberkante
            /// </summary>
            Top = 1,
            /// <summary>
            /// Linkekante 
            /// </summary>
            Left = 2,
            /// <summary>
            /// UnterKante 
            /// </summary>
            Bottom = 4,
            /// <summary>
            /// Rechte Kante 
            /// </summary>
            Right = 8,
            /// <summary>
            /// Alle Seiten
            /// </summary>
            Sides = 15,
            /// <summary>
            /// Horizontal in der Mitte
            /// </summary>
            CenterX = 16,
            /// <summary>
            /// Vertical in der Mitte
            /// </summary>
            CenterY = 32,
            /// <summary>
            /// innerhalb des Rechtecks 
            /// </summary>
            Inside = 64,
            /// <summary>
            /// im gefüllten Innern (abseits der Kanten)
            /// </summary>
            InsideFilled = 128,
            /// <summary>
            /// nicht in Position (wie nix)
            /// </summary>
            Outside = nix,
            /// <summary>
            /// auf einer der Kanten
            /// </summary>
            Border = Sides,
            /// <summary>
            /// Corner and edge-center names are plain flag unions, so a hit-test result that has
            /// both flags set compares equal to them, e.g. Left|CenterY equals CenterLeft.
            /// </summary>
            TopLeft = Top | Left,
            TopRight = Top | Right,
            BottomLeft = Bottom | Left,
            BottomRight = Bottom | Right,
            CenterTop = Top | CenterX,
            CenterBottom = Bottom | CenterX,
            CenterLeft = Left | CenterY,
            CenterRight = Right | CenterY,
            /// <summary>
            /// alle Positionen, an denen ein Element gegriffen werden kann
            /// </summary>
            CustomMask = Sides | CenterX | CenterY | Inside | InsideFilled,
        }

        /// <summary>
        /// fragt ab ob eine Seite des Rechtecks an der Stelle "pos" liegt
        /// dabei wird schon auf ein bisschen Toleranz geprüft, die in dist
        /// angegeben wird
        /// </summary>
        public static PositionAtEnum PositionAt(this RectangleF rc, PointF pos, float dist)
        {
            var found = PositionAtEnum.nix;
            // The four early returns reject any point outside the rectangle grown by dist on every
            // side; only points within that area are checked for edges.
            if (rc.Top - dist > pos.Y) return PositionAtEnum.nix;
            if (rc.Bottom + dist < pos.Y) return PositionAtEnum.nix;
            if (rc.Left - dist > pos.X) return PositionAtEnum.nix;
            if (rc.Right + dist < pos.X) return PositionAtEnum.nix;

            // Edge and center tests are independent, so several flags can be set at once, e.g. on
            // a corner. Inside and InsideFilled are never set here.
            if (FloatEx.Nearby(rc.Top, pos.Y, dist)) found |= PositionAtEnum.Top;
            if (FloatEx.Nearby(rc.Bottom, pos.Y, dist)) found |= PositionAtEnum.Bottom;
            if (FloatEx.Nearby(rc.Left, pos.X, dist)) found |= PositionAtEnum.Left;
            if (FloatEx.Nearby(rc.Right, pos.X, dist)) found |= PositionAtEnum.Right;
            var center = rc.Center();
            if (FloatEx.Nearby(center.X, pos.X, dist)) found |= PositionAtEnum.CenterX;
            if (FloatEx.Nearby(center.Y, pos.Y, dist)) found |= PositionAtEnum.CenterY;
            return found;
        }

        /// <summary>
        /// wie PositionAtInside ohne Toleranz
        /// </summary>
        public static PositionAtEnum PositionAtInside(this RectangleF rc, PointF pos)
        {
            return PositionAtInside(rc, pos, 0f);
        }

        /// <summary>
        /// dito, jedoch wird zusätzlich immer Inside gesetzt, sofern der Punkt
        /// innerhalb des Rechtecks (mit Toleranz) liegt
        /// </summary>
        public static PositionAtEnum PositionAtInside(this RectangleF rc, PointF pos, float dist)
        {
            // Starting with Inside means any point passing the bounds checks below is reported as
            // Inside even when no edge or center line matches; points outside still return nix
            // without Inside.
            var found = PositionAtEnum.Inside;
            if (rc.Top - dist > pos.Y) return PositionAtEnum.nix;
            if (rc.Bottom + dist < pos.Y) return PositionAtEnum.nix;
            if (rc.Left - dist > pos.X) return PositionAtEnum.nix;
            if (rc.Right + dist < pos.X) return PositionAtEnum.nix;

            if (FloatEx.Nearby(rc.Top, pos.Y, dist)) found |= PositionAtEnum.Top;
            if (FloatEx.Nearby(rc.Bottom, pos.Y, dist)) found |= PositionAtEnum.Bottom;
            if (FloatEx.Nearby(rc.Left, pos.X, dist)) found |= PositionAtEnum.Left;
            if (FloatEx.Nearby(rc.Right, pos.X, dist)) found |= PositionAtEnum.Right;
            var center = rc.Center();
            if (FloatEx.Nearby(center.X, pos.X, dist)) found |= PositionAtEnum.CenterX;
            if (FloatEx.Nearby(center.Y, pos.Y, dist)) found |= PositionAtEnum.CenterY;
            return found;
        }

        /// <summary>
        /// bei einem "Normalisiertem" Rect stimmen die ECken mit TopLeft und BottomRight überein
        /// </summary>
        public static RectangleF Normalize(this RectangleF rc)
        {
            // A negative width is turned positive and X moves left by it, so the covered span
            // stays the same: X=50, width -20 becomes X=30, width 20, still spanning 30 to 50.
            if (rc.Width < 0)
            {
                rc.Width = Math.Abs(rc.Width);
                rc.X -= rc.Width;
            }
            if (rc.Height < 0)
            {
                rc.Height = Math.Abs(rc.Height);
                rc.Y -= rc.Height;
            }
            return rc;
        }

        /// <summary>
        /// Location and size are all scaled by f around the origin, computed in double and cast
        /// back to float.
        /// </summary>
        public static RectangleF Multiply(this RectangleF r, double f)=>
            new RectangleF((float)(r.Left * f), (float)(r.Top * f), (float)(r.Width * f), (float)(r.Height * f));
      
        /// <summary>
        /// Each coordinate is clamped into the rectangle's inclusive range, so points inside are
        /// returned unchanged and others land on the nearest edge.
        /// </summary>
        public static PointF ClipPoint(this RectangleF r, PointF p)=>
            new PointF(Math.Max(r.Left, Math.Min(p.X, r.Right)), Math.Max(r.Top, Math.Min(p.Y, r.Bottom)));

        /// <summary>
        /// Insets every side by c; a negative c grows the rectangle, and a c larger than half the
        /// width or height gives a negative size.
        /// </summary>
        public static RectangleF Shrink(this RectangleF r, float c)=>
            RectangleF.FromLTRB(r.Left + c, r.Top + c, r.Right - c, r.Bottom - c);
    }
}

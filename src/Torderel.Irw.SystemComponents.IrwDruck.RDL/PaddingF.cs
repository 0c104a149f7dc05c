using System.Drawing;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    /// <summary>
    /// Innenabstand eines Elements in Millimetern (links, oben, rechts, unten) als Fließkommawerte.
    /// </summary>
    public class PaddingF
    {
        /// <summary>
        /// Leerer Abstand (alle Seiten 0).
        /// </summary>
        public PaddingF()
        {
        }

        /// <summary>
        /// Abstand mit je einem Wert pro Seite.
        /// </summary>
        public PaddingF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public float Left { get; set; }

        public float Top { get; set; }

        public float Right { get; set; }

        public float Bottom { get; set; }

        /// <summary>
        /// Setzt alle vier Seiten auf denselben Wert; liefert den gemeinsamen Wert oder -1, wenn die Seiten verschieden sind.
        /// </summary>
        public float All
        {
            get
            {
                return Left == Top && Top == Right && Right == Bottom ? Left : -1;
            }
            set
            {
                Left = Top = Right = Bottom = value;
            }
        }

        /// <summary>
        /// Summe aus linkem und rechtem Abstand.
        /// </summary>
        public float Horizontal
        {
            get { return Left + Right; }
        }

        /// <summary>
        /// Summe aus oberem und unterem Abstand.
        /// </summary>
        public float Vertical
        {
            get { return Top + Bottom; }
        }

        /// <summary>
        /// Versatz des Inhalts: linker und oberer Abstand.
        /// </summary>
        public PointF TopLeft()
        {
            return new PointF(Left, Top);
        }

        /// <summary>
        /// Abstand hinter dem Inhalt: rechter und unterer Abstand.
        /// </summary>
        public PointF BottomRight()
        {
            return new PointF(Right, Bottom);
        }

        /// <summary>
        /// Platzbedarf des Abstands: horizontale und vertikale Summe.
        /// </summary>
        public SizeF HorizontalVertical()
        {
            return new SizeF(Horizontal, Vertical);
        }
    }
}

using System;
using System.Drawing;
#pragma warning disable 1591

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    /// <summary>
    /// Start and End may be in either order; Left and Right give the sorted bounds and the span is
    /// half-open, Left inclusive and Right exclusive.
    /// </summary>
    public class Range : ICloneable
    {
        private int m_Start;

        private int m_End;

        public Range()
        {
            // Empty leaves End at -1, which makes IsEmpty true.
            Empty();
        }

        /// <summary>
        /// Neuer Bereich mit Anfang start und Länge len.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="len"></param>
        public Range(int start, int len)
        {
            // A negative len gives End before Start; Length still reports the absolute span.
            m_Start = start;
            m_End = start + len;
        }

        /// <summary>
        /// Einen Bereich von start bis end ergeben ohne Länge - nur ein symbolischer unterschied zum Konstruktor.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public static Range FromStartEnd(int s, int e)
        {
            return new Range(s, e - s);
        }

        public static implicit operator CharacterRange(Range r)
        { return new CharacterRange(r.Start, r.Length); }


        public int Start
        {
            get { return m_Start; }
            set { m_Start = value; }
        }

        public int Length
        {
            get { return Math.Abs(m_End - m_Start); }
            // Setting Length moves End relative to the current Start, so set Start first.
            set { m_End = m_Start + value; }
        }

        public bool IsEmpty
        {
            // Emptiness is signalled only by a negative bound, not by zero length; Range(5, 0) is
            // not empty.
            get { return ((m_Start < 0) || (m_End < 0)); }
        }

        public void Empty()
        {
            m_Start = 0;
            m_End = -1;
        }

        public int End
        {
            get { return m_End; }
            set { m_End = value; }
        }

        /// <summary>
        /// Der kleinere der beiden Grenzen
        /// </summary>
        public int Left
        {
            get { return Math.Min(Start, End); }
        }

        /// <summary>
        /// der größere der beiden Grenzen
        /// </summary>
        public int Right
        {
            get { return Math.Max(Start, End); }
        }

        /// <summary>
        /// Untersucht, ob die Position in der aktuellen Selektion liegt.
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public bool Contains(int pos)
        {
            // Right is exclusive: Range(2, 3) contains 2, 3 and 4 but not 5.
            return ((Left <= pos) && (pos < Right));
        }

        /// <summary>
        /// Prüft, ob eine andere Selektion teilweise in der aktuellen liegt.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public bool Contains(Range r)
        {
            // Two ranges overlap unless one lies wholly to the left; touching ranges like 0..3 and
            // 3..5 count as not overlapping on the left side.
            bool 
                empty = (Right <= r.Left), 
                empty2 = (Left > r.Right);
            return (!empty && !empty2);
        }

        public Tuple<Range, Range> Split(int pos)
        {
            if (!Contains(pos))
            {
                return null;
            }
            // FromStartEnd takes absolute bounds, so pos and End are used here as end positions.
            return new Tuple<Range, Range>(FromStartEnd(Start, pos), FromStartEnd(pos + 1, End));
        }

        public override string ToString()
        {
            return String.Format("Range {0}..{1}({2})", Start, End, Length);
        }

        /// <summary>
        /// Einen Wert auf Werte innerhalb der Selektion beschneiden.
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public int Trim(int pos)
        {
            if (pos < Left)
            {
                return Left;
            }
            // Positions past the end clamp to the last valid index, Right - 1.
            if (pos > (Right - 1))
            {
                return Right - 1;
            }
            return pos;
        }

        /// <summary>
        /// Schnittmenge wird ermittelt und an die gegebenen Grenzen angepasst.
        /// </summary>
        /// <param name="start">linke Grenze (inklusiv)</param>
        /// <param name="end">rechte Grenze (exklusiv)</param>
        /// <returns>Schnittmenge aus der aktuellen Selektion und den Grenzen</returns>
        public Range Intersect(int start, int end)
        {
            // The result is shifted to be relative to start, e.g. 5..10 intersected with 3..8
            // gives start 2, length 3.
            int a = Math.Max(start, Left);
            int b = Math.Min(end, Right);
            // Equal bounds give a zero-length but non-empty range; only a true gap yields the
            // empty Range.
            if (b >= a)
            {
                return new Range(a - start, b - a);
            }
            return new Range();
        }

        /// <summary>
        /// Schnittmenge wird ermittelt und zurückgegeben - Grenzen sind egal
        /// </summary>
        /// <param name="start">linke Grenze (inklusiv)</param>
        /// <param name="end">rechte Grenze (exklusiv)</param>
        public Range IntersectEx(int start, int end)
        {
            int x = Math.Max(start, Left);
            int y = Math.Min(end, Right);
            if (y >= x)
            {
                // Unlike Intersect, the result keeps absolute positions, e.g. 5..10 with 3..8
                // gives 5..8.
                return new Range(x, (y - x));
            }
            return new Range();
        }


        public object Clone()
        {
            return new Range {
                Start = Start,
                End = End
            };
        }


        /// <summary>
        /// Ranges with swapped Start and End compare equal because only Left and Right are checked.
        /// </summary>
        public override bool Equals(object obj)
        {
            Range r = obj as Range;
            if (r == null)
                return false;
            return r.Left == Left && r.Right == Right;
        }

        public override int GetHashCode()
        {
            // The sum is the same for swapped bounds, which keeps it consistent with Equals.
            return this.m_Start+this.m_End;
        }
    }
}

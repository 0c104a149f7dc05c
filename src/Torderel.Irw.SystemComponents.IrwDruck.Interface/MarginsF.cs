namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    using System;
    using System.ComponentModel;

    /// <summary>Defines the margins associated with a <see cref="MarginsF" />.</summary>
    public class MarginsF : ICloneable
    {
        /// <summary>Initializes a new instance of the <see cref="MarginsF" />.</summary>
        public MarginsF()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="MarginsF" /> class using the specified left, right, top and bottom margin widths.</summary>
        /// <param name="left">The width of the left margin.</param>
        /// <param name="right">The width of the right margin.</param>
        /// <param name="top">The width of the top margin.</param>
        /// <param name="bottom">The width of the bottom margin.</param>
        public MarginsF(float left, float right, float top, float bottom)
        {
            // Values are stored as given; no range check, so negative margins are accepted.
            this.Left = left;
            this.Right = right;
            this.Top = top;
            this.Bottom = bottom;
        }

        /// <summary>Gets or sets the width of the left margin.</summary>
        /// <returns>The left margin width, in hundredths of an inch.</returns>
        public float Left { get; set; }

        /// <summary>Gets or sets the width of the right margin.</summary>
        /// <returns>The right margin width, in hundredths of an inch.</returns>
        public float Right { get; set; }

        /// <summary>Gets or sets the width of the top margin.</summary>
        /// <returns>The top margin width, in hundredths of an inch.</returns>
        public float Top { get; set; }

        /// <summary>Gets or sets the width of the bottom margin.</summary>
        /// <returns>The bottom margin width, in hundredths of an inch.</returns>
        public float Bottom { get; set; }

        /// <summary>Gets the width of both left and right margins.</summary>
        /// <returns>The sum of left and right margins, in hundredths of an inch.</returns>
        [Browsable(false)]
        public float Horizontal
        {
            // With Left 50 and Right 75 (hundredths of an inch) this gives 125, i.e. 1.25 in.
            get { return this.Left + this.Right; }
        }

        /// <summary>Gets the width of both top and bottom margins.</summary>
        /// <returns>The sum of top and bottom margins, in hundredths of an inch.</returns>
        [Browsable(false)]
        public float Vertical
        {
            get { return this.Top + this.Bottom; }
        }

        /// <summary>Scales/zooms the margins by a factor</summary>
        /// <param name="val">the zoom fact</param>
        public void Scale(float val)
        {
            // Scales in place; use Clone first when the original must stay unchanged.
            this.Top *= val;
            this.Bottom *= val;
            this.Left *= val;
            this.Right *= val;
        }

        /// <summary>Computes the hash code for this MarginsF object.</summary>
        /// <returns>A 32-bit signed hash code for the margins of this MarginsF object.</returns>
        public override int GetHashCode()
        {
            // Equal margins always give equal sums, so this stays consistent with Equals; the
            // fraction is truncated, so 0.4 and 0.6 hash alike.
            return (int)(this.Horizontal + this.Vertical);
        }

        /// <summary>Tests to see whether the specified object is a MarginsF with the same dimensions as this MarginsF.</summary>
        /// <returns>This method returns true if obj is a MarginsF and has the same width and height as this MarginsF; otherwise, false.</returns>
        /// <param name="obj">The Object to test.</param>
        public override bool Equals(object obj)
        {
            MarginsF margins = obj as MarginsF;
            // Uses the overloaded ==, so this line already does the full value comparison.
            if (margins == this)
            {
                return true;
            }

            if (margins == null || margins.Left != this.Left || margins.Right != this.Right || margins.Top != this.Top || margins.Bottom != this.Bottom)
            {
                return false;
            }

            return true;
        }

        /// <summary>Tests whether two MarginsF objects are identical.</summary>
        /// <returns>This operator returns true if the Left, Right, Top and Bottom properties of the two MarginsF objects are equal; otherwise, false.</returns>
        /// <param name="m1">The first MarginsF to test.</param>
        /// <param name="m2">The second MarginsF to test.</param>
        public static bool operator ==(MarginsF m1, MarginsF m2)
        {
            // Exactly one side null means unequal; both null are equal.
            if (object.ReferenceEquals(m1, null) != object.ReferenceEquals(m2, null))
            {
                return false;
            }

            if (object.ReferenceEquals(m1, null))
            {
                return true;
            }

            // Exact float comparison: values that differ only by rounding, for example after
            // Scale, compare unequal.
            return m1.Left == m2.Left && m1.Top == m2.Top && m1.Right == m2.Right && m1.Bottom == m2.Bottom;
        }

        /// <summary>Tests whether two MarginsF objects are different.</summary>
        /// <returns>This operator returns true if any of the Left, Right, Top and Bottom properties of the two MarginsF objects are different; otherwise, false.</returns>
        /// <param name="m1">The first MarginsF to test.</param>
        /// <param name="m2">The second MarginsF to test.</param>
        public static bool operator !=(MarginsF m1, MarginsF m2)
        {
            return !(m1 == m2);
        }

        /// <summary>Converts this MarginsF structure to a human readable string.</summary>
        /// <returns>A string that represents the values of this MarginsF structure.</returns>
        public override string ToString()
        {
            return "[Margins Left=" + Left.ToString("0.00") + " Right=" + Right.ToString("0.00") + " Top=" + Top.ToString("0.00") + " Bottom=" + Bottom.ToString("0.00") + "]";
        }

        /// <summary>Creates a copy of the MarginsF</summary>
        /// <returns>The cloned object</returns>
        public object Clone()
        {
            // Returns a new instance, so editing the copy never touches the original.
            return new MarginsF(this.Left, this.Right, this.Top, this.Bottom);
        }

        /// <summary>
        /// the empty margins definition
        /// </summary>
        public static readonly MarginsF Empty = new MarginsF();
    }
}

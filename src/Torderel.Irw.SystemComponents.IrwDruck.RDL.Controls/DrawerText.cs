namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    using static Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Style;

	/// <summary>
	/// The drawer text lines.
	/// </summary>
    public class DrawerTextLines : DrawerChildren
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="DrawerTextLines"/> class.
		/// </summary>
        public DrawerTextLines()
            : base(false)
        {
        }

		/// <summary>
		/// The draw stack.
		/// </summary>
        internal struct DrawStack
        {
			/// <summary>
			/// The run.
			/// </summary>
            public DrawerTextRun Run;
			/// <summary>
			/// The range.
			/// </summary>
            public CharacterRange Range;
			/// <summary>
			/// The rect.
			/// </summary>
            public RectangleF Rect;
			/// <summary>
			/// The is whitespace.
			/// </summary>
            public bool isWhitespace;

			/// <summary>
			/// The to string.
			/// </summary>
			/// <returns>
			/// The <see cref="string"/>.
			/// </returns>
            public override string ToString()
            {
                return string.Format("{0} '{1}'", this.Rect, this.Run.GetString(this.Range));
            }
        }

		/// <summary>
		/// The measure ele.
		/// </summary>
		/// <param name="layouter">
		/// The layouter.
		/// </param>
		/// <returns>
		/// The <see cref="SizeF"/>.
		/// </returns>
        public override SizeF MeasureEle(Layouter layouter)
        {
            var size = new SizeF();

            foreach (var ele in this.Children)
            {
                var runw = (DrawerTextRun)ele;

                runw.Measure(layouter);

                var sizew = runw.Size;

                size = size.Vert(sizew);
            }

            return size;
        }

		/// <summary>
		/// The draw ele.
		/// </summary>
		/// <param name="layouter">
		/// The layouter.
		/// </param>
		/// <returns>
		/// The <see cref="SizeF"/>.
		/// </returns>
        public override SizeF DrawEle(Layouter layouter)
        {
            var size = new SizeF();

            float xLineStart = layouter.CurrentLocation.X;
            var sizes = layouter.VisibleBounds.Width - xLineStart;

            foreach (var line in this.GetOneLine(sizes))
            {
                float w = 0;

                // Get line size
                float baseline = 0;
                float baselineCalc = 0;

                foreach (var ls in line)
                {
                    // The line height is the largest run baseline on the line, so mixed font sizes
                    // share one baseline and taller runs set the line step.
                    baselineCalc = Math.Max(baselineCalc, ls.Run.BaseLine);

                    baseline = baselineCalc;
                    w += ls.Rect.Width;
                }

                // The state scope undoes the alignment offset and the per-word moves, so the
                // vertical step below starts from the line-start X again.
                using (layouter.State)
                {
                    if (this.TextAlign == TextAlignEnum.Right)
                    {
                        // The free width is the visible width to the right of the start X minus
                        // the line width; it is negative when a single word overflows, which
                        // shifts the line left.
                        layouter.MoveHorz(new SizeF(sizes - w, 0));
                    }
                    else if (this.TextAlign == TextAlignEnum.Center)
                    {
                        layouter.MoveHorz(new SizeF((sizes - w) / 2, 0));
                    }

                    this.DrawLine(layouter, line, baselineCalc);
                }

                size = size.Vert(new SizeF(w, baseline));

                layouter.MoveVert(new SizeF(w, baseline));
            }

            // After all lines, one extra unit is added vertically so consecutive paragraphs do not
            // touch.
            layouter.CharCounter = layouter.CharCounter + 1;
            size = size.Vert(new SizeF(0, 1));
            layouter.MoveVert(new SizeF(0, 1));

            return size;
        }

		/// <summary>
		/// The get one line.
		/// </summary>
		/// <param name="maxwidth">
		/// The maxwidth.
		/// </param>
		/// <returns>
		/// The <see cref="IEnumerable"/>.
		/// </returns>
        private IEnumerable<IEnumerable<DrawStack>> GetOneLine(float maxwidth)
        {
            float charMax = 0;
            var lineStack = new List<DrawStack>();
            foreach (var ele in this.Children)
            {
                var runw = (DrawerTextRun)ele;
                if (runw.Words == null)
                {
                    continue;
                }

                foreach (var charRange in runw.Words)
                {
                    var whiteSpace = runw.IsWhitespace(charRange.Item1);
                    // Every measured word is pushed before the newline and width checks, so a
                    // newline entry always ends up as the last item of the line it closes.
                    lineStack.Add(new DrawStack { Range = charRange.Item1, Run = runw, Rect = charRange.Item2, isWhitespace = whiteSpace });

                    // A single '\n' word closes the line at once and is not added to charMax, so
                    // the next line starts from zero width.
                    if (whiteSpace && runw.IsNewLine(charRange.Item1))
                    {
                        yield return lineStack;

                        lineStack.Clear();
                        charMax = 0;
                        continue;
                    }
                    
                    charMax += charRange.Item2.Width;

                    // A word that exactly fills the remaining width still stays on the line; only
                    // exceeding maxwidth triggers a wrap.
                    if (charMax <= maxwidth)
                    {
                        continue;
                    }

                    var restStack = new List<DrawStack>();
                    float widthRest = 0;
                    // Trailing non-whitespace words move to the next line until a whitespace entry
                    // is reached; the first entry always stays, so a single word wider than
                    // maxwidth is emitted alone instead of looping forever.
                    while (lineStack.Count - 1 > 0)
                    {
                        if (lineStack[lineStack.Count - 1].isWhitespace)
                        {
                            break;
                        }

                        // Inserting at index 0 keeps the moved words in their original order.
                        restStack.Insert(0, lineStack[lineStack.Count - 1]);
                        widthRest += lineStack[lineStack.Count - 1].Rect.Width;
                        lineStack.RemoveAt(lineStack.Count - 1);
                    }

                    yield return lineStack;

                    // A new list is assigned instead of clearing the yielded one, because the
                    // caller may still be enumerating the line just returned.
                    lineStack = restStack;
                    // The carried words start the next line, so its running width begins with
                    // their total; for example, words of 30 and 20 moved over give charMax 50.
                    charMax = widthRest;
                }
            }

            // The trailing line is always yielded, even when empty, for example after a closing
            // newline or when no run has words.
            yield return lineStack;

            lineStack.Clear();
        }

		/// <summary>
		/// The draw line.
		/// </summary>
		/// <param name="layouter">
		/// The layouter.
		/// </param>
		/// <param name="line">
		/// The line.
		/// </param>
		/// <param name="baseline">
		/// The baseline.
		/// </param>
        private void DrawLine(Layouter layouter, IEnumerable<DrawStack> line, float baseline)
        {
            foreach (var ls in line)
            {
                var rbase = layouter.GetBaseLine(ls.Run.Font);
                var dx = layouter.CurrentLocation.X;
                using (layouter.State)
                {
                    // Each run is shifted down by the difference between the line baseline and its
                    // own font baseline so all glyphs sit on one baseline.
                    layouter.MoveVert(new SizeF(0, baseline - rbase));
                    ls.Run.Draw(layouter, ls);
                    // The horizontal advance is taken inside the state scope and then reapplied
                    // outside, keeping the X advance while discarding the vertical baseline shift.
                    dx = layouter.CurrentLocation.X - dx;
                }

                layouter.MoveHorz(new SizeF(dx, 0));
            }
        }

		/// <summary>
		/// The hit test.
		/// </summary>
		/// <param name="layouter">
		/// The layouter.
		/// </param>
		/// <param name="loc">
		/// The loc.
		/// </param>
		/// <returns>
		/// The <see cref="int"/>.
		/// </returns>
        public override int HitTest(Layouter layouter, PointF loc)
        {
            var idx = -1;
            return idx;
        }

		/// <summary>
		/// Gets or sets the text align.
		/// </summary>
        public TextAlignEnum TextAlign { get; set; }
    }

	/// <summary>
	/// The drawer text run.
	/// </summary>
    public class DrawerTextRun : DrawerText
    {
		/// <summary>
		/// The measured words.
		/// </summary>
        private List<Tuple<CharacterRange, RectangleF>> m_Words;

		/// <summary>
		/// Initializes a new instance of the <see cref="DrawerTextRun"/> class.
		/// </summary>
		/// <param name="s">
		/// The s.
		/// </param>
        public DrawerTextRun(string s)
            : base(s)
        {
        }

		/// <summary>
		/// Gets the words.
		/// </summary>
        public IEnumerable<Tuple<CharacterRange, RectangleF>> Words
        {
            get
            {
                return this.m_Words;
            }
        }

		/// <summary>
		/// Gets or sets the base line.
		/// </summary>
        public float BaseLine { get; set; }

		/// <summary>
		/// Gets or sets the height.
		/// </summary>
        public float Height { get; set; }

		/// <summary>
		/// The measure ele.
		/// </summary>
		/// <param name="layouter">
		/// The layouter.
		/// </param>
		/// <returns>
		/// The <see cref="SizeF"/>.
		/// </returns>
        public override SizeF MeasureEle(Layouter layouter)
        {
            // Words are measured against a very large box so no wrapping happens here; wrapping is
            // done later in GetOneLine.
            this.m_Words = layouter.MeasureWords(this.Text, this.Font, new SizeF(100000, 100000)).ToList();

            // Empty text still yields one zero-width, empty-range word measured from a space, so
            // the run keeps a line height and Words always has at least one entry after measuring.
            if (this.m_Words.Count == 0)
            {
                this.m_Words = layouter.MeasureWords(" ", this.Font, new SizeF(100000, 100000)).ToList();
                var rect = this.m_Words[0].Item2;
                rect.Width = 0;
                this.m_Words[0] = new Tuple<CharacterRange, RectangleF>(new CharacterRange(0, 0), rect);
            }

            var size = new SizeF();
            size.Height = layouter.GetFontInfo(this.Font).CellHeightPixels;
            this.Height = size.Height;
            // A baseline set beforehand is kept; only zero or negative values fall back to the
            // font's own baseline.
            this.BaseLine = this.BaseLine <= 0 ? layouter.GetFontInfo(this.Font).RelBaseline : this.BaseLine;

            foreach (var charRange in this.m_Words)
            {
                var rect = charRange.Item2;
                size.Width += rect.Width;
            }

            return size;
        }

		/// <summary>
		/// The draw range.
		/// </summary>
		/// <param name="layouter">
		/// The layouter.
		/// </param>
		/// <param name="cr">
		/// The cr.
		/// </param>
        internal void DrawRange(Layouter layouter, CharacterRange cr)
        {
            using (var brush = new SolidBrush(this.ForeColor))
            {
                var textw = this.GetString(cr);
                layouter.DrawString(textw, this.Font ?? layouter.DefaultFont, brush, this.FixedText);
            }
        }

		/// <summary>
		/// The draw.
		/// </summary>
		/// <param name="layouter">
		/// The layouter.
		/// </param>
		/// <param name="run">
		/// The run.
		/// </param>
        internal void Draw(Layouter layouter, DrawerTextLines.DrawStack run)
        {
            this.DrawRange(layouter, run.Range);
            layouter.MoveHorz(new SizeF(run.Rect.Width, 0));
        }

		/// <summary>
		/// The is whitespace.
		/// </summary>
		/// <param name="characterRange">
		/// The character range.
		/// </param>
		/// <returns>
		/// The <see cref="bool"/>.
		/// </returns>
        internal bool IsWhitespace(CharacterRange characterRange)
        {
            // Only single-character ranges count as whitespace, so words that include spaces are
            // treated as ordinary words for wrapping.
            return characterRange.Length == 1 && char.IsWhiteSpace(this.Text[characterRange.First]);
        }

		/// <summary>
		/// The is new line.
		/// </summary>
		/// <param name="characterRange">
		/// The character range.
		/// </param>
		/// <returns>
		/// The <see cref="bool"/>.
		/// </returns>
        internal bool IsNewLine(CharacterRange characterRange)
        {
            return characterRange.Length == 1 && this.Text[characterRange.First] == '\n';
        }

		/// <summary>
		/// The get string.
		/// </summary>
		/// <param name="characterRange">
		/// The character range.
		/// </param>
		/// <returns>
		/// The <see cref="string"/>.
		/// </returns>
        internal string GetString(CharacterRange characterRange)
        {
            try
            {
                // Any failure while taking the substring yields an empty string, so drawing or
                // ToString of a bad range draws nothing instead of throwing.
                var s = StringEx.SubstringS(this.Text, characterRange.First, characterRange.Length);
                return s;
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

		/// <summary>
		/// Gets or sets the text align.
		/// </summary>
        public TextAlignEnum TextAlign { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether fixed text.
		/// </summary>
		public bool FixedText { get; set; }
    }
}

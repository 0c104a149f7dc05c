/*
 * Wraps a paragraph of text runs into lines within a rectangle, then measures it, draws it, and
 * maps between character positions and points. GetLineParts cuts runs into pieces that fit the
 * width and emits a RunPart with no Run as a line-end marker. GetLinePartswithBreaks can split
 * those pieces further at break positions. GetLines groups pieces into lines, and RenderTo walks
 * each line and hands every piece with its cell rectangle to a callback. Layout, Draw,
 * GetPosition, GetCharPos and the line-range queries are all passes over that walk. They differ
 * only in the callback and in whether Draw has installed m_Breaks for the duration of the call.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    public class Paragraph
    {
        /// <summary>
        /// Absolute character span from the first to the last installed break. Draw sets it and
        /// resets it to empty in its finally block.
        /// </summary>
        private Range m_BreakPositionRange = new Range(0, 0);

        /// <summary>
        /// Break markers installed only while Draw runs. When the array is non-empty, GetLines
        /// switches to the splitting enumerator.
        /// </summary>
        private Breaks[] m_Breaks = new Breaks[0];

        /// <summary>
        /// Runs in display order. Each run's text length advances the absolute position of the next
        /// run.
        /// </summary>
        private readonly List<RunBase> m_RBs = new List<RunBase>();

        private readonly Brush BrushHighlight = SystemBrushes.Highlight;

        /// <summary>
        /// Size from the most recent Layout or DrawAndBreak pass. Width is the widest line, and
        /// height includes the padding.
        /// </summary>
        private SizeF m_Size;
        private int m_Length;
        /// <summary>
        /// Absolute position of this paragraph's first character. GetLineParts starts counting from
        /// it, so every AbsolutePos and every returned position is shifted by it.
        /// </summary>
        private int m_TextStartPosition;

        /// <summary>
        /// BackColor starts as Transparent, which the string overloads of Add treat as "leave the
        /// run's own back color alone".
        /// </summary>
        public Paragraph()
        {
            ForeColor = Color.Black;
            BackColor = Color.Transparent;
            Padding = new PaddingF();
        }

        /// <param name="rbs"></param>
        public Paragraph(List<RunBase> rbs) : this()
        {
            // The caller's list is stored by reference, not copied. If the caller later changes
            // that list, m_Length stays stale until the next Add recomputes it.
            m_RBs = rbs;
            CalcTextLength();
        }

        public StringAlignment HorizontalAlignment { get; set; }

        public bool SelMode { get; set; }

        public PaddingF Padding { get; set; }

        public float HangingIndent { get; set; }

        public Color ForeColor { get; set; }

        public Color BackColor { get; set; }

        public SizeF Size
        {
            get { return m_Size; }
        }

        public int TextLength
        {
            // Reports one more than the summed run lengths, so runs of 3 and 5 characters give 9.
            get { return m_Length + 1; }
        }

        public int TextStartPosition
        {
            get { return m_TextStartPosition; }
            set { m_TextStartPosition = value; }
        }

        /// <param name="s"></param>
        private IEnumerable<string> SeperateNL(string s)
        {
            // Cuts s after every '\n' and keeps the newline on its segment, so "ab\ncd" yields
            // "ab\n" then "cd". A text ending in '\n' yields no trailing empty segment.
            string temp = string.Empty;
            foreach (char c in s)
            {
                if (c == '\n')
                {
                    yield return temp + '\n';
                    temp = string.Empty;
                    continue;
                }
                temp += c;
            }
            if (!string.IsNullOrEmpty(temp))
            {
                yield return temp;
            }
            yield break;
        }

        /// <param name="rb"></param>
        public void Add(RunBase rb)
        {
            // Text containing newlines is split into one run per line, each ending in '\n'.
            // GetLineParts forces a line end only after a run whose text ends with '\n', so a
            // newline in the middle of a run would not wrap.
            if (rb.Text.Contains('\n'))
            {
                foreach (string line in SeperateNL(rb.Text))
                {
                    RunBase linerun = new RunBase()
                    {
                        Text = line,
                        Font = rb.Font,
                        BackColor = rb.BackColor,
                        ForeColor = rb.ForeColor
                    };
                    m_RBs.Add(linerun);
                }
                CalcTextLength();
                return;
            }
            m_RBs.Add(rb);
            CalcTextLength();
        }

        /// <param name="text"></param>
        /// <param name="fontfamily"></param>
        /// <param name="fontsize"></param>
        /// <param name="fontstyle"></param>
        public void Add(string text, string fontfamily, float fontsize, FontStyle fontstyle)
        {
            // A null family falls back to "Arial", and the size is taken in points. The
            // paragraph's current ForeColor is applied to the new run, while BackColor is applied
            // only when it is not Transparent.
            System.Drawing.Font font = new Font(fontfamily ?? "Arial", fontsize, fontstyle, GraphicsUnit.Point);
            RunBase rbs = new RunBase()
            {
                Text = text,
                Font = new RunFont(font)
            };
            font.Dispose();
            rbs.ForeColor = ForeColor;
            if (BackColor != Color.Transparent)
            {
                rbs.BackColor = BackColor;
            }
            Add(rbs);
        }

        /// <param name="text"></param>
        /// <param name="fontfamily"></param>
        /// <param name="fontsize"></param>
        /// <param name="fontstyle"></param>
        public void AddFixed(string text, string fontfamily, float fontsize, FontStyle fontstyle)
        {
            // Same as Add except that the run is flagged Fixed and the Font constructor is given
            // no explicit unit.
            System.Drawing.Font font = new Font(fontfamily ?? "Arial", fontsize, fontstyle);
            RunBase rbs = new RunBase()
            {
                Text = text,
                Font = new RunFont(font),
                Fixed = true
            };
            font.Dispose();
            rbs.ForeColor = ForeColor;
            if (BackColor != Color.Transparent)
            {
                rbs.BackColor = BackColor;
            }
            Add(rbs);
        }

        /// <param name="rc"></param>
        /// <param name="findpnt"></param>
        public int GetCharPos(RectangleF rc, PointF findpnt)
        {
            // The callback accepts the first position GetRunPart offers, which ends the walk.
            // Returns -1 when no piece qualifies, for example when the point lies below every
            // line.
            int ergpos = -1;
            GetRunPart(rc, findpnt, (pos, runpart) =>
            {
                ergpos = pos;
                return true;
            });
            return ergpos;
        }

        /// <param name="gr"></param>
        /// <param name="rc"></param>
        public SizeF Layout(Renderer.Renderer gr, RectangleF rc)
        {
            // Each run is reassigned its own Font through the property and then passed to
            // gr.Measure, before a RenderTo pass whose callback never stops. That pass lays out
            // every line, and its size is cached in m_Size.
            m_RBs.ForEach(rb => rb.Font = rb.Font);
            m_RBs.ForEach(gr.Measure);

            SizeF ergs = RenderTo(rc, (rcr, ascent, runpart) =>
            {
                return false;
            }
            );
            m_Size = ergs;
            return Size;
        }

        /// <param name="renderer"></param>
        /// <param name="rc"></param>
        /// <param name="breaks"></param>
        public SizeF Draw(Renderer.Renderer renderer, RectangleF rc, Breaks[] breaks = null)
        {
            // Breaks are installed only when the array is non-empty. The finally block always
            // clears them, so a later Layout or hit test wraps without splitting.
            SizeF rrr;
            rrr = default(SizeF);
            try
            {
                if ((breaks != null) && breaks.Any())
                {
                    m_Breaks = breaks;
                    // The span runs from the first array element's CharPos to the last one's,
                    // taken in array order.
                    m_BreakPositionRange = Range.FromStartEnd(m_Breaks.First().CharPos, m_Breaks.Last().CharPos);
                }
                else
                {
                    m_BreakPositionRange = new Range(0, 0);
                    m_Breaks = new Breaks[0];
                }
                SizeF drawnsize = DrawAndBreak(renderer, rc);
                rrr = drawnsize;
                return rrr;
            }
            finally
            {
                m_BreakPositionRange = new Range(0, 0);
                m_Breaks = new Breaks[0];
            }
        }

        /// <param name="rc"></param>
        /// <param name="charpos"></param>
        public RectangleF GetPosition(RectangleF rc, int charpos)
        {
            // Returns an empty rectangle when charpos lies in no piece.
            RectangleF ergrc;
            ergrc = default(RectangleF);
            RenderTo(rc, (rcr, ascent, runpart) =>
            {
                // The end of a piece counts as inside, so a caret just after a piece's last
                // character still finds a cell.
                if ((charpos >= (runpart.AbsolutePos + runpart.StartPos)) && (charpos <= ((runpart.AbsolutePos + runpart.StartPos) + runpart.Length)))
                {
                    // Offsets the caret from the cell's left edge by the width of the run
                    // characters from StartPos up to charpos.
                    float m = runpart.Run.GetSize(runpart.StartPos, (charpos - runpart.AbsolutePos));
                    ergrc.Location = rcr.Location;
                    ergrc.X += m;
                    ergrc.Width = 2;
                    ergrc.Height = runpart.Size.Height;
                    // The walk stops only when charpos lies strictly inside the piece. At a
                    // piece's end it continues, so a later piece starting at that position, such
                    // as the start of the next line, overwrites the result.
                    return charpos < ((runpart.AbsolutePos + runpart.StartPos) + runpart.Length);
                }
                return false;
            }
            );
            return ergrc;
        }

        public override string ToString()
        {
            string text = m_RBs.Aggregate("Paragraph", (s, p) => s + "\r\n" + p);
            return text;
        }

        /// <summary>
        /// Sums each run's TextLength and must run after every change to m_RBs. Both Add overloads
        /// and the list constructor call it.
        /// </summary>
        private void CalcTextLength()
        {
            m_Length = m_RBs.Aggregate(0, (l, rb) => l + rb.TextLength);
        }

        /// <param name="maxsize"></param>
        private IEnumerable<RunPart> GetLineParts(SizeF maxsize)
        {
            // charpos holds the absolute position of the current run's first character. It is
            // assigned to every piece's AbsolutePos, and each piece's StartPos is an offset within
            // its run.
            int charpos = TextStartPosition;
            // The first line loses HangingIndent from its width, matching the indent RenderTo adds
            // to the first line. Later lines reset sizew to the full maxsize.Width.
            float sizew = maxsize.Width - HangingIndent;
            bool zeilenende = false;
            foreach (RunBase rb in m_RBs)
            {
                zeilenende = rb.Text.EndsWith("\n");
                float textwidth = rb.TextWidth;
                // A run that is only "\n" is charged 10 units of line width for the fit test.
                if (rb.Text == "\n")
                {
                    textwidth = 10;
                }
                int length = rb.TextLength;
                // A run narrower than the remaining width becomes one piece and reduces the
                // remaining width. For example, 300 units free and a run of 120 leave 180 for the
                // next run.
                if (textwidth < sizew)
                {
                    RunPart part = new RunPart();
                    part.Run = rb;
                    part.StartPos = 0;
                    part.Length = length;
                    part.Size = new SizeF(rb.TextWidth, rb.LineHeight);
                    part.Ascent = rb.Font.Ascent;
                    part.AbsolutePos = charpos;
                    yield return part;
                    sizew -= textwidth;
                }
                else
                {
                    // sp.Item1 is the run offset where the next piece starts. Each break result
                    // becomes the new sp, so pieces cover the run back to back.
                    Tuple<int, float> sp = new Tuple<int, float>(0, 0);
                    bool cont = false;
                    while (cont == false)
                    {
                        // First choice is a soft break: the farthest point from sp.Item1 whose
                        // width fits in sizew, paired with that piece's width.
                        Tuple<int, float> bp = rb.GetSoftBreakPosition(sp.Item1, sizew);
                        if (bp != null)
                        {
                            RunPart softpart = new RunPart();
                            softpart.Run = rb;
                            softpart.StartPos = sp.Item1;
                            softpart.Length = bp.Item1 - sp.Item1;
                            softpart.Size = new SizeF(bp.Item2, rb.LineHeight);
                            softpart.Ascent = rb.Font.Ascent;
                            softpart.AbsolutePos = charpos;
                            yield return softpart;
                            sizew -= bp.Item2;
                            // The run is finished once the break offset reaches the run's length.
                            cont = bp.Item1 == length;
                            sp = bp;
                        }
                        else if (sizew < maxsize.Width)
                        {
                            // With no soft break but text already on the line, a line-end marker
                            // is emitted and the same run is retried on a fresh full-width line.
                            yield return new RunPart();
                            sizew = maxsize.Width;
                        }
                        else
                        {
                            // On an empty line with no soft break, the run is cut between
                            // characters so the line is never left empty.
                            bp = rb.GetCharBreakPosition(sp.Item1, sizew);
                            // A character break at offset 0 yields a piece ending at offset 0,
                            // then a line end, and abandons the rest of this run.
                            if (bp.Item1 == 0)
                            {
                                RunPart emptypart = new RunPart();
                                emptypart.Run = rb;
                                emptypart.StartPos = sp.Item1;
                                emptypart.Length = bp.Item1 - sp.Item1;
                                emptypart.Size = new SizeF(bp.Item2, rb.LineHeight);
                                emptypart.Ascent = rb.Font.Ascent;
                                emptypart.AbsolutePos = charpos;
                                yield return emptypart;
                                yield return new RunPart();
                                sizew = maxsize.Width;
                                cont = true;
                            }
                            else
                            {
                                RunPart charpart = new RunPart();
                                charpart.Run = rb;
                                charpart.StartPos = sp.Item1;
                                charpart.Length = bp.Item1 - sp.Item1;
                                charpart.Size = new SizeF(bp.Item2, rb.LineHeight);
                                charpart.Ascent = rb.Font.Ascent;
                                charpart.AbsolutePos = charpos;
                                yield return charpart;
                                sizew -= bp.Item2;
                                cont = bp.Item1 == length;
                                sp = bp;
                            }
                        }
                    }
                }
                // A run ending in '\n' closes the line, unless the line is already fresh at full
                // width, which avoids a double break.
                if (zeilenende && (sizew < maxsize.Width))
                {
                    yield return new RunPart();
                    sizew = maxsize.Width;
                }
                // charpos advances by the whole run length, whichever pieces it was cut into.
                charpos += length;
            }
            // Only the last run's newline matters here. If it ends the text, a zero-length piece
            // 10 units wide at the end position opens a trailing empty line, so that position has
            // a cell.
            if (zeilenende)
            {
                RunBase lastrun = m_RBs.Last();
                RunPart endpart = new RunPart();
                endpart.Run = lastrun;
                endpart.StartPos = 0;
                endpart.Length = 0;
                endpart.Size = new SizeF(10, lastrun.LineHeight);
                endpart.Ascent = lastrun.Font.Ascent;
                endpart.AbsolutePos = charpos;
                yield return endpart;
            }
            yield break;
        }

        /// <param name="maxsize"></param>
        private IEnumerable<RunPart> GetLinePartswithBreaks(SizeF maxsize)
        {
            // rbrange tracks the absolute span that remains of the current piece. After the loop
            // it still describes the last piece, for the final end-of-text check.
            Range rbrange = new Range();
            Breaks current = null;
            RunPart rslt = null;
            foreach (RunPart runpart in GetLineParts(maxsize))
            {
                rbrange = new Range(runpart.StartPos + runpart.AbsolutePos, runpart.Length);
                // Pieces whose range does not contain the break span pass through unchanged.
                if (rbrange.Contains(m_BreakPositionRange))
                {
                    foreach (Breaks break1 in m_Breaks)
                    {
                        // Each break inside the remaining span cuts the piece. Everything before
                        // the break position is yielded with the previous break, and the rest
                        // keeps going.
                        if (rbrange.Contains(break1.CharPos))
                        {
                            RunPart subrp = new RunPart();
                            subrp.Run = runpart.Run;
                            subrp.StartPos = runpart.StartPos;
                            // For a piece at AbsolutePos 10, StartPos 0, Length 8 with a break at
                            // 13, the head has length 3. The remainder becomes StartPos 3, Length
                            // 5, and carries the break at 13.
                            subrp.Length = break1.CharPos - runpart.StartPos - runpart.AbsolutePos;
                            subrp.Size = runpart.Size;
                            subrp.Ascent = runpart.Ascent;
                            subrp.AbsolutePos = runpart.AbsolutePos;
                            RunPart srp = subrp;
                            if (srp.Length > 0)
                            {
                                srp.Breaks = current;
                                srp.Size = new SizeF(runpart.Run.GetSize(srp.StartPos, (srp.StartPos + srp.Length)), srp.Size.Height);
                                rslt = srp;
                                yield return rslt;
                            }
                            // A break is attached to the piece that starts at its position, so
                            // DrawAndBreak calls BreakProc at the left edge of that text.
                            current = break1;
                            runpart.StartPos += srp.Length;
                            runpart.Length -= srp.Length;
                            rbrange = new Range(runpart.StartPos + runpart.AbsolutePos, runpart.Length);
                        }
                    }
                    // The remaining tail carries the last break found and is re-measured over its
                    // shortened span. Line-end markers have no Run and keep their size.
                    runpart.Breaks = current;
                    current = null;
                    if (runpart.Run != null)
                    {
                        runpart.Size = new SizeF(runpart.Run.GetSize(runpart.StartPos, (runpart.StartPos + runpart.Length)), runpart.Size.Height);
                    }
                    rslt = runpart;
                    yield return rslt;
                }
                else
                {
                    rslt = runpart;
                    yield return rslt;
                }
            }
            // Breaks located exactly at the right end of the last piece's range get a zero-width
            // piece there, so their BreakProc still fires at the end of the text.
            if (!rbrange.IsEmpty && (rslt != null))
            {
                // More than one break can share that end position, and each of them gets its own
                // zero-width piece.
                foreach (Breaks break2 in m_Breaks.Where(br => rbrange.Right == br.CharPos))
                {
                    RunPart breakpart = new RunPart();
                    breakpart.Run = rslt.Run;
                    breakpart.StartPos = rslt.StartPos;
                    breakpart.Length = 0;
                    breakpart.Size = new SizeF(0, rslt.Size.Height);
                    breakpart.Ascent = rslt.Ascent;
                    breakpart.AbsolutePos = rslt.AbsolutePos + rslt.Length;
                    breakpart.Breaks = break2;
                    breakpart.Size = new SizeF(0, breakpart.Size.Height);
                    yield return breakpart;
                }
            }
            yield break;
        }

        /// <param name="s"></param>
        private IEnumerable<RunPart[]> GetLines(SizeF s)
        {
            List<RunPart> tokens = new List<RunPart>();
            Func<SizeF, IEnumerable<RunPart>> calci = null;
            // The splitting enumerator is used only while Draw has installed breaks.
            if (m_Breaks.Any())
            {
                calci = GetLinePartswithBreaks;
            }
            else
            {
                calci = GetLineParts;
            }
            RunPart rslt = null;
            bool lastbreak = false;
            foreach (RunPart part in calci(s))
            {
                rslt = part;
                // A piece without a Run is a line-end marker. It is not added to the line, but it
                // flushes the pieces collected so far.
                lastbreak = rslt.Run == null;
                if (rslt.Run != null)
                {
                    tokens.Add(rslt);
                }
                // Consecutive markers produce no empty line arrays because only non-empty token
                // lists are yielded.
                if (lastbreak)
                {
                    if (tokens.Any())
                    {
                        yield return tokens.ToArray();
                    }
                    tokens.Clear();
                }
            }
            // Pieces after the last marker form the final line.
            if (tokens.Any())
            {
                yield return tokens.ToArray();
            }
            yield break;
        }

        /// <param name="rc"></param>
        /// <param name="drawfkt"></param>
        private SizeF RenderTo(RectangleF rc, Func<RectangleF, float, RunPart, bool> drawfkt)
        {
            // Lines are built for the padded rectangle's size, while the returned height is
            // measured from the unpadded rc.
            var rcp = RectangleFEx.Padding(rc, Padding);
            var coord = rcp.Location;
            bool firstline = true;
            float w = 0f;
            foreach (RunPart[] parts in GetLines(rcp.Size))
            {
                PointF c = coord;
                // Only the first line starts after HangingIndent, matching the reduced width
                // GetLineParts gives that line.
                c.X += firstline ? HangingIndent : 0f;
                firstline = false;
                // The tallest ascent and height among a line's pieces set its baseline and line
                // height, so mixed font sizes share one baseline.
                float ascent = parts.Max(rp => rp.Ascent);
                float linehg = parts.Max(rp => rp.Size.Height);
                // c.Y becomes the baseline, and each callback cell is placed back at the line top
                // with c.Y - ascent.
                c.Y += ascent;
                float s = parts.Sum(rp => rp.Size.Width);
                w = Math.Max(w, s);
                // Center and Far are applied only when the line fits. For example, with a width of
                // 200 and a line of 120, Center shifts the line by 40 and Far by 80. Wider lines
                // stay left-aligned.
                if ((HorizontalAlignment > StringAlignment.Near) && (s <= rcp.Width))
                {
                    if (HorizontalAlignment == StringAlignment.Center)
                    {
                        c.X += (rcp.Width - s) / 2f;
                    }
                    else if (HorizontalAlignment == StringAlignment.Far)
                    {
                        c.X += (rcp.Width - s);
                    }
                }
                foreach (RunPart rp in parts)
                {
                    // The cell spans the piece's width and the whole line height. A callback
                    // returning true ends the walk at once, and RenderTo then returns an empty
                    // size.
                    if (drawfkt(new RectangleF(c.X, (c.Y - ascent), rp.Size.Width, linehg), ascent, rp))
                    {
                        return new SizeF();
                    }
                    c.X = c.X + rp.Size.Width;
                }
                // Lines stack with no extra spacing beyond each line's tallest piece.
                coord.Y += linehg;
            }
            // Width is the widest line sum, excluding the first-line indent. Height is the
            // distance from rc's top to the bottom of the last line, plus the bottom padding.
            return new SizeF(w, ((coord.Y - rc.Y) + Padding.Bottom));
        }

        /// <param name="rc"></param>
        /// <param name="findpnt"></param>
        /// <param name="funktion"></param>
        private void GetRunPart(RectangleF rc, PointF findpnt, Func<int, RunPart, bool> funktion)
        {
            PointF findp = findpnt;
            // Each cell is tested in layout order, and funktion decides whether an offered
            // position ends the walk.
            RenderTo(rc, (rcr, ascent, runpart) =>
            {
                // Growing the cell by 1 unit horizontally and 3 units vertically makes clicks just
                // outside the glyphs still land in the piece.
                rcr.Inflate(1, 3);
                PointF ptc = rcr.Location;
                PointF pt = findpnt;
                if (rcr.Contains(pt))
                {
                    // The horizontal offset into the grown cell is converted by the run to a
                    // character index starting from StartPos, and that index is added to
                    // AbsolutePos.
                    int n = runpart.Run.GetCharPosition(runpart.StartPos, (pt.X - ptc.X));
                    if (funktion(runpart.AbsolutePos + n, runpart))
                    {
                        return true;
                    }
                }
                else
                {
                    // A cell whose top lies below the point means the point fell above it, for
                    // example between lines. The position just before that piece's start is
                    // offered.
                    if (rcr.Top > findp.Y)
                    {
                        if (funktion(runpart.AbsolutePos + runpart.StartPos - 1, runpart))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // On the same row, a piece lying wholly to the right of the point offers
                        // its start, so a click in the left margin or the first-line indent maps
                        // to the line's first character.
                        if ((rcr.Left > findp.X) && (rcr.Top < findp.Y) && (rcr.Bottom > findp.Y) && funktion(runpart.AbsolutePos + runpart.StartPos, runpart))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            );
        }

        /// <summary>
        /// Uses a RenderTo callback that never stops, so every piece is visited. Each piece fires
        /// its break callback and is then drawn, highlighted when SelMode is set.
        /// </summary>
        private SizeF DrawAndBreak(Renderer.Renderer gr, RectangleF rc)
        {
            SizeF erg = RenderTo(rc, (rcr, ascent, runpart) =>
 {
     RectangleF rc1 = rcr;
     rc1.Width = runpart.Size.Width;
     // BreakProc receives the piece's absolute start and its cell rectangle, before the shift to
     // the baseline, so callers can draw relative to the line top.
     if ((runpart.Breaks != null) && (runpart.Breaks.BreakProc != null))
     {
         runpart.Breaks.BreakProc(this, runpart.Run, runpart.AbsolutePos + runpart.StartPos, rc1);
     }
     // The rectangle given to DrawRun has its top moved down to the line's baseline.
     rc1.Y += ascent;
     // In selection mode the cell is filled with the system highlight and the text is drawn in
     // white.
     if (SelMode)
     {
         // Forcing at least width 1 means zero-width pieces are also drawn in selection mode.
         if (rc1.Width <= 0)
         {
             rc1.Width = 1;
         }
         // A zero-width cell, such as a break marker or an empty trailing line, gets a highlight 3
         // units wide so it stays visible.
         if (rcr.Width == 0)
         {
             RectangleF rc2 = rcr;
             rc2.Width = 3;
             gr.Graphics.FillRectangles(BrushHighlight, new RectangleF[] { rc2 });
         }
         else
         {
             gr.Graphics.FillRectangles(BrushHighlight, new RectangleF[] { rcr });
         }
         if (rc1.Width > 0)
         {
             // ForeColor is swapped to white only for this DrawRun call and then restored, because
             // the run object is shared with later non-selected draws.
             Color oldcolor = runpart.Run.ForeColor;
             runpart.Run.ForeColor = Color.White;
             gr.DrawRun(runpart.Run, rc1, runpart.StartPos, runpart.Length);
             runpart.Run.ForeColor = oldcolor;
         }
     }
     else
     {
         // Outside selection mode, zero-width pieces are not drawn.
         if (rc1.Width > 0)
         {
             gr.DrawRun(runpart.Run, rc1, runpart.StartPos, runpart.Length);
         }
     }
     return false;
 }
                    );
            // The drawn size replaces the size cached by Layout.
            m_Size = erg;
            return erg;
        }

        /// <param name="s"></param>
        internal IEnumerable<int> GetLineCharStartPos(SizeF s)
        {
            // The size is reduced by Padding.HorizontalVertical() before wrapping. One absolute
            // start position is yielded per line.
            s = s - new SizeF(Padding.HorizontalVertical());
            foreach (RunPart[] runparts in GetLines(s))
            {
                RunPart first = runparts.FirstOrDefault();
                if (first != null)
                {
                    yield return first.AbsolutePos + first.StartPos;
                }
            }
            yield break;
        }

        /// <param name="s"></param>
        internal IEnumerable<Range> GetLineCharPos1(SizeF s)
        {
            // Start positions are consumed in pairs. Starts 0, 12, 25 and 40 give Range(0,12) and
            // Range(25,15), and an odd final start yields a range of length 0.
            Range range = null;
            foreach (int pos in GetLineCharStartPos(s))
            {
                if (range == null)
                {
                    range = new Range(pos, 0);
                    continue;
                }
                // The second start of a pair closes the range, and range is cleared so the next
                // start opens a new one.
                range.Length = pos - range.Start;
                yield return range;
                range = null;
            }
            if (range != null)
            {
                yield return range;
            }
            yield break;
        }

        /// <param name="s"></param>
        internal IEnumerable<Range> GetLineCharPos2(SizeF s)
        {
            s = s - new SizeF(Padding.HorizontalVertical());
            foreach (RunPart[] runparts in GetLines(s))
            {
                RunPart first = runparts.FirstOrDefault();
                RunPart last = runparts.LastOrDefault();
                if ((last != null) && (first != null))
                {
                    // Length runs from the first piece's start to the end of the last piece. For a
                    // first start of 10 and a last piece at 20 with length 5, this gives
                    // Range(10,15).
                    yield return new Range(first.AbsolutePos + first.StartPos, ((last.AbsolutePos + last.StartPos) - (first.AbsolutePos + first.StartPos)) + last.Length);
                    continue;
                }
                else
                {
                    yield return new Range(0, 0);
                    continue;
                }
            }
            yield break;
        }

        /// <param name="s"></param>
        internal IEnumerable<Range> GetLineCharPos(SizeF s)
        {
            s = s - new SizeF(Padding.HorizontalVertical());
            Range rr = null;
            foreach (RunPart[] runparts in GetLines(s))
            {
                RunPart first = runparts.FirstOrDefault();
                RunPart last = runparts.LastOrDefault();
                if ((last != null) && (first != null))
                {
                    // Same span as GetLineCharPos2 but built from start and end positions. The
                    // example 10 to 25 covers the same characters.
                    rr = Range.FromStartEnd(first.AbsolutePos + first.StartPos, last.AbsolutePos + last.StartPos + last.Length);
                    yield return rr;
                    continue;
                }
                else
                {
                    yield return new Range(0, 0);
                    continue;
                }
            }
            yield break;
        }

        /// <summary>
        /// A position in the paragraph's absolute numbering at which Draw splits a piece and calls
        /// BreakProc.
        /// </summary>
        public class Breaks
        {
            public int CharPos { get; set; }

            /// <summary>
            /// Called with the paragraph, the run, the absolute position of the piece start and the
            /// piece's cell at line top. A null BreakProc still splits pieces but calls nothing.
            /// </summary>
            public Action<Paragraph, RunBase, int, RectangleF> BreakProc;
        }

        /// <summary>
        /// One measured slice of a run placed on a line. A RunPart without a Run acts only as a
        /// line-end marker.
        /// </summary>
        private class RunPart
        {
            public RunBase Run { get; set; }

            /// <summary>
            /// Absolute position of the owning run's first character, not of this slice. The
            /// slice's own start is AbsolutePos + StartPos.
            /// </summary>
            public int AbsolutePos { get; set; }

            /// <summary>
            /// Offset of the slice's first character within Run.Text.
            /// </summary>
            public int StartPos { get; set; }

            public int Length { get; set; }

            /// <summary>
            /// Width of the slice and the run's line height. RenderTo sums the widths per line and
            /// takes the tallest height.
            /// </summary>
            public SizeF Size { get; set; }

            public float Ascent { get; set; }

            /// <summary>
            /// Break whose callback fires when this slice is drawn. It is set only by
            /// GetLinePartswithBreaks.
            /// </summary>
            public Breaks Breaks { get; set; }

            public override string ToString()
            {
                // Marker pieces have no text to show.
                if (Run == null)
                {
                    return "leer";
                }
                return string.Format("{4}{3}({5}/{6}) '{0}'  {1} {2}", Run.Text.SubstringS(StartPos, Length), Size, Ascent, 0, AbsolutePos, StartPos, StartPos + Length);
            }
        }
    }
}

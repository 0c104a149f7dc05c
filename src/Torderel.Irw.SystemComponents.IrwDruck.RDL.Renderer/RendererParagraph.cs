/*
 * Lays out a paragraph's runs as wrapped lines, then draws or hit-tests them. Prepare first
 * prepares each run so its size and font metrics exist. GetLinesBreaks then cuts the runs into
 * parts that fit the width, with empty markers where a line ends, and GetLines groups the parts
 * into lines. The resulting m_Lines array is shared by Draw and HitTest, which both walk it
 * through DoLines, so Prepare must run before either has any effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    public class RendererParagraph : RendererObjectCollection
    {
        /// <summary>
        /// One laid-out line: Ascent and LineSpacing are the maxima over its runs, so the tallest
        /// font sets both the baseline offset and the step to the next line.
        /// </summary>
        struct Line
        {
            internal float Ascent;
            internal float LineSpacing;
            internal float Height { get { return LineSpacing; } }
            internal float Width;
            internal IEnumerable<LineRunParts> RunParts ;
        }
        /// <summary>
        /// Null until Prepare runs; DoLines then visits nothing, so Draw and HitTest do nothing and
        /// leave the character counter unchanged.
        /// </summary>
        Line[] m_Lines;
        public RendererParagraph()
        {
            Padding = new PaddingF();
        }
        protected override System.Drawing.PointF UpdatePos(RendererObject ro, System.Drawing.PointF currentpos)
        {
            return currentpos;
        }

        protected override System.Drawing.SizeF UpdateSize(RendererObject ro, System.Drawing.SizeF currentSize)
        {
            return currentSize;
        }
        /// <summary>
        /// Moves the start down within the available height: with rcdraw height 100 and Size height
        /// 40, Far starts 60 lower and Center 30 lower, other values keep it. Size is the stored
        /// size, which Prepare replaces only at its end.
        /// </summary>
        protected System.Drawing.PointF StartPos(System.Drawing.PointF currentpos, System.Drawing.SizeF rcdraw)
        {
            switch (Alignment)
            {
                case System.Drawing.StringAlignment.Far:
                    return new System.Drawing.PointF(currentpos.X, currentpos.Y + rcdraw.Height - Size.Height);
                case System.Drawing.StringAlignment.Center:
                    return new System.Drawing.PointF(currentpos.X, currentpos.Y + (rcdraw.Height - Size.Height) / 2);
                default:
                    return currentpos;
            }
        }
        public override void Prepare(Renderer renderer, System.Drawing.PointF startlocation, System.Drawing.SizeF maxsize)
        {
            var location = StartPos(startlocation,maxsize);
            // Runs are prepared before line breaking because the break code reads each run's Size,
            // Ascent and LineSpacing, which need the run's cached font.
            foreach (var run in this.OfType<RendererRun>())
            {
                run.Prepare(renderer, location, maxsize);
            }
            m_Lines = GetLines( maxsize).ToArray();

            location = location + new System.Drawing.SizeF(Padding.TopLeft());
            {
                var currentpos = location;

                System.Drawing.SizeF erg = new System.Drawing.SizeF();
                foreach( var line in m_Lines)
                {
                    currentpos.Y += line.Ascent;
                    foreach (var lrp in line.RunParts)
                    {
                        // Width is measured to each part's end, relative to the paragraph's left edge.
                        var pr = lrp.Run.GetRange(lrp.Range.First, lrp.Range.Length);
                        // Example: a part at Position 30 whose range spans x offsets 12 to 40 of
                        // its run reaches 30 + 28 = 58.
                        erg.Width = Math.Max(erg.Width, lrp.Position + pr.Item2 - pr.Item1);
                    }
                    currentpos.Y += line.LineSpacing - line.Ascent;
                    
                    // Height is the sum of line spacings; an empty trailing line has spacing 0 and
                    // adds nothing.
                    erg.Height += line.LineSpacing;
                }
                // DoLines offsets content by the top-left padding, so the stored Size covers
                // content plus padding.
                this.Size = erg + new System.Drawing.SizeF(Padding.HorizontalVertical());
            }
        }
        public PaddingF  Padding { get; set; }
        public override void Draw(Renderer renderer, System.Drawing.PointF startlocation, System.Drawing.SizeF maxsize)
        {
            var location = StartPos(startlocation, maxsize);

            // loc is a PointF copy in each callback, so moving its Y to the baseline does not
            // shift later parts; DoLines sets each part's X from the line's left edge plus
            // Position.
            this.DoLines(renderer, location, new System.Drawing.RectangleF(location, maxsize), (loc, line, lrp) =>
            {
                // draw marked Rectangle
                var range = renderer.SelectionIntersect(lrp.Range.Length);
                // A non-empty overlap with the selection is filled blue between the run's x
                // offsets of its start and end, over the whole run height, and the caret callback
                // gets an empty point.
                if (range.Length > 0)
                {
                    var erg = lrp.Run.GetRange(range.First, range.Length);
                    renderer.FireOnCaretDraw(lrp.Run, System.Drawing.PointF.Empty);
                    renderer.Graphics.FillRectangle(System.Drawing.Brushes.Blue, loc.X + erg.Item1, loc.Y, erg.Item2 - erg.Item1, lrp.Run.Size.Height);
                }
                else
                {
                    // draw cursor
                    var startcp = renderer.SelectionStarts(lrp.Range.Length);
                    // A negative value means the selection does not start in this part; otherwise
                    // the caret goes at that character's x offset from the part's left edge.
                    if (startcp >= 0)
                    {
                        var erg = lrp.Run.GetRange(startcp, 0);
                        renderer.FireOnCaretDraw(lrp.Run, new System.Drawing.PointF(loc.X + erg.Item1, loc.Y));
                    }
                }

                // Draw Text
                loc.Y += line.Ascent;
                // Every part of a line is moved down by the same line ascent, so runs of mixed
                // sizes share one offset; only this part's character range is drawn.
                lrp.Run.Draw(renderer, loc, lrp.Range);
            });
        }
        public override bool HitTest(Renderer renderer, System.Drawing.PointF location, System.Drawing.SizeF maxsize, System.Drawing.PointF hittestpoint, HitTestAction action)
        {
            bool erg = false;
            // DoLines does not read the empty rectangle; every part is visited without stopping
            // early and the action results are ORed, so the result is true if any action returned
            // true.
            DoLines(renderer, StartPos(location, maxsize), new System.Drawing.RectangleF(), (loc, line, lrp) =>
            {
                // The test box uses the whole run's Size at the part's position, not only the
                // part's range.
                if (new System.Drawing.RectangleF(loc, lrp.Run.Size).Contains(hittestpoint))
                {
                    // The run-relative X subtracts the part's left edge, which includes the
                    // paragraph origin and padding.
                    var charpos = lrp.Run.GetCharPosition(lrp.Range.First, hittestpoint.X - loc.X); // in Run Koordinaten
                    var erg2 = lrp.Run.GetRange(charpos, 1); // in Run Koordinaten
                    charpos += renderer.CurrentCharPos; // jetzt in document koordinaten
                    erg |= action(lrp.Run, charpos, new System.Drawing.PointF(loc.X + erg2.Item1, loc.Y));
                }
            });
            return erg;

        }
        /// <summary>
        /// Calls the action for each part in line order: X is the padded left edge plus the part's
        /// Position, Y starts at the padded top and grows by each line's LineSpacing. After each
        /// call CurrentCharPos grows by the part's length, so within the action it is its starting
        /// value plus the lengths of all earlier parts.
        /// </summary>
        void DoLines(Renderer renderer, System.Drawing.PointF location, System.Drawing.RectangleF rcDraw, Action<System.Drawing.PointF, Line, LineRunParts> action)
        {
            location = location + new System.Drawing.SizeF(Padding.TopLeft());

            var loc = location;
            if (m_Lines != null)
            {
                foreach (var line in m_Lines)
                {
                    float startposleft = location.X;
                    foreach (var lrp in line.RunParts)
                    {
                        loc.X = startposleft + lrp.Position;
                        action(loc,line, lrp);
                        renderer.CurrentCharPos += lrp.Range.Length;
                    }
                    loc.Y += line.LineSpacing;
                }
            }
        }

        /// <summary>
        /// A slice of one run on a line: Range is the character range within the run's text,
        /// Position the x offset from the padded left edge. A default value, with Run null, marks a
        /// line break in the break sequence.
        /// </summary>
        struct LineRunParts
        {
            internal RendererRun Run;
            internal float Position;
            internal System.Drawing.CharacterRange Range;
        }
        /// <summary>
        /// a/ planen, wie jede Line aufgeteilt ist
        /// b/ Abstand datzwischen, innerhlab einer Line
        /// c/ Höhe der Linei, zwischen den Zeilen
        /// </summary>
        /// <param name="maxsize"></param>
        /// <returns></returns>
        IEnumerable<Line> GetLines(System.Drawing.SizeF maxsize)
        {
            Line erg = new Line();
            List<LineRunParts> erg2 = new List<LineRunParts>();

            // A marker closes the current line and starts a new one; other parts raise the line's
            // Ascent and LineSpacing to the largest run seen so far.
            foreach (var lrp in GetLinesBreaks(maxsize).ToArray())
            {
                erg.Width = lrp.Position;
                if (lrp.Run == null)
                {
                    erg.RunParts = erg2.ToArray();
                    yield return erg;
                    erg = new Line();
                    erg2 = new List<LineRunParts>();
                }
                else
                {
                    erg.Ascent = Math.Max(erg.Ascent, lrp.Run.Ascent);
                    erg.LineSpacing = Math.Max(erg.LineSpacing, lrp.Run.LineSpacing);
                
                    erg2.Add(lrp);
                }
            }
            // The last line is always yielded even with no parts: a paragraph without runs still
            // gives one line, with spacing 0.
            erg.RunParts = erg2.ToArray();
            yield return erg;
        }
        /// <summary>
        /// position is the x already used on the current line and carries over from one run to the
        /// next.
        /// </summary>
        IEnumerable<LineRunParts> GetLinesBreaks(System.Drawing.SizeF maxsize)
        {
            float position = 0;
            foreach (var run in this.OfType<RendererRun>())
            {
                var width = run.Size.Width;
                bool breakall = false;
                // A run that fits the remaining width stays whole: width 100, position 70, a run
                // 25 wide goes at 70 and position becomes 95.
                if (breakall == false && width <= maxsize.Width - position)
                { // ok the whole run fits
                    yield return new LineRunParts() { Run = run, Position = position, Range = new System.Drawing.CharacterRange(0, run.Text.Length) };
                    position += width;
                }
                else
                { // need up to 3 Items
                    int startpos = 0;
                    LineRunParts erg;
                    for (; ; )
                    {
                        erg.Run = run;
                        erg.Position = position;
                        erg.Range = new System.Drawing.CharacterRange();
                        // Item1 of the result is the break's character index and Item2 the width
                        // that is added to position.
                        var sb = run.GetSoftBreakBeforePosition(startpos, maxsize.Width - position);
                        // A break at startpos itself would make no progress, so it is treated as
                        // no break.
                        if (sb != null && startpos != sb.Item1)
                        {
                            erg.Range = new System.Drawing.CharacterRange(startpos, sb.Item1 - startpos);
                            yield return erg;
                            startpos = sb.Item1;
                            position += sb.Item2;
                        }
                        else if( FloatEx.Nearby( position,0, 0.1f))
                        {
                            // At a line start (position within 0.1 of zero) with no usable soft
                            // break, the run is cut where the remaining width ends, and a marker
                            // then closes the line.
                            var wp = run.GetCharPosition(startpos, maxsize.Width - position);
                            // At least one character is taken while text remains, so a character
                            // wider than the line still advances the loop.
                            if (wp <= startpos && startpos < run.Text.Length) wp = startpos + 1;
                            erg.Range = new System.Drawing.CharacterRange(startpos, wp - startpos);
                            yield return erg;
                            position = 0;
                            yield return new LineRunParts();
                            startpos = wp;
                        }
                        else
                        {
                            // Mid-line with no usable break: end the line and retry the same
                            // startpos from position 0.
                            position = 0;
                            yield return new LineRunParts ();
                        }

                        // Once the whole text is placed the loop ends; position keeps its value,
                        // so the next run continues on the same line.
                        if (startpos >= run.Text.Length) break;
                    }
                }
            }
        }

    }
}

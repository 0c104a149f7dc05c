/*
 * Shapes, measures and draws one run of text in one font through Uniscribe and GDI, and answers
 * the width, hit-test and line-break questions that line layout asks about that run. Measure, or
 * the first Draw, selects the font into the borrowed device context and calls
 * ShapeAndPlaceItemRun, which fills the glyph, cluster, advance, offset and ABC buffers and the
 * script cache. GetRange turns character positions into x offsets from those buffers, and RunBase
 * builds its width sums, soft-break searches and hit tests on top of GetRange. Setting Text or
 * Font frees the script cache, so the next Measure or Draw shapes the run again. A run marked
 * Fixed is handled as one indivisible unit whose width is TextWidth.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    /// <summary>
    /// Holds the text, font, colors and Uniscribe shaping results of a single run; the shaping
    /// buffers stay in use until a Text or Font change frees the script cache.
    /// </summary>
    public class RunBaseUniscribe : IDisposable
    {
        /// <summary>
        /// Factor applied to device-unit results such as TextWidth and GetRange; Measure resets it
        /// to 1.
        /// </summary>
        public float Scale = 1f;

        #region variables

        string m_Text;
        /// <summary>
        /// Copy of Text.Length set only by the Text setter; it is the character count passed to
        /// every Uniscribe call.
        /// </summary>
        int m_CharCount;

        RunFont m_Font;

        /// <summary>
        /// Number of glyphs ScriptShape produced, which can differ from CharCount; the
        /// glyph-indexed arrays are trimmed to it.
        /// </summary>
        int m_GlyphCount;
        /// <summary>
        /// Items from ScriptItemize; only the first item's analysis is used, and DrawLines prints
        /// how many there are.
        /// </summary>
        Uniscribe.SCRIPT_ITEM[] m_Items = new Uniscribe.SCRIPT_ITEM[0];
        Uniscribe.SCRIPT_ANALYSIS m_ScriptAnalysis;
        Uniscribe.SCRIPT_LOGATTR[] m_LogAttr;

        /// <summary>
        /// Uniscribe script cache; IntPtr.Zero means the run is not shaped yet, which is the test
        /// Measure and DrawText use before calling ShapeAndPlaceItemRun.
        /// </summary>
        System.IntPtr m_Scriptcache = IntPtr.Zero;
        short[] m_Glyphs = new short[0];
        /// <summary>
        /// Character-to-glyph map of length CharCount that ScriptCPtoX needs together with the
        /// visual attributes and advances.
        /// </summary>
        short[] m_Clusters = new short[0];
        Uniscribe.SCRIPT_VISATTR[] m_VisAttrs = new Uniscribe.SCRIPT_VISATTR[0];

        Uniscribe.GOFFSET[] m_OffsetArray = new Uniscribe.GOFFSET[0];
        /// <summary>
        /// Per-glyph advance widths from ScriptPlace in device units, without Scale applied.
        /// </summary>
        int[] m_AdvanceInternal = new int[0];
        /// <summary>
        /// Whole-run ABC widths from ScriptPlace; TextWidth is its Width times Scale.
        /// </summary>
        Uniscribe.ABC m_ABC;

        float m_FontHeight; // the font height for what is to draw in this style (subscript, superscript)

        #endregion
        #region properties

        public string Text
        {
            get { return m_Text; }
            // The cache is freed before the text is replaced, so glyph data shaped for the old
            // text is not reused with the new one.
            set
            {
                FreeScriptCache();
                m_Text = value;
                m_CharCount = m_Text.Length;
            }

        }

        public int TextLength
        {
            get
            {
                // A Fixed run counts as a single position whatever its text, matching the (1,
                // TextWidth) results RunBase returns for Fixed runs.
                return (Fixed) ? 1 : Text.Length;
            }

        }

        public RunFont Font
        {
            get { return m_Font; }
            // Shaping depends on the selected font, so a font change frees the cache as well.
            set
            {
                FreeScriptCache();
                m_Font = value;
            }
        }

        public int CharCount { get { return m_CharCount; } }


        public float TextWidth { get { return m_ABC.Width * Scale; } }
        public float LineHeight { get { return m_Font.LineSpacing; } }
        public float Ascent { get { return m_Font.Ascent; } }

        Win32.TEXTMETRIC TextMetric { get { return m_Font.TextMetric; } }

        public Color? BackColor { get; set; }
        public Color ForeColor { get; set; }
        public bool Fixed { get; set; }

        #endregion
        #region constructor
        public RunBaseUniscribe()
        {
            BackColor = null;
            ForeColor = Color.Black;

        }

        #endregion

        /// <summary>
        /// Position i is a break opportunity when the character before it is whitespace and i is
        /// neither the first nor the last index; for "ab cd" (CharCount 5), i = 3 is a soft break
        /// because m_Text[2] is a space.
        /// </summary>
        protected bool isSoftBreak(int i) { return ((i + 1 < CharCount) && (i > 0) && Char.IsWhiteSpace(m_Text[i - 1])); }
        /// <summary>
        /// Get Width and height of a Substring and the X position offset.
        /// </summary>
        /// <param name="charpos"></param>
        /// <param name="len"></param>
        /// <returns>start_within_Line, end_position_in_Line</returns>
        protected Tuple<float, float> GetRange(int charpos, int len)
        {
            // A length of zero or less becomes one character, so the trailing-edge call never asks
            // for the character before charpos.
            if (len <= 0) len = 1;
            int posStart = 0;
            Uniscribe.ScriptCPtoX(charpos, false, CharCount, m_GlyphCount, m_Clusters, m_VisAttrs, m_AdvanceInternal, ref m_ScriptAnalysis, ref posStart);
            int posEnd = 0;
            Uniscribe.ScriptCPtoX(charpos + len - 1, true, CharCount, m_GlyphCount, m_Clusters, m_VisAttrs, m_AdvanceInternal, ref m_ScriptAnalysis, ref posEnd);
            return new Tuple<float, float>(posStart * Scale, posEnd * Scale);

        }


        #region Draw


        /// <summary>
        /// Measure the Text
        /// </summary>
        /// <param name="gr"></param>
        public void Measure(RendererDevice gr)
        {
            // Scale goes back to 1 and the font is created for this device before the HDC is
            // taken; shaping runs only when the cache is empty, so repeated Measure calls on an
            // unchanged run do not reshape.
            Scale = 1f;
            m_Font.Create(gr);
            System.IntPtr hdc = gr.GetHdc();
            try
            {
                // The using block keeps the font selected while shaping, because ScriptShape and
                // ScriptPlace measure with the font selected in the HDC.
                if (m_Scriptcache == IntPtr.Zero)
                    using (var HDCSelectSafeHandle = new Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.Win32.HDCSelectSafeHandle(hdc, Font.FontHandle, true))
                    {
                        ShapeAndPlaceItemRun(hdc);

                    }
            }
            finally
            {
                // Releasing in finally gives the HDC back to the Graphics even when shaping
                // throws.
                gr.ReleaseHdc();
            }
        }

        /// <summary>
        /// Draw the run at a given location
        /// </summary>
        /// <param name="gr"></param>
        /// <param name="rc"></param>
        /// <param name="startcp"></param>
        /// <param name="lencp">-1 all characters (lencp = CharCount)</param>
        /// <returns></returns>
        public SizeF Draw(RendererDevice gr, RectangleF rc, int startcp = 0, int lencp = -1)
        {
            PointF pnt = rc.Location;
            // rc.Location is taken as the baseline point; subtracting Ascent gives the top edge
            // used for the background and the text origin.
            PointF location = new PointF(pnt.X, rc.Location.Y - Font.Ascent);

            // The Graphics state is saved here and restored after drawing.
            System.Drawing.Drawing2D.GraphicsState gs = gr.Graphics.Save();
            // A negative lencp means all characters, then the count is clamped to what remains;
            // with CharCount 10, startcp 4 and lencp -1 it becomes 6.
            if (lencp < 0) lencp = Int32.MaxValue;
            lencp = Math.Min(lencp, CharCount - startcp);

            // A Fixed run is drawn whole or not at all: any start past 0 draws nothing and reports
            // zero width with the line height.
            if (Fixed)
            {
                if (startcp >= 1)
                {
                    return new SizeF(0, LineHeight);
                }
                lencp = CharCount;
                startcp = 0;
            }

            if (BackColor != null)
            {
                SizeF sz = new SizeF();
                if (startcp != 0 || lencp != CharCount)
                {
                    // For a partial range the background width comes from GetRange and its height
                    // is LineHeight.
                    Tuple<float, float> range = GetRange(startcp, lencp);
                    sz = new SizeF(range.Item2 - range.Item1, (float)(LineHeight));
                }
                RectangleF r = new RectangleF(location, sz);
                gr.Graphics.FillRectangles(new SolidBrush(BackColor.Value), new RectangleF[] { r });
            }
            try
            {
                // The HDC is taken after the GDI+ fill, so the GDI text is drawn over the
                // background.
                System.IntPtr hdc = gr.GetHdc();
                var p = gr.toHDC(location);
                DrawText(p, hdc, startcp, lencp, gr.DrawStyleDisabled);
            }
            finally
            {
                gr.ReleaseHdc();
            }
            gr.Graphics.Restore(gs);
            // The returned width is the whole run's TextWidth whatever startcp and lencp were.
            return new SizeF(TextWidth, LineHeight);
        }

        /// <summary>
        /// the main draw routine. Select the font into the device context and calls the drawscript routine.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="hdc"></param>
        /// <param name="startcp"></param>
        /// <param name="lencp"></param>
        private void DrawText(Point point, System.IntPtr hdc, int startcp, int lencp, bool drawstyledisabled = false)
        {
            // The font stays selected for the whole draw, and the run is shaped here if Measure
            // was not called first.
            using (var HDCSelectSafeHandle = new Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.Win32.HDCSelectSafeHandle(hdc, Font.FontHandle, true))
            {
                if (m_Scriptcache == IntPtr.Zero)
                    ShapeAndPlaceItemRun(hdc);

                // A zero-length request still gets shaped but returns before any colors or modes
                // are set.
                if (lencp == 0) return;

                var foreColor = ForeColor;
                // The disabled draw style lightens the text color with ControlPaint.LightLight.
                if (drawstyledisabled) foreColor = System.Windows.Forms.ControlPaint.LightLight(foreColor);

                Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.Win32.SetTextColor(hdc, Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.Win32.ColorEx.toCOLORREF(foreColor));

                // Without a BackColor the background mode is transparent so only the glyphs are
                // painted; otherwise the mode and background color are set from BackColor.
                if (BackColor == null)
                {
                    Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.Win32.SetBkMode(hdc, (int)Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.Win32.BK_MODE.TRANSPARENT);
                }
                else
                {
                    Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.Win32.SetBkMode(hdc, 2);
                    Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.Win32.SetBkColor(hdc, Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.Win32.ColorEx.toCOLORREF(BackColor.Value));
                }
                Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.Win32.SetTextAlign(hdc, 0u);

                DrawItems(point, hdc, startcp, lencp);
            }

        }

        /// <summary>
        /// Make the actual drawscript calls for uniscibe. These routines should be kept, for a word-fragment (from x to y) 
        /// and for a single glyph.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="hdc"></param>
        /// <param name="startcp"></param>
        /// <param name="lencp"></param>
        private void DrawItemsScript4Testing(Point point, System.IntPtr hdc, int startcp, int lencp)
        {
            // this routine gives the possibility to draw parts of the Item-Runs not only chars.
            int i;
            // Here startcp and lencp index glyphs: from the start the glyph buffers are passed
            // unchanged with the count clipped to lencp, otherwise copies starting at startcp are
            // passed.
            if (startcp == 0)
            {
                i = Uniscribe.ScriptTextOut(hdc,
                                            ref m_Scriptcache,
                                            point.X,
                                            point.Y,

                                            4u,
                                            IntPtr.Zero,
                                            ref m_ScriptAnalysis,
                                            IntPtr.Zero,
                                            0,

                            m_Glyphs,
                                            Math.Min(m_GlyphCount, lencp),
                                            m_AdvanceInternal,
                                            null,
                            m_OffsetArray

                                            );
                // A nonzero result from ScriptTextOut is thrown with its code in hex.
                if (i != 0)
                { throw new Exception("ScriptTextOut returned 0x" + i.ToString("X")); }

            }
            else
            {
                // Clips the count to the glyphs left; with m_GlyphCount 10, startcp 6 and lencp 8
                // it becomes min(10, 14) - 6 = 4.
                lencp = Math.Min(m_GlyphCount, startcp + lencp) - startcp;
                i = Uniscribe.ScriptTextOut(hdc,
                                            ref m_Scriptcache,
                                            point.X,
                                            point.Y,

                                            4u,
                                            IntPtr.Zero,
                                            ref m_ScriptAnalysis,
                                            IntPtr.Zero,
                                            0,

                            m_Glyphs.Skip(startcp).ToArray(),
                                            lencp,
                                            m_AdvanceInternal.Skip(startcp).ToArray(),
                                            null,
                                 m_OffsetArray.Skip(startcp).ToArray()

                                            );
                if (i != 0)
                { throw new Exception("ScriptTextOut returned 0x" + i.ToString("X")); }
            }

        }



        /// <summary>
        /// Draws with ExtTextOut from the plain text rather than the shaped glyphs, using the font,
        /// colors and alignment DrawText set; from startcp 0 the whole string is passed with count
        /// lencp, otherwise the substring.
        /// </summary>
        private void DrawItems(Point point, System.IntPtr hdc, int startcp, int lencp)
        {
            var t = Text;
            Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.Win32.ExtTextOut(hdc,
                                                point.X, point.Y,
                                                (uint)Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer.Win32.ExtTextOutFlags.None,
                                                IntPtr.Zero,

                                                (startcp == 0 ? t : t.SubstringS(startcp, lencp)),
                                                (uint)lencp,
                                                IntPtr.Zero
                                                );
        }

        /// <summary>
        /// Debug overlay: a box for each character from its GetRange extent and m_FontHeight, the
        /// character's ScriptBreak attributes in a tiny vertical font, a yellow line from pnt to
        /// the run origin, and the item count below.
        /// </summary>
        internal void DrawLines(RendererDevice gr, PointF pnt, int startcp, int lencp)
        {
            var gs = gr.Graphics.Save();
            PointF locLines = pnt;
            // The origin moves left by the leading edge of startcp so its box lands at pnt; with
            // that edge at 40 and pnt.X 100 the origin is 60 and the first box starts at 100.
            locLines.X -= GetRange(startcp, 1).Item1;
            locLines.Y -= m_Font.Ascent;
            using (System.Drawing.Pen p2 = new System.Drawing.Pen(this.ForeColor, .1f))
            using (System.Drawing.Pen p3 = new System.Drawing.Pen(Color.Green, .1f))
            {
                for (int j = startcp; j < startcp + lencp; j++)
                {
                    Tuple<float, float> range = GetRange(j, 1);
                    RectangleF rrc = new RectangleF(locLines, new SizeF(range.Item2 - range.Item1, m_FontHeight));
                    rrc.X += range.Item1;
                    gr.Graphics.DrawRectangles(p2, new RectangleF[] { rrc });
                    using (var f = new System.Drawing.Font(SystemFonts.SmallCaptionFont.OriginalFontName, 4))
                    {
                        // m_LogAttr exists only after a non-empty run was shaped, so the overlay
                        // needs shaped text.
                        gr.Graphics.DrawString(m_LogAttr[j].ToShortString(), f, Brushes.Magenta, rrc.Location, new StringFormat() { LineAlignment = StringAlignment.Near, FormatFlags = StringFormatFlags.DirectionVertical });
                    }
                }
            }
            using (Pen p1 = new Pen(Color.Yellow, .1f))
                gr.Graphics.DrawLine(p1, pnt, locLines);
            gr.Graphics.DrawString(m_Items.Count().ToString(), System.Drawing.SystemFonts.SmallCaptionFont, Brushes.Black, pnt + new Size(0, (int)LineHeight));
            gr.Graphics.Restore(gs);

        }

        /// <summary>
        /// Runs the Uniscribe steps in a fixed order, ScriptItemize, ScriptBreak, ScriptShape and
        /// ScriptPlace, each using the analysis and buffers of the step before; a nonzero result
        /// from any step throws with its code in hex. The font must already be selected into hdc.
        /// Empty text only records the font height.
        /// </summary>
        private void ShapeAndPlaceItemRun(System.IntPtr hdc)
        {
            // here the font must be selected already
            Font.DoTextMetric(hdc);
            // create the scriptitem with uniscribe
            if (Text.Any())
            {
                // ScriptItemize needs room for more items than characters, so the buffer has
                // CharCount + 1 entries and is shrunk to the count it reports.
                m_Items = new Uniscribe.SCRIPT_ITEM[CharCount + 1];

                int nMaxItems = 0;
                Uniscribe.SCRIPT_CONTROL ScriptControl = new Uniscribe.SCRIPT_CONTROL();

                ScriptControl.BitFields = 0x01000000u;

                Uniscribe.SCRIPT_STATE ScriptState = new Uniscribe.SCRIPT_STATE();

                int i = Uniscribe.ScriptItemize(Text, CharCount, m_Items.Length, ref ScriptControl, ref ScriptState, m_Items, ref nMaxItems);
                if (i != 0)
                { throw new System.Exception("ScriptItemize returned 0x" + i.ToString("X")); }
                System.Array.Resize(ref m_Items, nMaxItems);

                // we only use one analysis
                m_ScriptAnalysis = new Uniscribe.SCRIPT_ANALYSIS();
                // The first item's analysis is used for the whole run, so all the text is broken,
                // shaped and placed as one item.
                m_ScriptAnalysis = m_Items[0].analysis;

                // get the logical attributes
                m_LogAttr = new Uniscribe.SCRIPT_LOGATTR[CharCount];
                i = Uniscribe.ScriptBreak(Text, CharCount, ref m_ScriptAnalysis, m_LogAttr);
                if (i != 0)
                { throw new System.Exception("ScriptItemize returned 0x" + i.ToString("X")); }

                // create glyph-buffers
                m_Glyphs = new short[CharCount * 3];
                m_Clusters = new short[CharCount];
                m_VisAttrs = new Uniscribe.SCRIPT_VISATTR[m_Glyphs.Length];
                m_GlyphCount = 0;

                i = Uniscribe.ScriptShape(hdc,
                                                 ref m_Scriptcache,
                                                 Text,
                                                 CharCount,
                                                 m_Glyphs.Length,

                                                 ref m_ScriptAnalysis,
                                                 m_Glyphs,
                                                 m_Clusters,
                                                 m_VisAttrs,

                                                 ref m_GlyphCount);

                if (i != 0)
                { throw new System.Exception("ScriptShape returned 0x" + i.ToString("X")); }
                System.Array.Resize(ref m_Glyphs, m_GlyphCount);
                System.Array.Resize(ref m_VisAttrs, m_GlyphCount);

                // create placement-buffers
                m_OffsetArray = new Uniscribe.GOFFSET[m_GlyphCount];
                // The ABC record is reset before ScriptPlace fills it for this shaping.
                m_ABC = new Uniscribe.ABC();

                m_AdvanceInternal  = new int[m_GlyphCount];

                i = Uniscribe.ScriptPlace(hdc,
                                            ref m_Scriptcache,
                                            m_Glyphs,
                                            m_GlyphCount,
                                            m_VisAttrs,

                                            ref m_ScriptAnalysis,
                                            m_AdvanceInternal,
                                            m_OffsetArray,
                                            ref m_ABC);

                if (i != 0)
                { throw new System.Exception("ScriptPlace returned 0x" + i.ToString("X")); }

                // m_FontHeight is set in both branches because DrawLines sizes its boxes with it.
                m_FontHeight = Font.Height;
                // break on \n
                if (Text == "\n")
                {
                    m_ABC.abcA = (10);
                    m_AdvanceInternal[0] = m_ABC.Width;
                }
            }
            else
            {
                // if text is empty set the appropriate formatting "" ia not clear in Uniscribe
                m_FontHeight = Font.Height;
            }
        }
        #endregion    
        #region dispose
        /// <summary>
        /// Disposing only frees the script cache; the run keeps its text and font.
        /// </summary>
        public void Dispose()
        {
            FreeScriptCache();
        }

        private void FreeScriptCache()
        {
            // A nonzero result throws before the field is cleared; on success the field goes back
            // to IntPtr.Zero so the next Measure or Draw shapes again.
            int i = Uniscribe.ScriptFreeCache(ref m_Scriptcache);
            if (i != 0)
            { throw new System.Exception("ScriptFreeCache returned 0x" + i.ToString("X")); }
            m_Scriptcache = System.IntPtr.Zero;
        }


        #endregion

        /// <summary>
        /// Debug text made of the escaped run text and the font description.
        /// </summary>
        public override string ToString()
        {
            return (StringEx.ToStringEsc(Text) + " mit " + m_Font.ToString());
        }
    }

    /// <summary>
    /// Adds the width and position queries line layout uses; every query reports a Fixed run as one
    /// unit of width TextWidth.
    /// </summary>
    public class RunBase : RunBaseUniscribe
    {
        public RunBase() { }
        /// <summary>
        /// help routine, that returns the width of a substring given by start and length
        /// </summary>
        /// <param name="poss"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public float GetWidthByLength(int poss, int len)
        {
            // Width of len characters from poss; with advances 10, 12, 8 and Scale 1,
            // GetWidthByLength(0, 2) is 22.
            if (len <= 0) return 0;
            if (Fixed) return TextWidth;
            var tmp = GetRange(poss, len);
            return tmp.Item2 - tmp.Item1;

        }
        /// <summary>
        /// Same as GetWidthByLength with an exclusive end index; an empty or reversed range is 0.
        /// </summary>
        public float GetWidthByEnd(int poss, int pose)
        {
            if (poss >= pose) return 0;
            if (Fixed) return TextWidth;
            var tmp = GetRange(poss, pose - poss);
            return tmp.Item2 - tmp.Item1;

        }

        /// <summary>
        /// Get Width and height of a Substring and the X position offset.
        /// </summary>
        /// <param name="charpos"></param>
        /// <param name="len"></param>
        /// <returns>start_within_Line, end_position_in_Line</returns>
        new public Tuple<float, float> GetRange(int charpos, int len)
        {
            // Makes the protected base GetRange public for callers outside the class.
            return base.GetRange(charpos, len);
        }

        /// <summary>
        /// Leading-edge x of character i, scaled.
        /// </summary>
        float GetCharPosition(int i) { return GetRange(i, 1).Item1; }

        float CharWidth(int i)
        {
            var range = GetRange(i, 1);
            return range.Item2 - range.Item1;
        }
        /// <summary>
        /// All Charcater positions in the run
        /// </summary>
        public IEnumerable<float> GetPositions()
        {
            // A Fixed run yields its end position TextWidth as the only entry.
            if (Fixed)
            {
                yield return TextWidth;
                yield break;
            }

            // Leading-edge x of each character in order, one entry per character.
            for (int i = 0; i < CharCount; i++)
            {
                yield return GetCharPosition(i);
            }

        }

        /// <summary>
        /// Width of the characters from poss up to pose
        /// </summary>
        public float GetSize(int poss, int pose)
        {
            // For a Fixed run a non-empty range is the whole width.
            if (Fixed)
            {
                if (poss >= pose) return 0;
                return TextWidth;
            }

            float r = 0;
            // Sums per-character widths and stops at CharCount; with advances 10, 12, 8,
            // GetSize(1, 5) adds 12 + 8 = 20.
            for (int i = poss; i < Math.Min(pose, CharCount); i++)
            {
                r += CharWidth(i);
            }
            // CharWidth already contains Scale through GetRange, so the sum is returned as it
            // is.
            return r;
        }
        /// <summary>
        /// Gives an IEnumerable of Tupels (i,x) with i the position after the characteter and x the coefficient of the position inside the run
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Tuple<int, float>> GetSoftBreakPositions()
        {
            // A Fixed run has one break after its single position, at its full width.
            if (Fixed)
            {
                yield return new Tuple<int, float>(1, TextWidth);
                yield break;
            }

            for (int i = 0; i < CharCount; i++)
            {
                // Each soft break index i is paired with the x of character i + 1, and a final
                // entry for CharCount ends the sequence.
                if (isSoftBreak(i))
                    yield return new Tuple<int, float>(i, GetCharPosition(i + 1));
            }
            yield return new Tuple<int, float>(CharCount, GetCharPosition(CharCount));
        }

        /// <summary>
        /// Get the index of the next Softbreak in the Run after the startcp
        /// </summary>
        /// <param name="startcp"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public Tuple<int, float> GetSoftBreakPosition(int startcp, float position)
        {
            // A Fixed run is taken whole only when more than half of it fits in position,
            // otherwise null.
            if (Fixed)
            {
                if (position > TextWidth / 2)
                    return new Tuple<int, float>(1, TextWidth);
                return null;
            }

            float w = 0;
            Tuple<int, float> r = null;

            // Adds character widths from startcp and remembers the last soft break past startcp
            // with the width before it; once the width passes position, that break is returned, or
            // null when there is none. For "ab cd" with widths of 10 and position 35, i = 3
            // records (3, 30) and w reaches 40, so (3, 30) results.
            for (int i = startcp; i < CharCount; i++)
            {
                if (isSoftBreak(i) && i > startcp)
                {
                    r = new Tuple<int, float>(i, w); //pos of next char is break
                }

                w += CharWidth(i);
                if (w > position)
                {
                    if (r == null) return null;
                    return r;
                }
            }
            // The rest of the run fits, so the break is at the end with the full width.
            return new Tuple<int, float>(CharCount, w);
        }

        public Tuple<int, float> GetCharBreakPosition(int startcp, float position)
        {
            // A Fixed run is taken whole when more than half of it fits, otherwise nothing is
            // taken.
            if (Fixed)
            {
                if (position > TextWidth / 2)
                    return new Tuple<int, float>(1, TextWidth);
                return new Tuple<int, float>(0, 0);
            }

            position /= Scale;
            float w = 0;
            // Returns the first character that does not fit and the width before it; with widths
            // 10, 12, 8, Scale 1 and position 25, w reaches 30 at i = 2, giving (2, 22).
            for (int i = startcp; i < CharCount; i++)
            {
                w += CharWidth(i);
                if (w > position)
                {
                    // At least one character is always taken even when it is too wide on its own,
                    // so that the line moves forward. For example, when the first character is 30
                    // wide and position is 20, the result is (startcp + 1, 30).
                    if (i == startcp)
                        return new Tuple<int, float>(i + 1, CharWidth(i));
                    return new Tuple<int, float>(i, w - CharWidth(i));
                }
            }
            // Everything from startcp fits, so the end and the summed width are returned.
            return new Tuple<int, float>(CharCount, w);
        }


        /// <summary>
        /// Hit test: returns the first character whose midpoint is at or past position; with widths
        /// 10, 12, 8 and position 18, the midpoints 5 and 16 are before it and 26 is not, so 2
        /// results.
        /// </summary>
        public int GetCharPosition(int startcp, float position)
        {
            if (Fixed)
            {
                // A Fixed run resolves to after its single position once position passes the
                // middle.
                return (position > TextWidth / 2) ? 1 : 0;
            }
            position /= Scale;
            float w = 0;
            for (int i = startcp; i < CharCount; i++)
            {
                float cw = CharWidth(i);
                if (w + cw / 2 >= position) return i;
                w += cw;
            }
            // A position beyond every midpoint resolves to the end of the run.
            return CharCount;
        }

        public Tuple<int, float> GetSoftBreakBeforePosition(int startcp, float position)
        {

            // Starts at the hit-test index, then cuts right after the first newline before it, so
            // a line never runs past a line break.
            int pos = GetCharPosition(startcp, position);
            for (int i = startcp; i < pos; i++)
            {
                if (Text[i] == '\n')
                {
                    pos = i + 1;
                    break;
                }
            }
            // At or past the end the whole rest of the run is taken.
            if (pos >= CharCount)
            {
                pos = CharCount;
            }
            else
            {
                //up to a softbreak if there is
                while (pos >= startcp && !isSoftBreak(pos)) pos--;
                // With startcp 0 the walk can stop at -1; it is clamped to 0, which is never a
                // soft break, so null follows.
                if (pos < 0)
                {
                    pos = 0;
                }
                if (pos < startcp || !isSoftBreak(pos))
                    return null;
            }

            // The width counts from startcp up to, but not including, the break index.
            var x = GetWidthByEnd(startcp, pos);

            return new Tuple<int, float>(pos, x);
        }
    }
}

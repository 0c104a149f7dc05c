/*
 * Lays out and draws text runs at a moving cursor on a GDI+ Graphics, and records how far drawing
 * has reached in MaxSize. DrawStringInt is the hub: it measures each run with
 * MeasureCharacterRanges and a shared typographic StringFormat, skips runs outside VisibleBounds,
 * and adds each run's length to a running character counter. With UseCharCounter set, that counter
 * is matched against the current selection to paint highlights and raise CaretPos. It is also used
 * to turn HitTestPoint into a character index raised through HitTest. Scale and Translate rebuild
 * the world transform. The remaining members are helpers for measuring fonts, converting units and
 * drawing a half-transparent image.
 */
using System;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;


    public class Layouter : IDisposable
    {
        private System.Drawing.Graphics m_Graphics;
        /// <summary>
        /// Cursor in world coordinates where the next run is drawn; DrawStringInt reads it but does
        /// not advance it, so callers move it with the returned size.
        /// </summary>
        private PointF m_CurrentLocation = new PointF();
        private RectangleF m_VisibleBounds;
        /// <summary>
        /// Scale and Translate are applied together by SetupGraphics whenever either changes.
        /// </summary>
        private PointF m_Translate = new PointF();
        private float m_Scale = 1;
        /// <summary>
        /// Extent reached so far, grown by UpdateMaxSize from cursor moves and drawn runs; Block
        /// and Horz report it as their size.
        /// </summary>
        private SizeF m_MaxSize = new SizeF();
        private Font m_DefaultFont = SystemFonts.DefaultFont;
        /// <summary>
        /// World-coordinate point checked against each drawn run; a point of (0,0) counts as empty
        /// and turns hit testing off.
        /// </summary>
        public PointF HitTestPoint;
        /// <summary>
        /// Selection in character-counter units, compared with m_CharCounter by IsSel and Clip.
        /// </summary>
        private SelectionInfo m_SelectionInfo = new SelectionInfo();
        /// <summary>
        /// Running character index, incremented by every DrawStringInt call even when the run is
        /// culled, so positions stay the same whether or not a run is painted.
        /// </summary>
        private int m_CharCounter;
        /// <summary>
        /// Offscreen surface and its bitmap, set up by CreateGraphics and released by
        /// DisposeGraphics.
        /// </summary>
        private Graphics m_TempGraphics;
        private Bitmap m_TempGraphicsBitmap;

        /// <summary>
        /// Each read builds a new SaveGraphics over this layouter; Block and Horz dispose it at the
        /// end of a using scope.
        /// </summary>
        public SaveGraphics State
        {
            get { return new SaveGraphics(this); }
        }

        public PointF CurrentLocation { get { return m_CurrentLocation; } set { m_CurrentLocation = value; } }
        /// <summary>
        /// Adds only the offset part of the transform to the untransformed cursor. With Scale 2 and
        /// Translate (10,0) the offset is (20,0), so a cursor at (5,5) gives (25,5).
        /// </summary>
        public PointF AbsoluteCurrentLocation
        {
            get
            {
                var s = m_Graphics.Transform;
                return CurrentLocation + new SizeF(s.OffsetX, s.OffsetY);
            }
        }

        /// <summary>
        /// SetupGraphics is not called here, so the supplied Graphics keeps its transform and hints
        /// until Scale or Translate is assigned.
        /// </summary>
        public Layouter(Graphics graphics)
        {
            m_Graphics = graphics;
        }
        public Graphics Graphics { get { return m_Graphics; } }
        /// <summary>
        /// Both transform calls prepend, so a world point is first translated and then scaled:
        /// world (5,0) with Translate (10,0) and Scale 2 maps to device (30,0). The reset to an
        /// identity matrix discards any transform set earlier on this Graphics.
        /// </summary>
        private void SetupGraphics()
        {
            m_Graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
            m_Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Default;
            m_Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            m_Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
            m_Graphics.Transform = new System.Drawing.Drawing2D.Matrix();
            m_Graphics.ScaleTransform(Scale, Scale);
            m_Graphics.TranslateTransform(Translate.X, Translate.Y);
        }
        /// <summary>
        /// With no Graphics supplied, measurement and drawing go to a 2x2 bitmap at 96 dpi.
        /// </summary>
        public Layouter()
        {
            CreateGraphics();
            m_Graphics = m_TempGraphics;
            SetupGraphics();
        }
        /// <summary>
        /// Passes the point twice to reuse the two-point overload and keeps only the first result.
        /// </summary>
        internal PointF TransformToDevice(PointF p1)
        {
            var pnts = TransformToDevice(p1, p1);
            return pnts[0];
        }
        internal PointF[] TransformToDevice(PointF p1, PointF p2)
        {
            var pnts = new [] { p1, p2 };
            pnts = TransformToDevice(pnts);
            return pnts;
        }
        /// <summary>
        /// TransformPoints converts the array in place, and the same array is returned.
        /// </summary>
        internal PointF[] TransformToDevice(params PointF[] pnts)
        {
            m_Graphics.TransformPoints(System.Drawing.Drawing2D.CoordinateSpace.Device, System.Drawing.Drawing2D.CoordinateSpace.World, pnts);
            return pnts;
        }
        /// <summary>
        /// Only the Width is used; the height of s is ignored.
        /// </summary>
        public Layouter MoveHorz(SizeF s)
        {
            MoveIntern(s.Width, 0);
            return this;
        }
        public Layouter MoveVert(SizeF s)
        {
            MoveIntern(0, s.Height);
            return this;
        }
        public Layouter Move(SizeF s)
        {
            MoveIntern(s.Width, s.Height);
            return this;
        }

        /// <summary>
        /// Passing an empty size makes UpdateMaxSize record the new cursor position itself as part
        /// of the extent.
        /// </summary>
        private void MoveIntern(float x, float y)
        {
            m_CurrentLocation += new SizeF(x, y);
            UpdateMaxSize(new Size());
        }

        /// <summary>
        /// World-coordinate area used by CheckVisibleIntern to skip runs that would not show.
        /// </summary>
        public RectangleF VisibleBounds
        {
            get
            {
                var rect = m_VisibleBounds;
                PointF[] pnts = { rect.Location };
                rect.Location = pnts[0];
                return rect;
            }
            set
            {
                m_VisibleBounds = value;
            }
        }

        /// <summary>
        /// Assigning rebuilds the whole transform through SetupGraphics.
        /// </summary>
        public PointF Translate
        {
            get
            {
                return m_Translate;
            }
            set
            {
                m_Translate = value;
                SetupGraphics();
            }
        }

        public float Scale {
            get
            {
                return m_Scale;
            }
            set
            {
                m_Scale = value;
                SetupGraphics();
            }
        }
        /// <summary>
        /// An empty size becomes 1x1, so zero-width runs can still be found visible, and the
        /// rectangle grows by 1 on each side. A run at (10,10) with size (0,0) is tested as
        /// (9,9,3,3).
        /// </summary>
        private bool CheckVisibleIntern(SizeF size)
        {
            if (RenderAll) return true;
            if (size.IsEmpty) size = new Size(1, 1);
            var rect = new RectangleF(CurrentLocation, size);
            rect.Inflate(1, 1);
            var c = VisibleBounds.IntersectsWith(rect);
            return c;
        }
        public bool CheckVisible(SizeF size)
            => CheckVisibleIntern(size);
        public SizeF MaxSize {
            get
            {
                return m_MaxSize;
            }
            set { m_MaxSize = value; }
        }
        /// <summary>
        /// Combines the current extent with the far corner of a run at the cursor. With the cursor
        /// at (100,20) and s (30,12), the candidate is (130,32).
        /// </summary>
        public void UpdateMaxSize(SizeF s)
        {
            m_MaxSize = SizeFEx.Max(m_MaxSize, new SizeF(CurrentLocation) + s);
        }

        /// <summary>
        /// Yields each run of non-separator characters, plus each whitespace or control character
        /// as its own one-character range. For "ab  c" it yields (0,2),(2,1),(3,1),(4,1), and for
        /// an empty string it yields nothing.
        /// </summary>
        private static IEnumerable<CharacterRange> GetWordRanges(string text)
        {
            var start = 0;
            var pos = 0;
            for (; pos < text.Length; pos++)
            {
                var c = text[pos];

                if (char.IsWhiteSpace(c) || char.IsControl(c))
                {
                    if (pos != start)
                        yield return new CharacterRange(start, pos - start);

                    yield return new CharacterRange(pos, 1);
                    start = pos + 1;
                }
            }

            if (pos != start)
                yield return new CharacterRange(start, pos - start);
        }

        


        /// <summary>
        /// One single-character range per position, used for per-character hit boxes.
        /// </summary>
        private static IEnumerable<CharacterRange> GetCharRanges(string text)
        {
            for (int i = 0; i < text.Length; i++)
                yield return new CharacterRange(i, 1);
        }
        /// <summary>
        /// Uses the shared StringFormat from CreateStringFormat.
        /// </summary>
        public IEnumerable<Tuple<CharacterRange, RectangleF>> MeasureWords(
            string text,
            Font font,
            SizeF maxsize)
        {
            return MeasureWords(
                text,
                font,
                maxsize,
                CreateStringFormat());
        }

        /// <summary>
        /// Runs lazily. Bounds are measured at the origin rather than the cursor. Ranges are
        /// measured in batches through Partition(32), because GDI+ limits how many measurable
        /// ranges a StringFormat accepts. Each batch overwrites the ranges set on stringformat, and
        /// each region is paired with its range by index.
        /// </summary>
        public IEnumerable<Tuple<CharacterRange, RectangleF>> MeasureWords(
            string text,
            Font font,
            SizeF maxsize,
            StringFormat stringformat)
        {
            var g = Graphics;
            var rect = new RectangleF(0, 0, maxsize.Width, maxsize.Height); ;
            foreach (var charRanges in GetWordRanges(text).Partition(32))
            {
                var cr = charRanges.ToArray();
                stringformat.SetMeasurableCharacterRanges(cr);
                var rgns = g.MeasureCharacterRanges(text, font, rect, stringformat);
                for (int i = 0; i < rgns.Length; i++)
                {
                    var rgn = rgns[i];
                    var c = cr[i];
                    var rectf = rgn.GetBounds(g);
                    yield return new Tuple<CharacterRange, RectangleF>(c, rectf);
                }
            }
        }




        /// <summary>
        /// The width comes from measuring the text, but the height comes from the font metrics
        /// RelTop plus RelBottom. All runs in one font therefore share a height, whatever glyphs
        /// they contain.
        /// </summary>
        private SizeF Measure(string text, Font font, SizeF maxsize, StringFormat stringformat)
        {
            try
            {
                var fi = new FontInfo(Graphics, font);

                var sz = MeasureString(text, font, maxsize, stringformat);
                return new SizeF(sz.Width, fi.RelBottom + fi.RelTop);
            }
            catch (Exception ex)
            {
                
            }
            return new SizeF();
           
        }


        /// <summary>
        /// Measures the whole text as one range; if no region comes back, FirstOrDefault gives an
        /// empty rectangle and so an empty size.
        /// </summary>
        private SizeF MeasureString(string text, Font font, SizeF maxsize, StringFormat stringformat)
        {
            var g = Graphics;
            CharacterRange[] charRanges = { new CharacterRange(0, text.Length) };

            var rects = MeasureString(text, font, stringformat, charRanges, maxsize);
            return rects.FirstOrDefault().Size;

        }

        /// <summary>
        /// As an iterator, nothing is measured until the result is enumerated, and the ranges are
        /// only set on stringformat at that point; DrawStringInt forces this with ToArray. Bounds
        /// are relative to the origin of a layout rectangle of size maxsize.
        /// </summary>
        private IEnumerable<RectangleF> MeasureString(string text, Font font, StringFormat stringformat, CharacterRange[] characterRanges, SizeF maxsize)
        {

                stringformat.SetMeasurableCharacterRanges(characterRanges);
                var layoutRect = new RectangleF();
                layoutRect.Size = maxsize;
                var regions = new Region[0];
                try
                {
                    regions = m_Graphics.MeasureCharacterRanges(text, font, layoutRect, stringformat);
                }
                catch (Exception ex)
                {
                    
                }

                for (int i = 0; i < regions.Length; i++)
                {
                    var region = regions[i];
                    //get the size in pixels
                    var rf = region.GetBounds(m_Graphics);
                    yield return rf;
                }
            
        }

        /// <summary>
        /// Per-character bounds relative to the origin, measured in batches like MeasureWords.
        /// </summary>
        private static IEnumerable<RectangleF> CharRectangles(Graphics g, PointF loc, string text, Font font, SizeF maxsize, StringFormat stringformat)
        {
            foreach (var charRanges in GetCharRanges(text).Partition(32))
            {
                var charRangesArray = charRanges.ToArray();
                stringformat.SetMeasurableCharacterRanges(charRangesArray);
                var rect = new RectangleF(0, 0, maxsize.Width, maxsize.Height);
                var rgns = g.MeasureCharacterRanges(text, font, rect, stringformat);

                for (int i = 0; i < rgns.Length; i++)
                {
                    var rgn = rgns[i];
                    var rectf = rgn.GetBounds(g);

                    yield return rectf;
                }
            }
        }

        public void testc()
        {

            var stringformat = CreateStringFormat();

            var font = new Font("Arial", 24);
            var italicfont = new Font(font, FontStyle.Italic);
            var boldfont = new Font(font, FontStyle.Bold);
            var text = " l l ";
            var maxsize = new SizeF(System.Int16.MaxValue, System.Int16.MaxValue);

            CharacterRange[] charRanges = { new CharacterRange(0, 1), new CharacterRange(1, 1), new CharacterRange(2, 1), new CharacterRange(3, 1), new CharacterRange(4, 1) };

            foreach (var range in MeasureString(text, font, stringformat, charRanges, maxsize))
            { }
            foreach (var range in MeasureString(text, italicfont, stringformat, charRanges, maxsize))
            { }
            foreach (var range in MeasureString(text, boldfont, stringformat, charRanges, maxsize))
            { }
        }


        /// <summary>
        /// Raised by DrawStringInt with a character index from m_CharCounter when HitTestPoint lies
        /// on, above or to the left of a drawn run.
        /// </summary>
        public event EventHandler<HitTestEventArgs> HitTest;
        /// <summary>
        /// Carries a device-coordinate rectangle for the selected part, or for the caret, of the
        /// current run.
        /// </summary>
        public event EventHandler<RectEventArgs> CaretPos;

        public SizeF DrawString(string text, Font font, Brush brush, bool fixedText)
        {
            return DrawStringInt(text, font, brush, null, fixedText);
        }
        internal SizeF DrawString(string text, Font font, Brush brush, Brush backgroundbrush, bool fixedText)
        {
            return DrawStringInt(text, font, brush, backgroundbrush, fixedText);
        }

        /// <summary>
        /// Draws one run at the cursor, adds its length to the character counter, grows MaxSize and
        /// returns the measured size; the caller is expected to move the cursor.
        /// </summary>
        private SizeF DrawStringInt(string text, Font font, Brush brush, Brush backround, bool fixedText)
        {
            // A fixed text counts as one character whatever its length; for "[Name]", len is 1.
            var len = fixedText ? 1 : (text ?? string.Empty).Length;

            // A null or empty run is measured and drawn as a single space, so it still has a
            // height, but it adds nothing to the counter.
            if (string.IsNullOrEmpty(text))
            {
                text = " ";
                len = 0;
            }
            var stringformat = CreateStringFormat();
            // Huge bounds keep the run on one line with no wrapping.
            var size = Measure(text, font, new SizeF(int.MaxValue, int.MaxValue), stringformat);
            // Culled or measure-only runs still advance the counter and the extent, so later runs
            // get the same character positions as in a full render.
            if (!(CheckVisibleIntern(size) && !MeasureMode))
            {
                m_CharCounter += len;
                UpdateMaxSize(size);
                return size;
            }

            var loc = CurrentLocation;

            var orgrect = new RectangleF(loc, size);

            // The background covers the measured rectangle, which uses the font-metric height.
            if (backround != null) m_Graphics.FillRectangle(backround, orgrect);

            if (UseCharCounter == false)
            { 
                m_Graphics.DrawString(text, font, brush, orgrect.Location, stringformat);
            }
            else
            {
                // IsSel decides whether this run overlaps the selection; only then are highlights
                // and caret events produced.
                if (IsSel(len))
                {
                    //paint the selection ranging over multiple TextLines
                    //only if there is an empty text, the selection is rendered by the caret business
                    if(len == 0)
                    {
                        // A zero-length run inside the selection becomes a caret from the cursor
                        // down by font.Size, converted to device coordinates.
                        var loc1 = loc;
                        var locs = new[] { loc1, loc1 + new SizeF(0, font.Size) };
                        m_Graphics.TransformPoints(System.Drawing.Drawing2D.CoordinateSpace.Device, System.Drawing.Drawing2D.CoordinateSpace.World, locs);

                        if (CaretPos != null)
                            CaretPos(this, new RectEventArgs() {Rectangle = new RectangleF(locs[0], new SizeF(locs[1]-new SizeF(locs[0])))});
                        
                    }
                    else
                    {
                        // Splits the run into the parts before, inside and after the selection,
                        // relative to the run's first character.
                        var chrnew = Clip(len);
                        
                        
                        // A fixed text counts as one character, so the middle range is widened to
                        // cover the whole text and the field is highlighted as a unit.
                        if (fixedText) chrnew[1] = new CharacterRange(0, text.Length);
                        
                        // All three parts are measured at the origin, which is why they are offset
                        // by loc before use.
                        var rectnew = MeasureString(text, font, stringformat, chrnew, new SizeF(System.Int32.MaxValue, System.Int32.MaxValue)).ToArray();
                        
                        // The whole run is drawn first, then the selected part is painted over it
                        // in highlight colours.
                        if(chrnew[1].Length>0)
                        //FIRST DRAW THEN THE SELECTION
                        {
                            //draw whole string
                            m_Graphics.DrawString(text, font, brush, orgrect.Location, stringformat);

                            //adjust Location according to CurrentLocation
                            rectnew[1].Offset(loc);
                            rectnew[0].Offset(loc);
                            rectnew[2].Offset(loc);

                            //fill selection background
                            m_Graphics.FillRectangle(
                                fixedText && m_SelectionInfo.Length==0 ? SystemBrushes.ControlDarkDark : SystemBrushes.Highlight,
                                rectnew[1]);

                            //Draw Selected Text
                            m_Graphics.DrawString(text.Substring(chrnew[1].First, chrnew[1].Length), font,
                                               SystemBrushes.HighlightText, rectnew[1].Location, stringformat);
                            if (CaretPos != null)
                            {
                                // Both corners of the highlighted rectangle are converted to
                                // device coordinates for the caret event.
                                var tst = new[] { rectnew[1].Location, rectnew[1].BottomRight() };
                                m_Graphics.TransformPoints(System.Drawing.Drawing2D.CoordinateSpace.Device, System.Drawing.Drawing2D.CoordinateSpace.World, tst);

                                CaretPos.Invoke(this, new RectEventArgs() { Rectangle = new RectangleF(tst[0], new SizeF(tst[1] - new SizeF(tst[0])))});
                            }
                        }
                        else
                        {
                            //empty selection
                            m_Graphics.DrawString(text, font, brush, orgrect.Location, stringformat);
                            // With no selected characters in this run, the caret rectangle is the
                            // before-part's rectangle if it measured non-empty. Otherwise it is a
                            // zero-width line down the start of the after-part.
                            if (CaretPos != null)
                            {
                                var tst =
                                    !rectnew[0].IsEmpty
                                        ? new[]
                                              {
                                                  rectnew[0].Location, rectnew[0].BottomRight()
                                              }
                                        : new[]
                                              {
                                                  rectnew[2].Location,
                                                  rectnew[2].Location + new SizeF(0, rectnew[2].Height)
                                              };

                                // This branch did not offset the measured rectangles, so the
                                // cursor is added here.
                                tst[0] = tst[0] + new SizeF(loc);
                                tst[1] = tst[1] + new SizeF(loc);
                                m_Graphics.TransformPoints(System.Drawing.Drawing2D.CoordinateSpace.Device, System.Drawing.Drawing2D.CoordinateSpace.World, tst);

                                CaretPos.Invoke(this, new RectEventArgs() { Rectangle = new RectangleF(tst[0], new SizeF(tst[1] - new SizeF(tst[0])))});

                            }
                        }
                    }
                }
                else
                {
                    m_Graphics.DrawString(text, font, brush, orgrect.Location, stringformat);
                }
                // Hit testing runs only when a point is set and a handler is attached.
                if (HitTestPoint.IsEmpty == false && HitTest != null)
                {
                    var orgrectd = new RectangleF(loc, size);

                    if (orgrectd.Contains(HitTestPoint))
                    {
                        var i = 0;
                        // Shifted to the run's origin so it matches the origin-based character
                        // rectangles.
                        var movePoint = HitTestPoint - new SizeF(loc);
                        // A fixed text is treated as one box the size of the run, so it can only
                        // resolve to its first position.
                        foreach (var gr in fixedText ? new[] { new RectangleF(new PointF(), size) } : CharRectangles(m_Graphics, movePoint, text, font, new SizeF(), stringformat))
                        {
                            // The first character whose center lies right of the point wins. With
                            // the counter at 40, a point past the centers of characters 0 and 1
                            // but before that of 2 gives position 42. A point right of every
                            // center raises nothing for this run.
                            if (movePoint.X < gr.Center().X)
                            {
                                // Only the first point, the character's top-left in device
                                // coordinates, is used; the reported box is 1 wide and font.Height
                                // tall.
                                var tst = new[]
                                              {
                                                  gr.Location + new SizeF(loc),
                                                  new PointF(gr.Size.Width,gr.Size.Height)
                                              };

                                m_Graphics.TransformPoints(System.Drawing.Drawing2D.CoordinateSpace.Device, System.Drawing.Drawing2D.CoordinateSpace.World, tst);

                                HitTest(this, new HitTestEventArgs() { CharLocation = new RectangleF(tst[0], new SizeF(1, font.Height)), CharPosition = m_CharCounter + i });

                                break;
                            }
                            i++;
                        }
                    }
                    else if (HitTestPoint.Y < loc.Y)
                    {
                        HitTest(this, new HitTestEventArgs() {CharLocation = new RectangleF(), CharPosition = m_CharCounter});
                    }
                    else if (HitTestPoint.Y < (loc.Y + size.Height) && HitTestPoint.X < loc.X)
                    {
                        HitTest(this, new HitTestEventArgs() {CharLocation = new RectangleF(), CharPosition = m_CharCounter});
                    }
                }
            }
            m_CharCounter += len;
            UpdateMaxSize(size);
            return size;
        }

        /// <summary>
        /// Shared by every Layouter and every measuring call; because measurable ranges are set on
        /// it, each call replaces the ranges left by the previous one.
        /// </summary>
        private static StringFormat s_StringFormat = null;

        /// <summary>
        /// Created on first use as a copy of GenericTypographic with MeasureTrailingSpaces, so
        /// spaces add width; an all-space run like " " measures as a space rather than as zero
        /// width.
        /// </summary>
        private static StringFormat CreateStringFormat()
        {
            if (s_StringFormat != null)
                return s_StringFormat;

            s_StringFormat = new StringFormat(StringFormat.GenericTypographic);
            s_StringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            return s_StringFormat;
        }

        /// <summary>
        /// Outlines the current extent, starting from the world origin.
        /// </summary>
        internal void Rect()
        {
            m_Graphics.DrawRectangle(Pens.Blue, 0, 0, MaxSize.Width, MaxSize.Height);
        }


        /// <summary>
        /// MaxSize is read inside the State scope, before the SaveGraphics is disposed.
        /// </summary>
        public SizeF Block(System.Action block)
        {
            var outSize = new SizeF();
            using (State)
            {
                block();
                outSize = MaxSize;
            }
            return outSize;
        }

        /// <summary>
        /// Each delegate's size moves the cursor right by its width. The extent read inside the
        /// scope is returned, and the cursor is moved right by its width once the scope is closed.
        /// </summary>
        public SizeF Horz(params Func<Size>[] block)
        {
            var ms = new SizeF();
            using (State)
            {
                foreach (var b in block)
                {
                    MoveHorz(b());
                }
                ms = MaxSize;
            }
            MoveHorz(ms);
            return ms;
        }

        #region IDisposable Members

        public void Dispose()
        {
            // nothing to do here
        }

        #endregion

        /// <summary>
        /// When set, CheckVisibleIntern reports every run as visible.
        /// </summary>
        public bool RenderAll { get; set; }

        /// <summary>
        /// When set, DrawStringInt only measures and counts and draws nothing.
        /// </summary>
        public bool MeasureMode { get; set; }

        /// <summary>
        /// When false, runs are drawn plainly with no selection, caret or hit-test handling.
        /// </summary>
        public bool UseCharCounter { get; set; }

        /// <summary>
        /// Settable so a pass can start counting at a given character index.
        /// </summary>
        public int CharCounter { get { return m_CharCounter; } set { m_CharCounter = value; } }

        public Font DefaultFont { get { return m_DefaultFont; } }

        // Some convenient helper methods

        public float GetBaseLine(Font font)
        {
            // The FontInfo is disposed once the relative baseline has been read.
            using (var fi = new FontInfo(m_Graphics, font))
            {
                return fi.RelBaseline;     
            }
            
        }

        public float GetHeight(Font font)
        {
            using (var fi = new FontInfo(m_Graphics, font))
            {
                return fi.RelBottom;
            }

             
        }

        #region Graphics Creation / Destruction

        /// <summary>
        /// Each call creates a new bitmap and Graphics and stores them in the fields.
        /// </summary>
        public void CreateGraphics()
        {
            m_TempGraphicsBitmap = new Bitmap(2, 2);
            m_TempGraphicsBitmap.SetResolution(96, 96);
            m_TempGraphics = Graphics.FromImage(m_TempGraphicsBitmap);
        }

        /// <summary>
        /// The fields are set to null, so calling this again does nothing.
        /// </summary>
        public void DisposeGraphics()
        {
            if (m_TempGraphics != null)
            {
                m_TempGraphics.Dispose();
                m_TempGraphics = null;
            }
            if (m_TempGraphicsBitmap != null)
            {
                m_TempGraphicsBitmap.Dispose();
                m_TempGraphicsBitmap = null;
            }
        }
        #endregion

        internal FontInfo GetFontInfo(Font font)
        {
            return new FontInfo(m_Graphics, font);
        }

        #region nested types

        /// <summary>
        /// Clone copies Left and Length into a new instance.
        /// </summary>
        public class SelectionInfo: Range, ICloneable
        {
            public SelectionInfo() : this(0,0){ }
            public SelectionInfo(int start, int len) : base(start, len) { }

            public object Clone()
            {
                return new SelectionInfo(Left,Length);
            }
        }
        public class HitTestEventArgs : EventArgs
        {
            public int CharPosition;
            public RectangleF CharLocation;
            public HitTestEventArgs()
            {
                
            }
        }
        public class RectEventArgs : EventArgs
        {
            public RectangleF Rectangle;
            public RectEventArgs()
            {

            }
        }
        #endregion

        /// <summary>
        /// Stores the reference, so later changes made to si show up in the next render.
        /// </summary>
        public void SetSelection(SelectionInfo si)
        {
            m_SelectionInfo = si;
        }

        /// <summary>
        /// Ranges are relative to the run. With the counter at 10, len 5, and a selection with Left
        /// 12 and Right 20, intersectleft is 12 and intersectright is min(15,20) = 15, giving
        /// (0,2), (2,3), (5,0).
        /// </summary>
        private CharacterRange[] Clip(int len)
        {
            var s = new CharacterRange() { First = m_CharCounter, Length = len };
            {
                var intersectleft = Math.Max(s.First, m_SelectionInfo.Left);
                var intersectright = Math.Min(s.First+s.Length,m_SelectionInfo.Right);
                return new[]
                           {
                               new CharacterRange(s.First - m_CharCounter, intersectleft - s.First),
                               new CharacterRange(intersectleft-m_CharCounter, intersectright-intersectleft),
                               new CharacterRange(intersectright-m_CharCounter, (s.First+s.Length) - intersectright)
                           };
            }
        }

        /// <summary>
        /// Beyond the IsEmpty check, a selection whose Start and End are both 0 matches a run
        /// starting at counter 0. Otherwise both bounds are inclusive: a run covering 10 to 15
        /// still matches a selection whose Left is 15.
        /// </summary>
        private bool IsSel(int len)
        {
            var s = new CharacterRange() { First = m_CharCounter, Length = len };
            if (m_SelectionInfo.IsEmpty) return false;
            //empty Selection useful for templates
            if (m_SelectionInfo.Start == 0 && m_SelectionInfo.End == 0 && s.First == 0)
                return true;

            if (s.First + s.Length < m_SelectionInfo.Left) return false;
            if (s.First > m_SelectionInfo.Right) return false;

            return true;
        }

        /// <summary>
        /// The colour matrix keeps RGB unchanged and halves alpha; the image is drawn at the origin
        /// at its own pixel size.
        /// </summary>
        public static void DrawImagetransparent(Graphics gr, Image image)
        {
            //create the color matrix object
            var matrix = new System.Drawing.Imaging.ColorMatrix();

            //set the opacity
            matrix.Matrix00 =
                matrix.Matrix11 =
                matrix.Matrix22 =
                matrix.Matrix44 = 1.0f;
            matrix.Matrix33 = 0.5f;

            var imageAttribute = new System.Drawing.Imaging.ImageAttributes();
            imageAttribute.SetColorMatrix(matrix);

            //now draw the image
            gr.DrawImage(
                image,
                new Rectangle(0, 0, image.Width, image.Height),
                0, 0, image.Width, image.Height,
                GraphicsUnit.Pixel,
                imageAttribute);
        }
        /// <summary>
        /// Uses the horizontal resolution for both dimensions.
        /// </summary>
        public static float ConvertUnits(Graphics gr, float value, GraphicsUnit from_unit, GraphicsUnit to_unit)
        {
            return ConvertUnits(gr.DpiX, value, from_unit, to_unit);
        }

        /// <summary>
        /// Converts to pixels with dpi first, then from pixels to the target; units with no case
        /// pass through a stage unchanged. At 96 dpi, 72 points become 96 pixels and then 96 / (96
        /// / 25.4) = 25.4 millimetres.
        /// </summary>
        public static float ConvertUnits(float dpi, float value, GraphicsUnit from_unit, GraphicsUnit to_unit)
        {
            if (from_unit == to_unit)
                return value;

            switch (from_unit)
            {
                case GraphicsUnit.Document:
                    value *= dpi / 300.0f;
                    break;

                case GraphicsUnit.Inch:
                    value *= dpi;
                    break;

                case GraphicsUnit.Millimeter:
                    value *= dpi / 25.4f;
                    break;

                case GraphicsUnit.Point:
                    value *= dpi / 72.0f;
                    break;
            }

            switch (to_unit)
            {
                case GraphicsUnit.Document:
                    value /= (dpi / 300);
                    break;

                case GraphicsUnit.Inch:
                    value /= dpi;
                    break;

                case GraphicsUnit.Millimeter:
                    value /= dpi / 25.4f;
                    break;

                case GraphicsUnit.Point:
                    value /= dpi / 72;
                    break;
            }

            return value;
        }

        /// <summary>
        /// Each dimension is converted separately and truncated to an int by Size before it widens
        /// back to SizeF, so 10.9 becomes 10.
        /// </summary>
        public static SizeF ConvertUnits(Graphics gr, SizeF value, GraphicsUnit from_unit, GraphicsUnit to_unit)
        {
            var size = new Size
                           {
                               Width = (int)ConvertUnits(gr, value.Width, from_unit, to_unit),
                               Height = (int)ConvertUnits(gr, value.Height, from_unit, to_unit)
                           };

            return size;
        }
    }
}

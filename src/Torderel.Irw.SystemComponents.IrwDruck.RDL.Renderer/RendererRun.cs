/*
 * Holds one piece of text with font family, size and style, and caches a RunBase built from them.
 * Every setter calls Invalidate, which disposes the cache; the next Prepare rebuilds it with the
 * renderer's font and sets Size from the measured width and line height. The metric properties and
 * the drawing and range helpers all read that cache, so they need a Prepare after the last change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    public class RendererRun : RendererObject
    {
        string m_Text;
        string m_FontFamily;
        float m_SizeInMM;
        FontStyle m_Style;

        RunBase m_Run;

        public RendererRun()
        {
            m_Text = string.Empty;
            m_FontFamily = "Arial";
            // The default is 10 points in millimetres, 2.83464567 being points per millimetre:
            // about 3.53 mm.
            m_SizeInMM = 10 / 2.83464567F;
            m_Style = FontStyle.Regular;
        }

        public string Text { 
            get{
                return m_Text;
            }
            set
            {
                m_Text = value;
                Invalidate();
            }
        }
        public string FontFamily {
            get
            {
                return m_FontFamily;
            }
            set
            {
                m_FontFamily = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Only millimetres are stored: setting 12 points stores 12 × 0.35277778 ≈ 4.23 mm, and the
        /// assignment goes through SizeInMM so the cache is invalidated.
        /// </summary>
        public float SizeInPoint
        {
            get
            {
                return SizeInMM * 2.83464567F;
            }
            set
            {
                SizeInMM = value * 0.35277778F;
            }
        }
        public float SizeInMM
        {
            get
            {
                return m_SizeInMM;
            }
            set
            {
                m_SizeInMM = value;
                Invalidate();
            }
        }

        public FontStyle Style
        {
            get { return m_Style; }
            set
            {
                m_Style = value;
                Invalidate();
            }
        }
        /// <summary>
        /// These read the cached font and need a Prepare since the last Invalidate.
        /// </summary>
        public float Ascent { get { return m_Run.Font.Ascent; } }
        public float Height { get { return m_Run.Font.Height; } }
        public float LineSpacing { get { return m_Run.Font.LineSpacing; } }

        internal float xxxGetAscent(Renderer renderer)
        {
            var f = renderer.GetFont(FontFamily, SizeInMM, m_Style);
            var erg = f.Ascent;
            return erg;
        }
        
        /// <summary>
        /// The reference is null after the first call, so a repeated call does nothing more.
        /// </summary>
        public override void Invalidate()
        {
            if (m_Run != null)
            {
                m_Run.Dispose();
            }
            m_Run= null;
        }

        public override void Prepare(Renderer renderer, System.Drawing.PointF location, System.Drawing.SizeF maxsize)
        {
            // A run that is already prepared is not measured again, even for a new location or
            // maxsize.
            if (m_Run == null)
            {
                m_Run = new RunBase();
                m_Run.Font = renderer.GetFont(FontFamily, SizeInMM, Style);
                m_Run.Text = Text;

                // With empty text, Size is set to zero, so an
                // empty run takes no width.
                if (Text.Length > 0)
                {
                    // A full-range draw (start 0, length -1) on the device comes before TextWidth
                    // and LineHeight are read for Size.
                    m_Run.Draw(renderer.RendererDevice, new System.Drawing.RectangleF(location, maxsize), 0, -1);
                    Size = new System.Drawing.SizeF(m_Run.TextWidth, m_Run.LineHeight);
                }
                else
                {
                    Size = System.Drawing.SizeF.Empty;
                }
            }
        }

        internal void  Draw(Renderer renderer, PointF location, CharacterRange range)
        {
            // Draws only the given character range, in a box of the run's full Size.
            m_Run.Draw(renderer.RendererDevice, new System.Drawing.RectangleF(location, Size), range.First, range.Length);
        }
        public override void Draw(Renderer renderer, System.Drawing.PointF location, System.Drawing.SizeF maxsize)
        {
            m_Run.Draw(renderer.RendererDevice, new System.Drawing.RectangleF(location, maxsize),0,-1);
            // The counter grows by the whole text length, as DoLines does for each part.
            renderer.CurrentCharPos += Text.Length;
        }
        public override bool HitTest(Renderer renderer, PointF location, SizeF maxsize, PointF hittestpoint, HitTestAction action)
        {
            // Never reports a hit, but advances the counter just as Draw does.
            renderer.CurrentCharPos += Text.Length;
            return false;
        }
        public IEnumerable<Tuple<int,float>> GetSoftBreakPositions()
        {
            return m_Run.GetSoftBreakPositions();
        }
        internal int GetCharPosition(int startcp, float position)
        {
            return m_Run.GetCharPosition(startcp, position);
        }
        internal Tuple<float,float> GetRange(int startcp, int len)
        {
            return m_Run.GetRange(startcp, len);
        }
        internal Tuple<int,float> GetSoftBreakBeforePosition(int startcp, float position)
        {
            return m_Run.GetSoftBreakBeforePosition( startcp, position );
        }
        public override string ToString()
        {
            return string.Format("RendererRun: {0} {1} {2}", Text, FontFamily, Style);
        }

    }
}

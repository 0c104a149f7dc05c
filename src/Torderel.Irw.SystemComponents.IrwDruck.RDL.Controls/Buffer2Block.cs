/*
 * Builds a list of Paragraph objects from the calls a TexteditBuffer parser makes. Text and
 * FixedText add runs in the current font to the open paragraph, and BlockStart, BlockEnd and End
 * close that paragraph into Paragraphs. The open paragraph is held in m_CurrentBlock, and text
 * that arrives with none open opens one first. Padding and HangingIndent are copied onto a
 * paragraph only when it is closed, so the values at closing time are the ones that count. Begin
 * resets the font settings and empties the list before a new parse.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    public class Buffer2Block : TexteditBuffer.ParserInterface
    {
        private FontStyle m_FontStyle = FontStyle.Regular;
        /// <summary>
        /// Font size is kept in millimetres. Text and FixedText turn it back into points for each
        /// run, so the default comes back as 10 points.
        /// </summary>
        private float m_FontSize = new RDLSize("10pt").ToMM();
        private string m_FontFamily = "Arial";
        private PaddingF m_Padding = new PaddingF();
        /// <summary>
        /// The paragraph being filled. It is null between blocks.
        /// </summary>
        private Paragraph m_CurrentBlock = null;
        private List<Paragraph> m_Paragraphs = new List<Paragraph>();

        public System.Drawing.FontStyle FontStyle { get { return m_FontStyle; } set { m_FontStyle = value; } }
        public float FontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public string FontFamily { get { return m_FontFamily; } set { m_FontFamily = value; } }
        public PaddingF Padding { 
            get { return m_Padding; } 
            set 
            { 
                m_Padding = value;
                // Keeps the open paragraph in step, since BlockStart sets Padding right after
                // opening one.
                if (m_CurrentBlock != null)
                    m_CurrentBlock.Padding = value;
            } 
        }
        public TexteditBuffer.TextAlignment Alignment
        {
            get
            {
                // With no open paragraph the getter reports Left. StringAlignment.Near and any
                // other value also map to Left.
                if (m_CurrentBlock == null)
                    return TexteditBuffer.TextAlignment.Left;
                switch (m_CurrentBlock.HorizontalAlignment)
                {
                    case StringAlignment.Far:
                        return TexteditBuffer.TextAlignment.Right;
                    case StringAlignment.Center:
                        return TexteditBuffer.TextAlignment.Center;
                    default:
                        return TexteditBuffer.TextAlignment.Left;
                }
            }
            set
            {
                // Writes straight to the open paragraph, so a block must be open when this is set.
                switch (value)
                {
                    case TexteditBuffer.TextAlignment.Right:
                        m_CurrentBlock.HorizontalAlignment = StringAlignment.Far; break;
                    case TexteditBuffer.TextAlignment.Center:
                        m_CurrentBlock.HorizontalAlignment = StringAlignment.Center; break;
                    default:
                        m_CurrentBlock.HorizontalAlignment = StringAlignment.Near; break;
                }
            }
        }
        public TexteditBuffer.BlockFloat Float { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public float LineHeight { get; set; }
        public float HangingIndent { get; set; }

        public void Text(string text, object id)
        {
            if (m_CurrentBlock == null)
                BlockStart();
            // Each '\n' ends a paragraph. "a\nb" puts run "a" into the open paragraph, closes it
            // into the list, and puts "b" into a new paragraph that stays open. The new paragraphs
            // come from JustBlockStart, so they keep the current Padding, LineHeight and
            // HangingIndent.
            string[] paragraphs = text.Split('\n');
            bool first = true;
            foreach (string par in paragraphs)
            {
                if (!first)
                    JustBlockStart();
                first = false;
                float fontpointsize = Renderer.Renderer.MeasurementRenderer.ConvertUnits(m_FontSize, GraphicsUnit.Millimeter, GraphicsUnit.Point);
                Color c = ForeColor;
                // An empty colour leaves the paragraph's colour as it was. A set colour goes to
                // the whole paragraph, not to the run being added.
                if (!c.IsEmpty)
                    m_CurrentBlock.ForeColor = ForeColor;
                if (!BackColor.IsEmpty)
                    m_CurrentBlock.BackColor = BackColor;
                m_CurrentBlock.Add(par, FontFamily, fontpointsize, m_FontStyle);
            }
        }

        public void FixedText(string text, string alternativetext, object id)
        {
            if (m_CurrentBlock == null)
                BlockStart();
            float fontpointsize = Renderer.Renderer.MeasurementRenderer.ConvertUnits(m_FontSize, GraphicsUnit.Millimeter, GraphicsUnit.Point);
            Color c = ForeColor;
            if (!c.IsEmpty)
                m_CurrentBlock.ForeColor = ForeColor;
            if (!BackColor.IsEmpty)
                m_CurrentBlock.BackColor = BackColor;
            // The alternative text replaces the text unless it is null or empty.
            string t = string.IsNullOrEmpty(alternativetext) ? text : alternativetext;
            m_CurrentBlock.AddFixed(t, FontFamily, fontpointsize, m_FontStyle);
        }

        /// <summary>
        /// Opens a new paragraph after closing any open one, without resetting the block settings
        /// that BlockStart resets.
        /// </summary>
        private void JustBlockStart()
        {
            if (m_CurrentBlock != null)
                BlockEnd();
            m_CurrentBlock = new Paragraph();
        }

        public void BlockStart()
        {
            JustBlockStart();
            // Resetting Padding goes through the setter, so it also reaches the paragraph just
            // opened.
            LineHeight = 0;
            Padding = new PaddingF();
            HangingIndent = 0;
        }

        /// <summary>
        /// Copies the block settings onto the paragraph before adding it to the list. A second call
        /// with nothing open does nothing.
        /// </summary>
        public void BlockEnd()
        {
            if (m_CurrentBlock == null)
                return;
            m_CurrentBlock.Padding = Padding;
            m_CurrentBlock.HangingIndent = HangingIndent;
            m_Paragraphs.Add(m_CurrentBlock);
            m_CurrentBlock = null;
        }

        /// <summary>
        /// ForeColor, BackColor, LineHeight, HangingIndent and Float keep their values across a new
        /// parse.
        /// </summary>
        public void Begin()
        {
            m_FontStyle = FontStyle.Regular;
            m_FontSize = new RDLSize("10pt").ToMM();
            m_FontFamily = "Arial";
            m_Padding = new PaddingF();
            m_CurrentBlock = null;
            m_Paragraphs.Clear();
        }

        /// <summary>
        /// Closes the last paragraph the same way BlockEnd does, so text without a closing BlockEnd
        /// still reaches Paragraphs.
        /// </summary>
        public void End()
        {
            if (m_CurrentBlock != null)
            {
                m_CurrentBlock.Padding = Padding;
                m_CurrentBlock.HangingIndent = HangingIndent;
                m_Paragraphs.Add(m_CurrentBlock);
                m_CurrentBlock = null;
            }
        }

        /// <summary>
        /// The same list is reused, so a caller holding it sees it emptied by the next Begin.
        /// </summary>
        public List<Paragraph> Paragraphs { get { return m_Paragraphs; } }
    }
}

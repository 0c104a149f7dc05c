/*
 * Turns parser calls into consecutive character ranges and reports each one through the TextRange
 * callback. It passes itself as the sender, so the callback can read the current font settings.
 * m_TextPosition counts characters from Begin. A fixed field counts as one character, and each
 * block end counts as one newline.
 */
using System;
using System.Drawing;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    public class Buffer2Font  : TexteditBuffer.ParserInterface
    {
        private FontStyle m_FontStyle;
        private float m_FontSize = new RDLSize("10pt").ToMM();
        private string m_FontFamily;
        private PaddingF m_Padding = new PaddingF();
        private int m_TextPosition = 0;

        /// <summary>
        /// Must be assigned before Text, FixedText or BlockEnd is called, since it is invoked
        /// directly.
        /// </summary>
        public Action<Buffer2Font, string, Range> TextRange;

        public Buffer2Font()
        {
        }

        public FontStyle FontStyle
        {
            get
            {
                return m_FontStyle;
            }

            set
            {
                m_FontStyle = value;
            }
        }

        public float FontSize
        {
            get
            {
                return m_FontSize;
            }

            set
            {
                m_FontSize = value;
            }
        }

        public string FontFamily
        {
            get
            {
                return m_FontFamily;
            }

            set
            {
                m_FontFamily = value;
            }
        }

        public PaddingF Padding
        {
            get
            {
                return m_Padding;
            }

            set
            {
                m_Padding = value;
            }
        }

        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public float LineHeight { get; set; }
        public float HangingIndent { get; set; }
        public int TextPosition { get { return m_TextPosition; } set { m_TextPosition = value; } }

        public void Text(string text, object id)
        {
            // Example: after Begin, Text("ab"), BlockEnd and Text("c") report the ranges (0, 2),
            // then (2, 1) for "\n", then (3, 1).
            int newtextposition = m_TextPosition + text.Length;
            TextRange.Invoke(this, text, new Range(m_TextPosition, text.Length));
            m_TextPosition = newtextposition;
        }
        public void FixedText(string text, string alternativetext, object id)
        {
            // A fixed field always takes up the single placeholder character "_", whatever its
            // text or alternative text.
            Text("_", id);
        }

        public void BlockStart()
        {
           
        }

        public void BlockEnd()
        {
            // The block end takes up one position, reported as a newline of length 1.
            int newtextposition = m_TextPosition + 1;
            TextRange.Invoke(this, "\n", new Range(m_TextPosition, 1));
            m_TextPosition = newtextposition;
        }

        public void Begin()
        {
            // Only the position is reset. Font settings and colours stay as they were.
            m_TextPosition = 0;
        }

        public void End()
        {
           
        }
        #region Block only

        /// <summary>
        /// Alignment and Float are only stored. Nothing in this class reads them.
        /// </summary>
        public TexteditBuffer.TextAlignment Alignment { get;set;}
        public TexteditBuffer.BlockFloat Float { get; set; }
        #endregion
    }
}

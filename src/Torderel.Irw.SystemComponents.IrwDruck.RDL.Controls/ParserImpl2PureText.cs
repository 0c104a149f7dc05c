/*
 * Builds a plain-text string from parser callbacks. Begin must be called first because it creates
 * the StringBuilder, then Text and FixedText append content and ToString returns what has been
 * collected. Blocks after the first are separated by a single '\n'.
 */
using System.Linq;
using System.Text;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using System.Drawing;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    /// <summary>
    /// TexteditBufferParserImpl2PureText works as a building module to support ToPureText method
    /// </summary>
    internal class ParserImpl2PureText : TexteditBuffer.ParserInterface
    {
        StringBuilder m_sb;
        /// <summary>
        /// Stays 0 until the first BlockEnd and is never reset, so no newline is written before the
        /// first block.
        /// </summary>
        int m_pstate;
        public bool FixedTextReplaceByAlternativeText { get; set; }
        public char FixedTextReplaceByChar { get; set; }


        public FontStyle FontStyle { get; set; }
        public float FontSize { get; set; }
        public string FontFamily { get; set; }
        public PaddingF Padding { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public float LineHeight { get; set; }
        public float HangingIndent { get; set; }
        public TexteditBuffer.TextAlignment Alignment { get; set; }
        public TexteditBuffer.BlockFloat Float { get; set; }
        // methods
        public void Text( string text, object id )
        {
            m_sb.Append( text );
        }

        public void FixedText( string text, string alternativetext, object id )
        {
            // A non-zero replacement char takes priority over alternative text. For example, 'X'
            // turns any fixed text into a single X.
            if( this.FixedTextReplaceByChar > 0 )
            {
                m_sb.Append( this.FixedTextReplaceByChar );
                return;
            }

            if( this.FixedTextReplaceByAlternativeText )
            {
                m_sb.Append( alternativetext );
                return;
            }

            m_sb.Append( text );
        }

        public void BlockStart()
        {
            if( m_pstate == 1 )
                m_sb.Append( '\n' );
            Padding = new PaddingF();
        }

        public void BlockEnd()
        {
            m_pstate = 1;
        }

        public void Begin()
        {
            // Calling Begin again discards all earlier text.
            m_sb = new StringBuilder();
            Padding = new PaddingF();
        }

        public void End()
        {
        }

        // standard stuff

        public override string ToString()
        {
            return m_sb.ToString();
        }
    }
}

/*
 * Records each parser call and each property set as an entry of the form "Name: value; " in a
 * StringBuilder, which ToString returns. Begin and BlockStart raise the indent level, and End and
 * BlockEnd lower it, so with Indent set nested blocks show as deeper indentation. NewLine puts
 * each entry on its own line. Begin clears earlier output, so the text covers one parse.
 * LineHeight and HangingIndent are stored without being recorded.
 */
using System.Text;
using System.Drawing;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    public class Buffer2String : TexteditBuffer.ParserInterface
    {
        /// <summary>
        /// The indent-level, it is increased by one by each AppendIn and decreased by one by each AppendOut
        /// </summary>
        private int m_Indentcount;
        /// <summary>
        /// The text being build
        /// </summary>
        private StringBuilder m_Text = new StringBuilder();

        private FontStyle m_FontStyle;
        private float m_FontSize;
        private string m_FontFamily;
        private PaddingF m_Padding = new PaddingF();
        private Color m_ForeColor;
        private Color m_BackColor;
        private TexteditBuffer.TextAlignment m_Alignment;
        private TexteditBuffer.BlockFloat m_Float;

        /// <summary>
        /// TRUE, if lines should be indented according to the indent-level,
        /// FALSE otherwise
        /// </summary>
        public bool Indent { get; set; }
        /// <summary>
        /// TRUE, if lines should end with a LF,
        /// FALSE, if lines are appended on the same line.
        /// </summary>
        public bool NewLine { get; set; }

        private void Append(string format, string function, object text)
        {
            // Two spaces per level. With Indent and NewLine set, Begin, BlockStart and Text("x")
            // give "Begin: ; ", "  BlockStart: ; " and "    Text: x; " on three lines.
            string blank = Indent ? new string(' ', m_Indentcount * 2) : string.Empty;
            // The value goes in as a format argument, so braces inside it are written as they are.
            // Only the format string carries placeholders.
            m_Text.AppendFormat(blank + format + "; ", function, text);
            if (NewLine)
                m_Text.AppendLine();
        }

        private void Append(string function, object text)
        {
            Append("{0}: {1}", function, text);
        }

        /// <summary>
        /// Increases indent-level by 1
        /// </summary>
        private void AppendIn(string function, object text)
        {
            // The entry is written at the old level and the level is raised afterwards, so the
            // entries inside the block are indented one level deeper than their opener.
            Append("{0}: {1}", function, text);
            ++m_Indentcount;
        }
        /// <summary>
        /// Decreased indent-level by 1
        /// </summary>
        private void AppendOut(string function, object text)
        {
            // The level is lowered first, so the closing entry lines up with its opening entry.
            --m_Indentcount;
            Append("{0}: {1}", function, text);
        }

        public void Text(string text, object id)
        {
            Append("Text", text);
        }

        public void FixedText(string text, string alternativetext, object id)
        {
            // Both texts are logged, as "text (alternativetext)", whether or not the alternative
            // is empty.
            Append("FixedText", text + " (" + alternativetext + ")");
        }

        public void BlockStart()
        {
            AppendIn("BlockStart", "");
        }

        public void BlockEnd()
        {
            AppendOut("BlockEnd", "");
        }

        public void Begin()
        {
            // Earlier output is dropped before the Begin entry is written.
            Clear();
            AppendIn("Begin", "");
        }

        public void End()
        {
            AppendOut("End", "");
        }

        public FontStyle FontStyle
        {
            get
            {
                return m_FontStyle;
            }

            set
            {
                // Every set is recorded, even when the value is unchanged. The same holds for each
                // logging setter below.
                m_FontStyle = value;
                Append("FontStyle", m_FontStyle);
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
                Append("FontSize", m_FontSize);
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
                Append("FontFamily", m_FontFamily);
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
                Append("Padding", m_Padding);
            }
        }

        public Color ForeColor
        {
            get
            {
                return m_ForeColor;
            }

            set
            {
                m_ForeColor = value;
                Append("ForeColor", m_ForeColor);
            }
        }

        public Color BackColor
        {
            get
            {
                return m_BackColor;
            }

            set
            {
                m_BackColor = value;
                Append("BackColor", m_BackColor);
            }
        }

        public float LineHeight { get; set; }
        public float HangingIndent { get; set; }

        /// <summary>
        /// Returns everything recorded since the last Begin or Clear.
        /// </summary>
        public override string ToString()
        {
            return m_Text.ToString();
        }

        public TexteditBuffer.TextAlignment Alignment
        {
            get
            {
                return m_Alignment;
            }

            set
            {
                m_Alignment = value;
                Append("Alignment", m_Alignment);
            }
        }

        public TexteditBuffer.BlockFloat Float
        {
            get
            {
                return m_Float;
            }

            set
            {
                m_Float = value;
                Append("Float", m_Float);
            }
        }

        /// <summary>
        /// Empties the recorded text only. The stored property values stay.
        /// </summary>
        public void Clear()
        {
            m_Text.Clear();
        }
    }
}

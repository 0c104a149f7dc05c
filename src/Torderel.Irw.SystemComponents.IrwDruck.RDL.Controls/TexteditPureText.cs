/*
 * Keeps a plain string as an edit buffer: edits rebuild the string, Parse reports it line by line
 * without any styling, style changes are ignored and drawers are not supported.
 */
using System;
using System.Collections.Generic;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    public class TexteditPureText : TexteditBuffer
    {
        /// <summary>
        /// Strings are immutable, so every edit replaces this field with a new string.
        /// </summary>
        private string m_Text;

        public static TexteditBuffer Create(string str)
        {
            return new TexteditPureText(str);
        }

        public TexteditPureText(string text)
        {
            m_Text = text;
        }



        /// <summary>
        /// Insert and Remove throw ArgumentOutOfRangeException when pos or pos+len lies outside the
        /// text, so positions must stay within 0 to Length.
        /// </summary>
        protected override void InsertText(int pos, string text)
        {
            m_Text = m_Text.Insert(pos, text);
        }

        protected override void InsertTextPure(int pos, string text)
        {
            InsertText(pos, text);
        }

        /// <summary>
        /// A newline is stored as a plain "\n", which Parse later treats as a line end.
        /// </summary>
        protected override void InsertNewline(int pos)
        {
            m_Text = m_Text.Insert(pos, "\n");
        }

        protected override void DeleteText(int pos, int len)
        {
            m_Text = m_Text.Remove(pos, len);
        }

        public override DrawerVert CreateDrawer()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Each '\n' ends a block numbered from 0; text after the last newline is reported only if
        /// it is not empty: "ab\ncd" gives "ab" (0) and "cd" (1), "ab\n" only "ab" (0), and "\n\n"
        /// two empty blocks. Characters such as '\r' stay in the line text.
        /// </summary>
        public override void Parse(ParserInterface parserinterface)
        {
            int iLineCount = 0;
            int iLineLength = 0;
            using (new TimerHelper("TexteditPureText Parse"))
            {
                parserinterface.Begin();
                string s = String.Empty;
                foreach (char ch in m_Text)
                {
                    if (ch == '\n')
                    {
                        parserinterface.BlockStart();
                        parserinterface.Text(s, iLineCount++);
                        s = String.Empty;
                        parserinterface.BlockEnd();
                        iLineLength = 0;
                    }
                    else
                    {
                        // iLineLength only flags that the current line has a character; it is not
                        // a count.
                        iLineLength = 1;
                        s += ch;
                    }
                }
                if (iLineLength >= 1)
                {
                    parserinterface.BlockStart();
                    parserinterface.Text(s, iLineCount++);
                    parserinterface.BlockEnd();
                }
                parserinterface.End();
            }
        }

        /// <summary>
        /// Reports the whole text, newlines included, as one block with index 1.
        /// </summary>
        public void Parse1(ParserInterface parserinterface)
        {
            using (new TimerHelper("TexteditPureText Parse"))
            {
                parserinterface.Begin();
                parserinterface.BlockStart();
                parserinterface.Text(m_Text, 1);
                parserinterface.BlockEnd();
                parserinterface.End();
            }
        }

        public override void SetStyle(int left, int length, string prop, string val)
        {
            // Zeichenstil kann nie gesetzt werden, diese Funktion kann hier daher ignoriert werden!
        }

        /// <summary>
        /// The copy gets the same string, and since strings are immutable, later edits to either
        /// buffer do not affect the other.
        /// </summary>
        public override object Clone()
        {
            return new TexteditPureText(m_Text);
        }
    }
}

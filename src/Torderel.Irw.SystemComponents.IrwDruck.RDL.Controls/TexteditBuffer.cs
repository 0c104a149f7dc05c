/*
 * Abstract editable text buffer: subclasses store and edit the text, and this class derives word
 * and line navigation from a flattened character view of it. That view comes from running Parse
 * with a ParserImpl2PureText and reading its ToString result, so every position refers to it and
 * every query reparses the whole buffer. m_Toker splits the view into tokens of letters and
 * digits, of other characters, and of single newlines. The navigation methods add up token lengths
 * forward from a position or backward over the reversed prefix. Parse also drives other
 * ParserInterface receivers, such as a renderer builder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    public abstract class TexteditBuffer : ICloneable
    {
        // Hilfsmethoden für die normalen Textoperationen
        protected abstract void InsertText(int pos, String text);
        protected abstract void InsertNewline(int pos);
        protected abstract void InsertTextPure(int pos, String text);
        protected abstract void DeleteText(int pos, int len);

        // Factory
        public abstract DrawerVert CreateDrawer();


        // Parser
        public abstract void Parse(ParserInterface parserinterface);
        public abstract void SetStyle(int left, int length, string prop, string val);

        public abstract object Clone();

        /// <summary>
        /// Sets FixedTextReplaceByAlternativeText on the collector and returns at most count
        /// characters starting at pos.
        /// </summary>
        public virtual IEnumerable<char> GetPureTextFromWithAlternativeText(int pos, int count) 
        {
            var purebuffer = new ParserImpl2PureText();
            purebuffer.FixedTextReplaceByAlternativeText = true;
            Parse(purebuffer);
            return purebuffer.ToString().Skip(pos).Take(count);
        }

        public virtual IEnumerable<char> GetPureTextFrom(int pos)
        {
            var purebuffer = new ParserImpl2PureText();
            // Fixed text is replaced by the character set here; this is the view that
            // GetTextLength and all navigation methods use.
            purebuffer.FixedTextReplaceByChar = '\u4752';
            Parse(purebuffer);
            return purebuffer.ToString().Skip(pos); 
        }

        /// <summary>
        /// The first pos characters in reverse order, so tokenizing them walks backwards from pos;
        /// a pos past the end reverses the whole text.
        /// </summary>
        public virtual IEnumerable<char> GetPureTextFromReverse(int pos)
        {
                return GetPureTextFrom(0).Take(pos).Reverse();
        }

        /// <summary>
        /// Returns the inclusive bounds of the word at pos. In "hello world", pos 2 gives a forward
        /// run "llo" (3) and a backward run "he" (2), so the result is (0, 4). At pos 5, the space,
        /// the forward run is 0 and the backward run is 5, so the word just before the cursor, (0,
        /// 4), is returned.
        /// </summary>
        public virtual Tuple<int, int> WordFromPos(int pos, bool nextword = false)
        {
            var p = GetPureTextFrom(pos);
            pos = Math.Min(pos,GetTextLength());
            int m = p.Tokenize(m_Toker).TakeWhile(t => t.Type == CharTypeEnum.Word).Sum(t => t.Count);

            var prev = GetPureTextFromReverse(pos);
            var u = prev.Tokenize(m_Toker).TakeWhile(t => t.Type == CharTypeEnum.Word).ToArray();
            int l = u.Sum(t => t.Count);

            return new Tuple<int, int>(pos - l, pos + m - 1);

        }

        /// <summary>
        /// Returns where the first word begins after a non-word token. In "ab cd" at pos 0, the
        /// tokens are "ab" (2) and " " (1), then the word "cd" starts at 3. With no later word it
        /// returns the end; at the end, where no tokens remain, it returns GetTextLength.
        /// </summary>
        public virtual int NextWord(int pos)
        {

            var p = GetPureTextFrom(pos);

            pos = Math.Min(pos, GetTextLength());


            int l = 0;
            bool s = false;

            foreach (var t in p.Tokenize(m_Toker))
            {
                if (s && t.Type == CharTypeEnum.Word)
                {
                    return pos + l;
                }
                s = t.Type != CharTypeEnum.Word;
                l += t.Count;
            }
            if (l == 0)
            {
                return GetTextLength();
            }
            return pos + l;
        }


        /// <summary>
        /// Returns the first non-word position at or after pos. In "ab cd", pos 0 gives 2, and pos
        /// 2 gives 2 at once because a non-word token comes first. At the end it returns
        /// GetTextLength.
        /// </summary>
        public virtual int EndWord(int pos)
        {

            var p = GetPureTextFrom(pos);
            pos = Math.Min(pos, GetTextLength());

            int l = 0;
            bool s = true;

            foreach (var t in p.Tokenize(m_Toker))
            {
                if (s && t.Type != CharTypeEnum.Word)
                {
                    return pos + l;
                }
                s = t.Type == CharTypeEnum.Word;

                l += t.Count;
            }
            if (l == 0)
            {
                return GetTextLength();
            }
            return pos + l;
        }


        /// <summary>
        /// Walks back over word tokens to the nearest non-word character. In "ab cd" at pos 4, the
        /// reversed prefix "c ba" yields the word "c" (1), so the result is 3.
        /// </summary>
        public virtual int StartWord(int pos)
        {
            var p = GetPureTextFromReverse(pos);
            pos = Math.Min(pos, GetTextLength());
            int l = 0;
            foreach (var t in p.Tokenize(m_Toker))
            {
                if (t.Type != CharTypeEnum.Word)
                {
                    return pos - l;
                }
                l += t.Count;
            }

            // No non-word character before pos, so the word starts at the beginning of the text.
            return 0;
        }

        /// <summary>
        /// Returns the start of the word ending before pos, that is, where a backward word token
        /// meets a non-word token. In "ab cd", pos 5 gives 3, while pos 3 reaches the start of the
        /// text and gives 0.
        /// </summary>
        public virtual int PrevWord(int pos)
        {
            var p = GetPureTextFromReverse(pos);
            pos = Math.Min(pos, GetTextLength());

            int l = 0;
            bool s = false;
            foreach (var t in p.Tokenize(m_Toker))
            {
                if (s && t.Type != CharTypeEnum.Word)
                {
                     return pos - l;
                }
                s = t.Type == CharTypeEnum.Word;
                l += t.Count;
            }

            return 0;
        }


        private static readonly Func<char, bool> IsWord = c => Char.IsLetterOrDigit(c);
        private static readonly Func<char, bool> IsWhiteSpace = c => c != '\n' && Char.IsWhiteSpace(c);
        private static readonly Func<char, bool> IsNL = c => c == '\n';

        /// <summary>
        /// Letters and digits are Word, '\n' is NL, and everything else, punctuation included, is
        /// WhiteSpace.
        /// </summary>
        private static readonly Func<char, CharTypeEnum> CharType = c =>
            IsWord(c) ? CharTypeEnum.Word : IsNL(c) ? CharTypeEnum.NL : CharTypeEnum.WhiteSpace;

        /// <summary>
        /// Extends the previous token while the type stays the same; a change of type or any '\n'
        /// starts a new token, so each newline is a token with Count 1. "ab, c\n\n" gives Word
        /// "ab", WhiteSpace ", ", Word "c", NL and NL.
        /// </summary>
        private static readonly Func<char, Token, Token> m_Toker = (c, to) =>
        {
            var ctype = CharType(c);
            if (to == null || to.Type != ctype || ctype == CharTypeEnum.NL)
            {
                to = new Token();
            }
            to.Type = ctype;
            to.Text += c;
            to.Count++;
            return to;
        };


        public class Token
        {
            public Token()
            {
                Text = String.Empty;
            }
            public Int32 Count { get; set; }
            public String Text { get; set; }
            public CharTypeEnum Type { get; set; }
            public override string ToString()
            {
                return String.Format("Type:{0} Count:{1} Text:'{2}'", Type, Count, Text);
            }
        }

        public interface ParserInterface
        {
            void Text(string text, object id);
            void FixedText(string text, string alternativetext,object id);
            void BlockStart();
            void BlockEnd();

            FontStyle FontStyle { get; set; }
            float FontSize { get; set; }
            String FontFamily { get; set; }
            void Begin();
            void End();

            PaddingF Padding { get; set; }
            TextAlignment Alignment { get; set; }
            BlockFloat Float { get; set; }
            Color ForeColor { get; set; }
            Color BackColor { get; set; }
            /// <summary>
            /// Höhe zwischen den Zeilen
            /// </summary>
            float LineHeight { get; set; }

            /// <summary>
            /// Der erste Zeile
            /// </summary>
            float HangingIndent { get; set; }



        }

        protected TexteditBuffer()
        {
        }
        public enum CharTypeEnum { nix, WhiteSpace, Word, NL }
        public enum TextAlignment { Left, Center, Right, Justify, Start, End }
        public enum BlockFloat { None, Left, Right }

        public virtual IEnumerable<char> GetPureText()
        {
            return GetPureTextFrom(0);
        }

        public virtual IEnumerable<Char> GetWholeText()
        {
            return GetPureTextFrom(0);
        }

        /// <summary>
        /// Each length call parses the whole buffer again.
        /// </summary>
        public virtual Int32 GetWholeTextLength()
        {
            return GetWholeText().Count();
        }
        public virtual Int32 GetTextLength()
        {
            return GetPureText().Count();
        }

        /// <summary>
        /// Finds the previous, current and next line around pos by counting newlines forward and
        /// backward from it.
        /// </summary>
        public virtual Tuple<int, int, int, int, int, int> LineFromPos(int pos, out string linestring)
        {
            linestring = String.Empty;

            int i = 0;
            int hstart = -1;
            int hend = -1;

            int vstart = -1;
            int vend = -1;

            var _left = GetPureTextFrom(pos);

            int l = GetTextLength();

            // A pos beyond the text returns the text length in all six slots.
            if (pos > l)
            {
                return new Tuple<int, int, int, int, int, int>(l, l, l, l, l, l);
            }


            foreach (var t in _left.Tokenize(m_Toker))
            {
                if (t.Type == CharTypeEnum.NL)
                {
                    if (vstart == -1)
                    {
                        vstart = pos + i;//Beginn der nächsten Zeile
                    }
                    else
                    {
                        vend = pos + i;//Ende der nächsten Zeile
                        break;
                    }
                }
          
                    i += t.Count;
                
            }

            // With no newline after pos, the current line ends at the last index, so the next line
            // starts at the text length.
            if (vstart == -1)
            {
                vstart = GetTextLength() - 1;
            }

            if (vend == -1)
            {
                vend = GetTextLength()-1;
            }


            var _right = GetPureTextFromReverse(pos);
            i = 0;

            foreach (var t in _right.Tokenize(m_Toker))
            {
                if (t.Type == CharTypeEnum.NL)
                {
                    if (hstart == -1)
                    {
                        // t.Count is 1 for a newline, so this is the index of the newline just
                        // before pos.
                        hstart = pos - i - t.Count;//Beginn der Zeile vor pos
                    }
                    else
                    {
                        hend = pos - i - t.Count;//Ende der Zeile vor pos
                        break;
                    }
                }
                    i += t.Count;
                
            }

            // Returns: start of previous line, its ending newline, start of current line, its
            // ending newline, start of next line, end of next line. For "ab\ncd\nef" at pos 4 this
            // is (0, 2, 3, 5, 6, 7); a missing earlier newline leaves -1, so a start becomes 0.
            return new Tuple<int, int, int, int, int, int>(hend + 1, hstart, hstart + 1, vstart, vstart + 1, vend);

        }

        public virtual Tuple<int, int, int, int, int, int> LineFromPos(int pos)
        {
            var s = string.Empty;
            return LineFromPos(pos, out s);
        }

        /// <summary>
        /// Inserts text as a sequence of InsertText and InsertNewline calls, advancing the position
        /// by each piece's length and one per newline. "ab\ncd" at 10 gives InsertText(10,"ab"),
        /// InsertNewline(12), InsertText(13,"cd"). Empty pieces, as in "\n\n", are still passed to
        /// InsertText.
        /// </summary>
        public void Insert(int pos, string text)
        {
            if (text == "\n")
            {
                InsertNewline(pos);
                return;
            }
            string[] s = text.Split(new char[] { '\n' });
            int j = 0;
            for (var i = 0; i < s.Length; i++)
            {
                if (i > 0)
                {
                    InsertNewline(pos + j);
                    j++;
                }
                InsertText(pos + j, s[i]);
                j += s[i].Length;
            }
        }

        /// <summary>
        /// Hands the whole text to InsertTextPure without splitting it at newlines.
        /// </summary>
        public void InsertPure(int pos, string text)
        {
            InsertTextPure(pos,text);
        }



        public void Delete(int pos, int len)
        {

            DeleteText(pos, len);
        }

        
    }
}

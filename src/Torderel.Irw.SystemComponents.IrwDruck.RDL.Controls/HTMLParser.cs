using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Infragistics.Win.UltraWinGrid;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    /// <summary>
    /// This object provides HTML parsing capabilities like returning a PureText
    /// </summary>
    public class HTMLParser
    {
        /// <summary>
        ///  Find HTML tags in text and return HTMLToken objects for tags
        /// </summary>
        /// <param name="str">The Html string containing Html tags</param>
        /// <returns>Tokens of text and tags</returns>
        public static IEnumerable<Token> TokenizerHTML( string str )
        {
            int l = str.Length, st = 0, i = 0;
            for( ; i < l; i++ )
            {
                char c = str[i];
                if( c == '<' )
                {
                    // Text before the '<' is emitted only when it is not empty, so two tags in a
                    // row produce no empty text token.
                    if( i > st )
                        yield return new Token( str.SubstringS( st, i - st ) );
                    // A second '<' before any '>' restarts the tag at this new '<', and the text
                    // from the earlier '<' is dropped.
                    st = i;
                }
                else if( c == '>' )
                {
                    // The index moves past '>' so the tag includes its closing bracket and the
                    // next text piece starts right after it.
                    i++;
                    yield return new Token( str.SubstringS( st, i - st ) );
                    st = i;
                }
            }
            // Trailing text is emitted, as is an unclosed "<..." run, which then becomes a plain
            // text token because it has no closing '>'.
            if( l > st )
                yield return new Token( str.SubstringS( st, l - st ) );
            yield break;
        } // TokenizerHTML()

        /// <summary>
        /// Class represents a HTML tag an/or a text token
        /// </summary>
        public class Token
        {
            /// <summary>
            /// Creates a token from a text or an html tag
            /// </summary>
            /// <param name="textorhtml">Cleaned input text or html tag</param>
            public Token( string textorhtml )
            {
                // A token counts as a tag only when it both starts with '<' and ends with '>'; an
                // empty string is plain text.
                IsHTMLTag = textorhtml.FirstOrDefault() == '<' && textorhtml.LastOrDefault() == '>';
                HTMLTag = String.Empty;
                if( IsHTMLTag )
                {
                    HTMLTag = textorhtml;
                    // Brackets are removed and the name is lowercased, so matching tag names
                    // ignores case.
                    textorhtml = textorhtml.Trim( new char[] { '<', '>' } ).ToLower();
                    // A leading '/' marks an end tag and is then removed, so "</B>" and "<b>" both
                    // end up with Text "b".
                    IsNotHTMLTag = textorhtml.FirstOrDefault() == '/';
                    textorhtml = textorhtml.TrimStart( new char[] { '/' } );
                }
                Text = textorhtml;
            }


            /// <summary>
            /// Character count of Html-tag
            /// </summary>
            public int HTMLTagLen { get { return this.HTMLTag.Length; } }

            /// <summary>
            /// Html-tag as string e.g. &lt;br&gt;
            /// </summary>
            public string HTMLTag { get; set; }

            /// <summary>
            /// Text between Html tags or html tag
            /// </summary>
            public string Text { get; set; }

            /// <summary>
            /// True if its is a Html tag
            /// </summary>
            public bool IsHTMLTag { get; set; }

            /// <summary>
            /// True if it is an end tag
            /// </summary>
            public bool IsNotHTMLTag { get; set; }

            /// <summary>
            /// Check if given tag is an ending tag
            /// </summary>
            /// <param name="tende">Tags ends here</param>
            /// <returns>Bool result</returns>
            public bool IsClosing( Token tende )
            {
                // Only the first word is compared, so attributes are ignored, e.g. "font size=2"
                // closes on "font".
                return this.Text.FirstWord() == tende.Text.FirstWord();
            }

            /// <summary>
            /// Return text or tag for debug purposes
            /// </summary>
            /// <returns>Text or tag description</returns>
            public override string ToString()
            {
                if( IsHTMLTag )
                    return "Tag: " + HTMLTag;
                return "Text: " + Text;
            }
        }

        /// <summary>
        /// Wrapper for a HTML tag and all the formatting description coming within the tag
        /// </summary>
        private class HTMLElement
        {
            /// <summary>
            /// Creates an empty element
            /// </summary>
            public HTMLElement()
            {
            }
        }

        /// <summary>
        /// Textobjects with HTML support are able to format their Text by HTML tags
        /// </summary>
        public class HTMLStyle
        {
            /// <summary>
            /// Fontname
            /// </summary>
            public String FontName { get; set; }

            /// <summary>
            /// Fontsizbe
            /// </summary>
            public Single FontSize { get; set; }

            /// <summary>
            /// Controls the foreColor of HtmlTexts
            /// </summary>
            public Color Color { get; set; }

            /// <summary>
            /// Controls the BackColor of HtmlTexts
            /// </summary>
            public Color BackColor { get; set; }

            /// <summary>
            /// Controls the FontStyle of HtmlTexts
            /// </summary>
            public FontStyle FontStyle { get; set; }

            /// <summary>
            /// Controls the Alignment of the overall HtmlText
            /// </summary>
            public StringAlignment Alignment { get; set; }

            /// <summary>
            /// if true every wordwrap is turned off
            /// </summary>
            public bool Fixed { get; set; }
        }
    }
}

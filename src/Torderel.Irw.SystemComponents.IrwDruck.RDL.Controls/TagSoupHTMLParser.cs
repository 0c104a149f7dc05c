namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Tag soup parser. Microsoft's RTB parsing functionality is a
    /// bit of a mess and also only handles a small subset of HTML.
    /// In a little over 200 lines of code we parse for style and also non-ending
    /// tags. No DOM Parser as the aim is not to have valid HTML or XML, but simply properly
    /// formatted documents suitable for multi FontStyle text rendering.
    /// </summary>
    [SuppressMessage("ReSharper", "ClassWithVirtualMembersNeverInherited.Global", Justification = "kept for maintenance")]
    [SuppressMessage("ReSharper", "UnusedType.Global", Justification = "kept for maintenance")]
    public class TagSoupHTMLParser
    {
        #region string and regex helpers

        private static readonly char[] g_mywhitespace = new char[] { ' ', '\t', '\n', '\r' };

        private static readonly Regex g_findWhitespace = new Regex(@"[\ \r\n\t]{2,}",
            RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.ExplicitCapture);

        /// <summary>
        /// Tokenizer split the html string by tags
        /// <![CDATA[
        /// e.g. str = "hello <b>world!</b>" will returns "hello", "<b>", "world!", "</b>"
        /// ]]>
        ///
        /// tokens are HTML tags, entities or simply text snippets
        /// </summary>
        public class Token
        {
            private static readonly Regex g_findEntity = new Regex(@"\&(?<val>(#x[0-9,a-f]{2,5})|(#?\d{2,5})|nbsp|amp|apos|lt|gt|quot)\;",
                    RegexOptions.Compiled | RegexOptions.CultureInvariant |
                    RegexOptions.ExplicitCapture);

            /// <summary>
            /// Can be just Text, a starting HTML tag, a closinge HTML tag or a self closing HTML tag
            /// </summary>
            /// <param name="textorhtml"></param>
            public Token(string textorhtml)
            {
                // Both the first and last character must be angle brackets; "<b" alone stays text.
                this.IsHTMLTag = textorhtml.FirstOrDefault() == '<' &&
                            textorhtml.LastOrDefault() == '>';
                this.HTMLTag = textorhtml;
                if (this.IsHTMLTag)
                {
                    // Trim removes every leading and trailing '<' and '>', so "<<b>>" is read like
                    // "<b>".
                    textorhtml = textorhtml.Trim('<', '>');
                    this.IsClosingHTMLTag = textorhtml.FirstOrDefault() == '/';
                    this.IsSelfClosingHTMLTag = textorhtml.LastOrDefault() == '/';
                    // A self-closing tag such as "<br/>" is also flagged as closing, so
                    // IsStartingHTMLTag is false for it.
                    this.IsClosingHTMLTag = this.IsClosingHTMLTag || this.IsSelfClosingHTMLTag;
                    // Leaves the element name and attributes, e.g. "/b" gives "b" and "br /" gives
                    // "br".
                    textorhtml = textorhtml.Trim('/', ' ');
                }
                this.Text = textorhtml;
                // Runs on the raw HTMLTag, so a tag containing an entity has its Text replaced by
                // the decoded full tag, brackets included.
                this.DoHtmlEntity();
            }

            public int HTMLTagLen
            {
                get
                {
                    return this.HTMLTag.Length;
                }
            }

            public string HTMLTag { get; set; }

            public string Text { get; set; }

            public string Elementname
            {
                get
                {
                    // Lowercased name up to the first whitespace, e.g. Text "FONT face=x" gives
                    // "font".
                    return this.Text.TakeWhile(c => !char.IsWhiteSpace(c))
                        .Aggregate("", (s, cc) => s + char.ToLowerInvariant(cc));
                }
            }

            public string AttributeText
            {
                get
                {
                    // Everything after the name and the whitespace following it; empty when there
                    // are no attributes.
                    return this.Text
                        .SkipWhile(c => !char.IsWhiteSpace(c))
                        .SkipWhile(char.IsWhiteSpace).Aggregate("", (s, cc) => s + cc);
                }
            }

            public bool IsHTMLTag { get; set; }

            public bool IsHTMLEntity { get; set; }

            public bool IsClosingHTMLTag { get; set; }

            public bool IsSelfClosingHTMLTag { get; set; }

            /// <summary>
            /// When a "Start" tag has its closing; doesn't support nesting.
            /// </summary>
            /// <param name="tende">candiate closing tag</param>
            /// <returns></returns>
            public bool IsClosing(Token tende)
            {
                if (tende == null)
                {
                    return false;
                }

                // closing style
                // but only when attribute subsets match e.g. <font to </font> 
                return StringEx.FirstWord(this.Text) == StringEx.FirstWord(tende.Text);
            }

            /// <summary>
            /// whether the token starts a tag e.g., <b> or <span ...>
            /// </summary>
            /// <returns></returns>
            public bool IsStartingHTMLTag => this.IsHTMLTag && !this.IsClosingHTMLTag &&
!this.IsSelfClosingHTMLTag;

            public override string ToString()
            {
                if (this.IsHTMLTag)
                {
                    return $"Tag: {this.HTMLTag}";
                }

                return $"Text: {this.Text}";
            }

            public void DoHtmlEntity()
            {

                string ret = this.HTMLTag;

                // IsHTMLEntity is set only when at least one entity matches; otherwise Text keeps
                // its value.
                ret = g_findEntity.Replace(ret, me =>
                {
                    this.IsHTMLEntity = true;
                    // Entity names are lowercased, so "&AMP;" decodes like "&amp;".
                    string val = me.Groups["val"].Value.ToLower();
                    switch (val)
                    {
                        case "nbsp":
                            return " ";
                        case "lt":
                            return "<";
                        case "gt":
                            return ">";
                        case "amp":
                            return "&";
                        case "apos":
                            return "'";
                        case "quot":
                            return "\"";
                        default:
                            // Hex form, e.g. "#x41" parses "41" base 16 to 65 and gives "A".
                            if (val.StartsWith("#x"))
                            {
                                return char.ConvertFromUtf32(
                                        int.Parse(val.SubstringS(2, int.MaxValue), System.Globalization.NumberStyles.AllowHexSpecifier)).ToString();
                            }
                            break;
                    }

                    // Decimal form, e.g. "#65" gives "A"; the pattern also admits bare digits
                    // without '#', which fall through unchanged.
                    if (val.StartsWith("#"))
                    {
                        return char.ConvertFromUtf32(int.Parse(val.SubstringS(1, int.MaxValue))).ToString();
                    }

                    // Reached only for bare-digit matches, which are returned as their digits
                    // without the '&' and ';'.
                    return val;
                });

                if (this.IsHTMLEntity)
                {
                    this.Text = ret;
                }
            }
        }

        /// <summary>
        /// HTML Style object is a subset of the style provided by FontStyle
        /// </summary>
        public class HTMLStyle
        {
            public string FontName { get; set; }

            public float FontSize { get; set; }

            public Color Color { get; set; }

            public Color BackColor { get; set; }

            public FontStyle FontStyle { get; set; }

            public StringAlignment Alignment { get; set; }

            public bool Fixed { get; set; }
        }

        /// <summary>
        /// so far supported tag names - see the css names below of the attributes are supported as well
        /// </summary>
        internal class ElementNames
        {
            internal const string FONT = "font";
            internal const string A = "a";
            internal const string SPAN = "span";
            internal const string HN = "hn";
            internal const string P = "p";
            internal const string DIV = "div";
            internal const string LI = "li";
            internal const string H1 = "h1";
            internal const string H2 = "h2";
            internal const string H3 = "h3";
            internal const string H4 = "h4";
            internal const string H5 = "h5";
            internal const string H6 = "h6";
            internal const string BR = "br";
            internal const string B = "b";
            internal const string I = "i";
            internal const string U = "u";
            internal const string S = "s";
            internal const string UL = "ul";
            internal const string OL = "ol";
            internal const string SCRIPT = "script";
            internal const string STYLE = "style";
            internal const string STRONG = "strong";
            internal const string STRIKE = "strike";
            internal const string EM = "em";
            internal const string BLOCKQUOTE = "blockquote";
            internal const string TITLE = "title";
        }

        /// <summary>
        /// Here the attributes of the tags of the above HTML elements
        /// </summary>

        internal class AttributeNames
        {
            internal const string Align = "align";

            internal const string Padding = "padding";
            internal const string PaddingTop = "padding-top";
            internal const string PaddingBottom = "padding-bottom";
            internal const string PaddingLeft = "padding-left";
            internal const string PaddingRight = "padding-right";

            internal const string Href = "href";

            internal const string Size = "size";

            internal const string Face = "face";

            internal const string Color = "color";

            internal const string Style = "style";

            internal const string FontFamily = "font-family";
            internal const string FontSize = "font-size";

            internal const string FontWeight = "font-weight";

            internal const string TextAlign = "text-align";

            internal const string TextIndent = "text-indent";
        }
        internal static class StyleDefaults
        {
            internal static RDLSize H1FontSize = new RDLSize("24pt");
            internal static RDLSize H2FontSize = new RDLSize("18pt");
            internal static RDLSize H3FontSize = new RDLSize("14pt");
            internal static RDLSize H4FontSize = new RDLSize("12pt");
            internal static RDLSize H5FontSize = new RDLSize("10pt");
            internal static RDLSize H6FontSize = new RDLSize("8pt");
            internal static RDLSize PFontSize = new RDLSize("10pt");

            /// <summary>
            /// Heading and paragraph margins share the RDLSize instance of their font size, so
            /// changing one object's state affects both.
            /// </summary>
            internal static RDLSize H1Margin = H1FontSize;
            internal static RDLSize H2Margin = H2FontSize;
            internal static RDLSize H3Margin = H3FontSize;
            internal static RDLSize H4Margin = H4FontSize;
            internal static RDLSize H5Margin = H5FontSize;
            internal static RDLSize H6Margin = H6FontSize;
            internal static RDLSize PMargin = PFontSize;

            internal static string PFontFamily = "Arial";
        }

        /// <summary>
        /// A value is double-quoted, single-quoted or unquoted up to a space or '='; the group
        /// after '=' is optional, so "a=" also matches.
        /// </summary>
        private static Regex m_AttributeRegEx = new Regex(
            @"((?<name>\w+)\s*=\s*((\""(?<quotedvalue>[^\""]*)\"")|(\'(?<singlequotedvalue>[^']*)\')|(?<value>[^ =]+))?)",
            RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.ExplicitCapture);

        /// <summary>
        /// Surrounding quotes are dropped and a value ends at ';' or a quote, e.g. "font-family:
        /// 'Arial'" gives "Arial".
        /// </summary>
        private static Regex m_StyleRegEx = new Regex(@"(?<name>[-\w]+) \s*:\s* ( [\'\""]? (?<value>[^;""']+)[\'\""]?)",
            RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.ExplicitCapture);
        #endregion

        public static IEnumerable<Token> TokenizerHTML(string str)
        {
            int istrlen = str.Length;
            int ind = 0;
            Stack<char> charstack = new Stack<char>();
            // The bottom space is a sentinel so Peek never throws before the first '<' or '&' is
            // pushed.
            charstack.Push(' ');
            char c = ' ';

            for (int i = 0; i < istrlen; i++)
            {
                c = str[i];
                // Text before a '<' or '&' is flushed as its own token; the markup start becomes
                // the new token start. An '&' inside an open tag stays part of that tag.
                if (c == '<' || c == '&' && charstack.Peek() != '<')
                {
                    charstack.Push(c);
                    if (i > ind)
                    {
                        yield return new Token(str.SubstringS(ind, i - ind));
                    }
                   
                    ind = i;
                }
                else if (c == '>' && charstack.Peek() == '<' ||
                         c == ';' && charstack.Peek() == '&')
                {
                    // An unmatched '<' or '&' is never popped, so a later ';' after '<' does not
                    // close anything.
                    charstack.Pop();
                    yield return new Token(str.SubstringS(ind, i + 1 - ind));
                    ind = i + 1;
                }
            }

            // Trailing text, or an unclosed tag or entity, is returned as a final plain token.
            if (istrlen > ind)
            {
                yield return new Token(str.SubstringS(ind, istrlen - ind));
            }
        }

        /// <summary>
        /// we are only interested about font-family def (see above),
        /// so we return name/value pairs
        ///  Example: 
        ///  "mso-style-textfill-type: solid;
        ///       mso-style-textfill-fill-color: blue;
        ///          mso-style-textfill-fill-alpha: 100.0%;
        ///          mso-style-textfill-fill-colors: blue 0%, red 50%;
        ///          mso-style-textfill-fill-angle: 45;
        ///          mso-style-textfill-fill-focus: 0%;
        ///          mso-style-textfill-fill-color-2: #00f;
        ///          mso-style-textfill-fill-alpha-2: 100.0%;
        ///  "  will return
        ///  "mso-style-textfill-type", "solid",
        ///  "mso-style-textfill-fill-color", "blue",
        ///  "mso-style-textfill-fill-alpha", "100.0%",
        ///  "mso-style-textfill-fill-colors", "blue 0%, red 50%",
        ///  "mso-style-textfill-fill-angle", "45",
        ///  "mso-style-textfill-fill-focus", "0%",
        ///  "mso-style-textfill-fill-color-2", "#00f",
        ///  "mso-style-textfill-fill-alpha-2", "100.0%",
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static IDictionary<string, string> GetCSS(string val)
        {
            MatchCollection matches = m_StyleRegEx.Matches(val);

            // ToDictionary throws on a repeated property name in one style string.
            return matches.Cast<Match>().ToDictionary(
                match => match.Groups["name"].Value,
                match => match.Groups["value"].Value);
        }

        /// <summary>
        /// returns directory of name/value pairs for <![CDATA[<font face="ARIAL" thickness="3" color="#ff0000"> 
        /// e.g. { { "face", "Arial"}, { "thickness", "3"},  { "color", "#ff0000"} }]]>
        /// 
        /// Values can also be enclosed by single quotes, double quotes or optional 
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static IDictionary<string, string> GetAttributes(string val)
        {
            MatchCollection matches = m_AttributeRegEx.Matches(val);

            // Quoted and unquoted values are kept, e.g. size=3 yields "3". A repeated attribute
            // name throws.
            return matches.Cast<Match>().ToDictionary(
                match => match.Groups["name"].Value,
                match => match.Groups["singlequotedvalue"].Value + match.Groups["quotedvalue"].Value + match.Groups["value"].Value);
        }

        /// <summary>
        /// adds a name value pair "name"="value" to an attribute string
        /// or replaces it if the name already exists
        /// </summary>
        public static string AddToAttributes(string attribstr, string nameval)
        {
            // nameval is parsed as CSS "name:value"; if it does not match, key and value are null.
            KeyValuePair<string, string> kvp = GetCSS(nameval).FirstOrDefault();
            return AddToAttributes(attribstr, kvp.Key, kvp.Value);
        }

        /// <summary>
        /// adds a name value pair "name"="val" only to an attribute string
        /// or replaces it if the name already exists
        /// </summary>
        public static string AddToAttributes(string attribstr, string name, string val)
        {
            IDictionary<string, string> kv = GetAttributes(attribstr);
            string exiting;
            // For style, new CSS properties are merged into the existing ones instead of replacing
            // the whole attribute.
            if (name == "style" && kv.TryGetValue(name, out exiting))
            {
                // we have to keep unaffected old items
                IDictionary<string, string> newone = GetCSS(val);
                IDictionary<string, string> oldone = GetCSS(exiting);
                foreach (KeyValuePair<string, string> kvff in newone)
                {
                    oldone[kvff.Key] = kvff.Value;
                }

                StringBuilder sbld = new StringBuilder();
                foreach (KeyValuePair<string, string> kvff in oldone)
                {
                    // Rebuilds the style as "name:value; " pairs, trimmed at the end, e.g.
                    // "color:red; font-size:10pt;".
                    sbld.AppendFormat("{0}:{1}; ", kvff.Key, kvff.Value);
                }

                val = sbld.ToString().Trim();
            }

            KeyValuePair<string, string> kvfirst = kv.FirstOrDefault(kvf => kvf.Key == name);
            // Name not present yet: appended with a leading space and the original text untouched.
            if (string.IsNullOrEmpty(kvfirst.Key))
            {
                return $"{attribstr} {name}=\"{val}\"";
            }

            // Name present: the whole attribute string is rebuilt from the parsed pairs, so
            // unquoted values come back quoted and trailing space remains.
            StringBuilder sbld2 = new StringBuilder();
            kv[name] = val;
            foreach (KeyValuePair<string, string> kvff in kv)
            {
                sbld2.AppendFormat("{0}=\"{1}\" ", kvff.Key, kvff.Value);
            }

            return sbld2.ToString();
        }
    }
}

/*
 * Keeps rich text as an XML document parsed from an HTML string and offers two views of it: a
 * styling walk for display and a flat character view for editing. Parse walks the tree depth first
 * and drives a ParserInterface with text runs, block starts and ends, and font state for headings,
 * paragraphs, table cells, b/i/s/u and font elements. Editing goes through GetTags, which flattens
 * the tree into (node, text) pairs whose joined texts define every character position. FindTextTag
 * maps a position to one pair, and the insert and delete methods then rewrite that node in place.
 * Every edit resets the cached length, so GetTextLength recounts on its next call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using System.Text.RegularExpressions;
using System.Text;
using System.Drawing;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    /// <summary>
    /// Instances come only from Create, since the constructor is private; callers use Parse for
    /// display and the protected insert and delete overrides for editing.
    /// </summary>
    public class TexteditBufferHtml : TexteditBuffer
    {

        /// <summary>
        /// Returns the live document, not a copy; changes made through it do not reset m_Length, so
        /// GetTextLength can return a stale count until an edit method or SetHtml runs.
        /// </summary>
        public XDocument Html
        {
            get { return m_Doc; }
        }

        XDocument m_Doc;

        /// <summary>
        /// Cached character count of the flattened text as GetTags builds it; -1 means unknown and
        /// makes GetTextLength recount.
        /// </summary>
        int m_Length;

        /// <summary>
        /// XDocument.Parse demands well-formed XML, so markup such as an unclosed br throws
        /// XmlException; m_Doc is assigned only on success, so the old document and cache stay in
        /// place then.
        /// </summary>
        void SetHtml(string html)
        {
            m_Doc = XDocument.Parse(html, LoadOptions.SetLineInfo);
			
            m_Length = -1;
        }


        /// <summary>
        /// The markup goes straight to SetHtml, so malformed input throws from here.
        /// </summary>
        public static TexteditBuffer Create(string html)
        {
            return new TexteditBufferHtml(html);
        }

        private TexteditBufferHtml(string html)
        {
            SetHtml(html);
        }

        /// <summary>
        /// Serializes the document and parses the markup again, so the clone shares no nodes with
        /// this buffer and starts with an unknown length.
        /// </summary>
        public override object Clone()
        {
            return Create(m_Doc.ToString());
        }

        public override DrawerVert CreateDrawer()
        {
            // The drawer receives serialized markup rather than the document, so it reflects the
            // tree as it is at this call.
            return DrawerTextEditXX.CreateDrawer(m_Doc.ToString());
        }

        /// <summary>
        /// Lower-case tag names; Parse and GetTags lowercase element names before comparing, so
        /// markup in any case matches these.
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
        /// Attribute and CSS property names; the font case compares lowercased attribute names with
        /// Size, Face and Color, while the div case looks up Style exactly as written.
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


        /// <summary>
        /// Default sizes built from point strings; each margin field refers to the same RDLSize
        /// instance as the matching font size, so a heading's margin equals its font size. Parse
        /// reads TagSoupHTMLParser.StyleDefaults, not these fields.
        /// </summary>
        internal static class StyleDefaults
        {
            internal static RDLSize H1FontSize = new RDLSize("24pt");
            internal static RDLSize H2FontSize = new RDLSize("18pt");
            internal static RDLSize H3FontSize = new RDLSize("14pt");
            internal static RDLSize H4FontSize = new RDLSize("12pt");
            internal static RDLSize H5FontSize = new RDLSize("10pt");
            internal static RDLSize H6FontSize = new RDLSize("8pt");

            internal static RDLSize PFontSize = new RDLSize("10pt");

            internal static RDLSize H1Margin = H1FontSize;
            internal static RDLSize H2Margin = H2FontSize;
            internal static RDLSize H3Margin = H3FontSize;
            internal static RDLSize H4Margin = H4FontSize;
            internal static RDLSize H5Margin = H5FontSize;
            internal static RDLSize H6Margin = H6FontSize;
            internal static RDLSize PMargin = PFontSize;


            internal static string PFontFamily = "Arial";
        }

        #region TexteditBuffer Members

        /// <summary>
        /// Matches one CSS declaration: a name of word characters and hyphens, a colon with
        /// optional spaces, and a value that may sit in single or double quotes and ends at a
        /// semicolon or quote. For "font-size: 12pt; color:'red'" it yields font-size=12pt and
        /// color=red; spaces before a semicolon stay in the value.
        /// </summary>
        static Regex m_AttributeRegEx = new Regex(@"(?<name>[-\w]+) \s*:\s* ( [\'\""]? (?<value>[^;""']+)[\'\""]?)", RegexOptions.ExplicitCapture | RegexOptions.Compiled
            | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

        /// <summary>
        /// The order is fixed: Begin, then default font state, then the recursive walk from the
        /// root element, then End.
        /// </summary>
        public override void Parse(ParserInterface parserinterface)
        {
            parserinterface.Begin();

            SetDefault(parserinterface);

            Parse(m_Doc.Root, parserinterface);

            parserinterface.End();
        }

        /// <summary>
        /// Sends each text node and each br to the parser as text, keyed by the node's hash code;
        /// only Text and Element nodes are handled, so comments, processing instructions and CDATA
        /// sections produce nothing. Font state lives on parserinterface and is not stacked, so an
        /// element sets it before its children and most reset to defaults afterwards instead of
        /// restoring what the enclosing element had.
        /// </summary>
        void Parse(XNode node, ParserInterface parserinterface)
        {
            switch (node.NodeType)
            {
                case XmlNodeType.Text:
                    {
                        // Text arrives trimmed at both ends with whitespace runs collapsed, the
                        // same form GetTags uses for positions; a whitespace-only node is sent as
                        // an empty string.
                        string txt = getText((XText)node);
                        parserinterface.Text(txt, node.GetHashCode());
                        break;
                    }

                case XmlNodeType.Element:
                    {
                        XElement ele = (XElement)node;

                        string name = ele.Name.LocalName.ToLower();

                        switch (name)
                        {
                            case ElementNames.BR:
                                // Sent as one newline character, matching the "\n" pair GetTags
                                // gives a br, so both views count it as one character.
                                parserinterface.Text("\n", ele.GetHashCode());
                                break;

                            // Each heading opens its own block, takes padding and font size from
                            // its default size and turns bold; after its children it resets to
                            // defaults before closing the block, so text after it is regular at
                            // paragraph size. H2 to H6 repeat this with their own sizes.
                            case ElementNames.H1:
                                parserinterface.BlockStart();
                                parserinterface.Padding = new PaddingF(0, (float)TagSoupHTMLParser.StyleDefaults.H1FontSize, 0, (float)TagSoupHTMLParser.StyleDefaults.H1FontSize);
                                parserinterface.FontSize = (float)TagSoupHTMLParser.StyleDefaults.H1FontSize;
                                parserinterface.FontStyle = FontStyle.Bold;

                                ele.Nodes().ForAll((child) =>
                                {
                                    Parse(child, parserinterface);
                                });

                                SetDefault(parserinterface);
                                parserinterface.BlockEnd();
                                break;

                            case ElementNames.H2:
                                parserinterface.BlockStart();
                                parserinterface.Padding = new PaddingF(0, (float)TagSoupHTMLParser.StyleDefaults.H2FontSize, 0, (float)TagSoupHTMLParser.StyleDefaults.H2FontSize);
                                parserinterface.FontSize = (float)TagSoupHTMLParser.StyleDefaults.H2FontSize;
                                parserinterface.FontStyle = FontStyle.Bold;

                                ele.Nodes().ForAll((child) =>
                                {
                                    Parse(child, parserinterface);
                                });
                                SetDefault(parserinterface);
                                parserinterface.BlockEnd();
                                break;

                            case ElementNames.H3:
                                parserinterface.BlockStart();
                                parserinterface.Padding = new PaddingF(0, (float)TagSoupHTMLParser.StyleDefaults.H3FontSize, 0, (float)TagSoupHTMLParser.StyleDefaults.H3FontSize);
                                parserinterface.FontSize = (float)TagSoupHTMLParser.StyleDefaults.H3FontSize;
                                parserinterface.FontStyle = FontStyle.Bold;

                                ele.Nodes().ForAll((child) =>
                                {
                                    Parse(child, parserinterface);
                                });
                                SetDefault(parserinterface);
                                parserinterface.BlockEnd();
                                break;

                            case ElementNames.H4:
                                parserinterface.BlockStart();
                                parserinterface.Padding = new PaddingF(0, (float)TagSoupHTMLParser.StyleDefaults.H4FontSize, 0, (float)TagSoupHTMLParser.StyleDefaults.H4FontSize);
                                parserinterface.FontSize = (float)TagSoupHTMLParser.StyleDefaults.H4FontSize;
                                parserinterface.FontStyle = FontStyle.Bold;

                                ele.Nodes().ForAll((child) =>
                                {
                                    Parse(child, parserinterface);
                                });
                                SetDefault(parserinterface);
                                parserinterface.BlockEnd();
                                break;

                            case ElementNames.H5:
                                parserinterface.BlockStart();
                                parserinterface.Padding = new PaddingF(0, (float)TagSoupHTMLParser.StyleDefaults.H5FontSize, 0, (float)TagSoupHTMLParser.StyleDefaults.H5FontSize);
                                parserinterface.FontSize = (float)TagSoupHTMLParser.StyleDefaults.H5FontSize;
                                parserinterface.FontStyle = FontStyle.Bold;

                                ele.Nodes().ForAll((child) =>
                                {
                                    Parse(child, parserinterface);
                                });
                                SetDefault(parserinterface);
                                parserinterface.BlockEnd();
                                break;

                            case ElementNames.H6:
                                parserinterface.BlockStart();
                                parserinterface.Padding = new PaddingF(0, (float)TagSoupHTMLParser.StyleDefaults.H6FontSize, 0, (float)TagSoupHTMLParser.StyleDefaults.H6FontSize);
                                parserinterface.FontSize = (float)TagSoupHTMLParser.StyleDefaults.H6FontSize;
                                parserinterface.FontStyle = FontStyle.Bold;

                                ele.Nodes().ForAll((child) =>
                                {
                                    Parse(child, parserinterface);
                                });
                                SetDefault(parserinterface);
                                parserinterface.BlockEnd();
                                break;

                            // Table elements open no block, so their text flows inline; th is bold
                            // only until its end, while tr and td reset at their start and leave
                            // whatever state their children set.
                            case "th":
                                SetDefault(parserinterface);
                                parserinterface.FontStyle = FontStyle.Bold;

                                ele.Nodes().ForAll((child) =>
                                {
                                    Parse(child, parserinterface);
                                });

                                SetDefault(parserinterface);
                                break;

                            case "tr":
                                SetDefault(parserinterface);

                                ele.Nodes().ForAll((child) =>
                                {
                                    Parse(child, parserinterface);
                                });

                                break;

                            case "td":
                                SetDefault(parserinterface);

                                ele.Nodes().ForAll((child) =>
                                {
                                    Parse(child, parserinterface);
                                });
                                break;

                            // Turns the matching flag on, parses the children, then turns it off.
                            // Flags are not counted, so in <b>x<b>y</b>z</b> the inner close
                            // clears Bold and z is parsed regular.
                            case ElementNames.B:
                            case ElementNames.I:
                            case ElementNames.S:
                            case ElementNames.U:
                                {

                                    parserinterface.FontStyle = ModifyFontStyle(name, false, parserinterface.FontStyle);

                                    ele.Nodes().ForAll((child) =>
                                    {
                                        Parse(child, parserinterface);
                                    });

                                    parserinterface.FontStyle = ModifyFontStyle(name, true, parserinterface.FontStyle);
                                    break;
                                }

                            case ElementNames.FONT:
                                {
                                    // Attribute names are compared lowercased, so SIZE and Size
                                    // both match; with several matches the first wins.
                                    XAttribute attrsize = ele.Attributes().FirstOrDefault(a => a.Name.LocalName.ToLower() == AttributeNames.Size);
                                    SetFontSize(parserinterface, attrsize);

                                    XAttribute attrface = ele.Attributes().FirstOrDefault(a => a.Name.LocalName.ToLower() == AttributeNames.Face);
                                    if (attrface != null) parserinterface.FontFamily = attrface.Value;

                                    XAttribute attrcolor = ele.Attributes().FirstOrDefault(a => a.Name.LocalName.ToLower() == AttributeNames.Color);
                                    // ColorConverter reads known color names and #RRGGBB forms; a
                                    // value it cannot read throws and stops the walk.
                                    if (attrcolor != null) parserinterface.ForeColor = (Color)(new ColorConverter().ConvertFromString(attrcolor.Value));

                                    ele.Nodes().ForAll((child) =>
                                    {
                                        Parse(child, parserinterface);
                                    });
                                    // Size, face and style go back to defaults, not to their
                                    // values before the font element; SetDefault leaves ForeColor
                                    // alone, so the color stays in effect after the element.
                                    SetDefault(parserinterface);

                                    break;
                                }

                            // A div resets to defaults, opens no block and hands its style
                            // attribute, matched by exact name, to SetCSS.
                            case ElementNames.DIV:
                                {
                                    SetDefault(parserinterface);
                                    SetCSS(ele.Attribute(AttributeNames.Style), parserinterface);

                                    ele.Nodes().ForAll((child) =>
                                    {
                                        Parse(child, parserinterface);
                                    });
                                    break;
                                }

                            case ElementNames.P:
                                {
                                    // BlockStart comes before SetDefault, so the new block starts
                                    // with default font state; nothing is reset after the
                                    // paragraph closes.
                                    parserinterface.BlockStart();
                                    SetDefault(parserinterface);

                                    ele.Nodes().ForAll((child) =>
                                    {
                                        Parse(child, parserinterface);
                                    });
                                    parserinterface.BlockEnd();
                                    break;
                                }
                            // Elements without a case, such as span, a, ul, li, strong and em, add
                            // no formatting and only pass their children through.
                            default:
                                {
                                    ele.Nodes().ForAll((child) =>
                                    {
                                        Parse(child, parserinterface);
                                    });
                                    break;
                                }
                        }
                        break;
                    }
            }
        }

        void SetCSS(XAttribute attr, ParserInterface parserinterface)
        {
            if (attr == null) return;

            string val = attr.Value;
            IDictionary<string, string> css = GetCSS(val);
        }

        /// <summary>
        /// A leading + or - makes the size relative to the current one, and a value without letters
        /// gets "pt" appended before RDLSize parses it. For size="+2" the value becomes "2pt" and
        /// FontSize grows by RDLSize("2pt").ToMM(); size="12" sets FontSize to
        /// RDLSize("12pt").ToMM(). A missing or blank attribute leaves the size unchanged.
        /// </summary>
        private static void SetFontSize(ParserInterface parserinterface, XAttribute att)
        {
            if (att == null) return;

            string val = att.Value.Trim();
            if (string.IsNullOrWhiteSpace(val)) return;

            bool minus_sign = val[0] == '-';
            bool plus_sign = val[0] == '+';
            if (minus_sign || plus_sign) val = val.Remove(0, 1);

            if (! val.Any((char.IsLetter))) val = val + "pt";

            var v = new RDLSize(val);
            if (minus_sign) parserinterface.FontSize -= v.ToMM();
            else if (plus_sign) parserinterface.FontSize += v.ToMM();
            else parserinterface.FontSize = v.ToMM();
        }

        /// <summary>
        /// Rebuilds the whole flattened text on each call and returns it from pos to the end; a pos
        /// beyond the length yields an empty sequence. For
        /// "&lt;div&gt;&lt;p&gt;ab&lt;br/&gt;c&lt;/p&gt;&lt;/div&gt;" the text is "ab\nc\n" and pos
        /// 3 yields "c\n".
        /// </summary>
        public override IEnumerable<char> GetPureTextFrom(int pos)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var t in GetTags())
            {
                sb.Append(t.Item2);
            }

            int len = sb.Length;
            return sb.ToString(Math.Min(len, pos), len - Math.Min(len, pos));
        }

        /// <summary>
        /// FindTextTag with int.MaxValue matches no pair, so it falls through to the end and its
        /// start offset is the total length; the result is cached until an edit or SetHtml resets
        /// m_Length.
        /// </summary>
        public override int GetTextLength()
        {
            if (m_Length < 0)
            {
                int length = FindTextTag(int.MaxValue).Item3;
                m_Length = length;
            }

            return m_Length;
        }

        /// <summary>
        /// Collapses each run of two or more spaces, tabs, CR or LF into one space; a single tab or
        /// newline stays as it is and nothing is escaped. "a \n b" becomes "a b".
        /// </summary>
        public static string HtmlEncode(string html)
        {
            string txt = html;

            txt = Regex.Replace(txt, @"[\ \r\n\t]{2,}"
              , (me => " "));

            return txt;
        }

        /// <summary>
        /// Any node that is not text yields an empty string. Trimming before collapsing means
        /// leading and trailing whitespace never counts toward positions.
        /// </summary>
        string getText(XNode node)
        {
            XText text = node as XText;
            if (text == null) return "";

            string txt = text.Value.Trim(' ', '\t', '\n', '\r');
            txt = HtmlEncode(txt);

            return txt;
        }

        IEnumerable<Tuple<XText, string>> GetTextTag1()
        {
            return m_Doc.Root.DescendantNodesAndSelf().OfType<XText>()
                .Select(t => new Tuple<XText, string>(t, getText(t)));
        }

        /// <summary>
        /// Yields pairs in document order: a text node with its normalized text, and each element
        /// after all its descendants, paired with "\n" if its lowercased name is p, br or starts
        /// with h, else with an empty string. A character's position is the sum of the lengths of
        /// all earlier pairs; empty pairs take up no position.
        /// </summary>
        IEnumerable<Tuple<XNode, string>> GetTags(XElement parent)
        {
            foreach (var child in parent.Nodes())
            {
                var text = child as XText;
                if (text != null)
                {

                    yield return new Tuple<XNode, string>(text, getText(text));
                    continue;
                }

                var ele = child as XElement;
                if (ele != null)
                {
                    foreach (var x in GetTags(ele))
                    {
                        yield return x;
                    }

                    string name = ele.Name.LocalName.ToLower().Trim();
                    // StartsWith("h") covers h1 to h6 and any other name beginning with h, such as
                    // hr.
                    if (name == ElementNames.P || name == ElementNames.BR || name.StartsWith("h"))
                    {
                        yield return new Tuple<XNode, string>(ele, "\n");
                    }
                    else
                    {
                        yield return new Tuple<XNode, string>(ele, "");
                    }

                }
            }
        }

        /// <summary>
        /// The root element itself yields no pair, so a root p adds no trailing newline; only its
        /// descendants count.
        /// </summary>
        IEnumerable<Tuple<XNode, string>> GetTags()
        {
            foreach (var tag in GetTags(m_Doc.Root))
            {
                yield return tag;
            }
        }

        /// <summary>
        /// Returns the node, its text, the pair's start offset, pos minus that start, and the text
        /// length. With incl a boundary position belongs to the earlier pair: in "ab\nc\n", pos 2
        /// gives the "ab" text at offset 2, while incl false gives the br's newline pair at offset
        /// 0. Past the end it returns the last pair with start equal to the total length, offset
        /// equal to its text length and length 0; with no pairs it returns null, "", 0, 0, 0.
        /// </summary>
        Tuple<XNode, string, int, int, int> FindTextTag(int pos, bool incl = true)
        {
            Tuple<XNode, string> last = null;

            int prev = 0;
            foreach (var e in GetTags())
            {
                int next = prev + e.Item2.Length;
                if (pos < next || incl && pos == next)
                {
                    return new Tuple<XNode, string, int, int, int>(e.Item1, e.Item2, prev, pos - prev, e.Item2.Length);
                }

                if (e.Item1 != null) last = e;
                prev = next;
            }

            if (last == null) return new Tuple<XNode, string, int, int, int>(null, "", prev, 0, 0);
            return new Tuple<XNode, string, int, int, int>(last.Item1, last.Item2, prev, last.Item2.Length, 0);
        }

        /// <summary>
        /// Text nodes take the value directly, which replaces their raw text with the normalized,
        /// edited form. A br is removed when deleting; when inserting, its text minus newlines goes
        /// after it as a new text node. A p, when inserting, gets text ending in a newline appended
        /// inside it and text starting with a newline placed after it. Every other case, including
        /// deletes on a p, changes nothing.
        /// </summary>
        void SetValue(XNode node, string val, bool delete)
        {
            XText text = node as XText;
            if (text != null)
            {
                text.Value = val;
                return;
            }

            XElement ele = node as XElement;
            // The name is compared without lowercasing, so only a lower-case br is handled here.
            if (ele != null && ele.Name.LocalName == "br")
            {
                if (delete)
                {
                    ele.Remove();
                }
                else
                {
                    // The br's own text was "\n", so stripping newlines leaves only the inserted
                    // characters; inserting "x" at offset 1 gives "\nx", and "x" goes after the
                    // br.
                    val = val.Trim('\n');
                    if (!string.IsNullOrEmpty(val))
                    {
                        var x = new XText(val);
                        ele.AddAfterSelf(x);
                    }
                }
                return;
            }

            if (ele != null && !delete && ele.Name.LocalName.ToLower() == ElementNames.P)
            {
                // Inserting at offset 0 of a p's "\n" gives text ending in the newline, which
                // lands at the end of the p; offset 1 gives text after the newline, which lands
                // after the p.
                if (val.EndsWith("\n")) ele.Add(new XText(val.Substring(0, val.Length - 1)));
                else if (val.StartsWith("\n")) ele.AddAfterSelf(new XText(val.Substring(1)));
                return;
            }
        }

        /// <summary>
        /// Because FindTextTag includes boundaries, text typed at the end of a run joins that run
        /// rather than the next one; in "ab\nc\n", inserting "X" at 2 makes the first text "abX".
        /// With no pairs at all the text is appended to the root.
        /// </summary>
        protected override void InsertText(int pos, string text)
        {
            if (string.IsNullOrEmpty(text)) return;

            var tag = FindTextTag(pos);
            if (tag.Item1 == null) m_Doc.Root.Add(new XText(text));
            else SetValue(tag.Item1, tag.Item2.Insert(tag.Item4, text), false);
            m_Length = -1;
        }

        protected override void InsertTextPure(int pos, string text)
        {
            InsertText(pos, text);
        }

        /// <summary>
        /// Deletes at most the rest of the pair holding pos, then recurses with the same pos for
        /// the remainder, since later characters have shifted down. Tracing "ab\nc\n" with pos 1
        /// and len 3: "ab" becomes "a", then the br is removed, then "c" becomes empty, leaving
        /// "a\n".
        /// </summary>
        protected override void DeleteText(int pos, int len)
        {
            if (len <= 0) return;

            // incl false picks the pair holding the character at pos, not the one ending there;
            // empty pairs never match, so x is positive for any pos inside the text.
            var tag = FindTextTag(pos, false);

            int x = Math.Min(tag.Item5 - tag.Item4, len);
            // No remainder means pos lies past the end of the text, so nothing is deleted.
            if (x <= 0) return;

            if (x > 0)
            {
                SetValue(tag.Item1, tag.Item2.Remove(tag.Item4, x), true);
            }

            if (len > x)
            {
                DeleteText(pos, len - x);
            }

            m_Length = -1;
        }

        /// <summary>
        /// The found pair's text is divided at the offset by StringEx.Split; the first part is
        /// written back to the found node through SetValue, a new br follows that node, and the
        /// second part is added after the br.
        /// </summary>
        protected override void InsertNewline(int pos)
        {
            var tag = FindTextTag(pos);

            var ss = StringEx.Split(tag.Item2, tag.Item4);

            if (tag.Item1 != null) SetValue(tag.Item1, ss.Item1, false);

            XElement x = new XElement(ElementNames.BR);
            // The br goes directly after the found node, or into the empty root; the break lands
            // exactly at pos.
            if (tag.Item1 != null) tag.Item1.AddAfterSelf(x); else m_Doc.Root.Add(x);

            x.AddAfterSelf(ss.Item2);

            m_Length = -1;
        }

        #endregion

        void AddEle(string name, int pos, int length)
        {
            XElement ele = new XElement(name);
            m_Length = -1;
        }

        IEnumerable<Tuple<XNode, string>> EnumTags(int pos, int len)
        {
            int prev = 0;

            foreach (var t in m_Doc.Root.DescendantNodesAndSelf().Select(t => new Tuple<XNode, string>(t, getText(t))))
            {
                if (prev == pos)
                {
                    yield return t;
                }

                int next = prev + t.Item2.Length;
                if (pos < next)
                {
                    var ee = BreakText(t, (pos - prev));
                    yield return t;
                    yield return ee;
                }
                prev = next;

            }
            
        }

        Tuple<XNode, string> BreakText(Tuple<XNode, string> x, int p)
        {
            var text = x.Item1 as XText;
            if (text == null) return null;

            var ss = StringEx.Split(text.Value, p);
            text.Value = ss.Item1;

            XText y = new XText(ss.Item2);
            text.AddAfterSelf(y);

            return new Tuple<XNode, string>(y, getText(y));
        }

        string GetHTML(string prop)
        {
            switch (prop.ToLower())
            {
                case "bold":
                    return "b";

                case "underline":
                    return "u";

                case "italic":
                    return "i";

                case "strike":
                    return "s";
            }

            throw new NotSupportedException("HTML-tag: " + prop);
        }

        public override void SetStyle(int pos, int length, string prop, string val)
        {
        }

        /// <summary>
        /// Maps b, i, s or u to its FontStyle flag and any other token to Regular, then sets that
        /// flag on fontstyle or, with not, clears it. Bold|Italic with token "i" and not true gives
        /// Bold; token "strong" changes nothing.
        /// </summary>
        private static FontStyle ModifyFontStyle(string token, bool not, FontStyle fontstyle = FontStyle.Regular)
        {
            FontStyle style = FontStyle.Regular;
            style |= ((token == "b") ? FontStyle.Bold : FontStyle.Regular);
            style |= ((token == "i") ? FontStyle.Italic : FontStyle.Regular);
            style |= ((token == "s") ? FontStyle.Strikeout : FontStyle.Regular);
            style |= ((token == "u") ? FontStyle.Underline : FontStyle.Regular);

            if (not)
            {
                fontstyle &= ~style;
            }
            else
            {
                fontstyle |= style;
            }

            return fontstyle;
        }
        /// <summary>
        /// Resets style, size and family from TagSoupHTMLParser.StyleDefaults; ForeColor and
        /// Padding keep their current values.
        /// </summary>
        private void SetDefault(ParserInterface parserinterface)
        {
            parserinterface.FontStyle = FontStyle.Regular;
            parserinterface.FontSize = (float)TagSoupHTMLParser.StyleDefaults.PFontSize;
            parserinterface.FontFamily = TagSoupHTMLParser.StyleDefaults.PFontFamily;
        }


        /// <summary>
        /// Turns a style string into a name-to-value map with m_AttributeRegEx; names keep their
        /// case, and a name declared twice makes ToDictionary throw ArgumentException.
        /// </summary>
        private IDictionary<string, string> GetCSS(string val)
        {
            var matches = m_AttributeRegEx.Matches(val);
            return matches.Cast<Match>().ToDictionary(match => match.Groups["name"].Value, match => match.Groups["value"].Value);
        }
    }
}

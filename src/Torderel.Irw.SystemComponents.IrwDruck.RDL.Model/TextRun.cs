namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;

    /// <summary>
    /// Wraps a textrun element in a report.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TextRun : ReportBase
    {
        /// <summary>
        /// XML name of this element
        /// </summary>
        public static readonly XName XmlName = nsRDL + "TextRun";

        /// <summary>
        /// Create a new textrun element
        /// </summary>
        /// <param name="ele">The xmlelement</param>
        public TextRun(XElement ele)
            : base(ele)
        {
        }

        /// <summary>
        /// Implicit converter from <see cref="XElement"/> to <see cref="TextRun"/>
        /// </summary>
        /// <param name="x">The XElement</param>
        /// <returns>The TextRun</returns>
        public static implicit operator TextRun(XElement x)
        {
            // Conversion goes through ReportFactory, so wrapper creation follows the factory's
            // rules instead of calling the constructor directly.
            return (TextRun)ReportFactory.Create(x, typeof(TextRun));
        }

        /// <summary>
        /// Implicit converter from <see cref="TextRun"/> to <see cref="XElement"/>
        /// </summary>
        /// <param name="x">The TextRun</param>
        /// <returns>The XElement</returns>
        public static implicit operator XElement(TextRun x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Creates a new textrun
        /// </summary>
        /// <returns>The new XElement</returns>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// The anonymous label of the expression.
        /// </summary>
        public string Label
        {
            get
            {
                return (string)GetProperty("Label", typeof(string));
            }

            set
            {
                SetProperty("Label", value);
            }
        }

        /// <summary>
        /// The (part of the) value of the text run 
        /// </summary>
        public object Value
        {
            get
            {
                return GetProperty("Value", typeof(object));
            }

            set
            {
                this.SetProperty("Value", value);
            }
        }

        /// <summary>
        /// The style of the textrun
        /// </summary>
        public Style Style
        {
            get
            {
                return (Style)GetProperty("Style", typeof(Style));
            }

            set
            {
                this.SetProperty("Style", value);
            }
        }

        /// <summary>
        /// Get the style of the textrun
        /// </summary>
        /// <returns>The style element</returns>
        public Style GetStyle()
        {
            // Get-or-create: when Style is missing, an empty Style element is added, so repeated
            // calls return the same element.
            Style e = (Style)GetProperty("Style", typeof(Style));
            if (e != null)
            {
                return e;
            }

            if (e == null)
            {
                e = Style.Create();
                this.SetProperty("Style", e);
            }

            return e;
        }

        /// <summary>
        /// The Action to perform when a user selects the text in a text box that is rendered in HTML.
        /// </summary>
        public ActionInfo ActionInfo
        {
            get
            {
                return (ActionInfo)GetProperty("ActionInfo", typeof(ActionInfo));
            }

            set
            {
                this.SetProperty("ActionInfo", value);
            }
        }

        /// <summary>
        /// Get the actioninfo of the textrun
        /// </summary>
        /// <returns>The action info element</returns>
        public ActionInfo GetActionInfo()
        {
            // Get-or-create: adds an empty ActionInfo element when none exists yet.
            ActionInfo e = (ActionInfo)GetProperty("ActionInfo", typeof(ActionInfo));
            if (e != null)
            {
                return e;
            }

            if (e == null)
            {
                e = ActionInfo.Create();
                this.SetProperty("ActionInfo", e);
            }

            return e;
        }

        /// <summary>
        /// Specifies the tool tip to be displayed for a text run.
        /// </summary>
        public string ToolTip
        {
            get
            {
                return (string)GetProperty("ToolTip", typeof(string));
            }

            set
            {
                SetProperty("ToolTip", value);
            }
        }

        /// <summary>
        /// Of MarkupTypeEnum Type is optional. Specifies the type of markup to use for the Value of the text run.          
        /// </summary>
        public MarkupTypeEnum MarkupType
        {
            get
            {
                return (MarkupTypeEnum)GetProperty("MarkupType", typeof(MarkupTypeEnum));
            }

            set
            {
                this.SetProperty("MarkupType", value);
            }
        }

        /// <summary>
        /// Get/Set the string content of the report text run.
        /// </summary>
        public string Text
        {
            get
            {
                // Reads the Value element as a string. DisplayTexte calls StartsWith on this, so a
                // run without a value cannot be parsed there.
                string text = GetProperty("Value");

                return text;
            }

            set
            {
                // Writes the Value element first, so the lookup below normally finds it. The check
                // covers a Value element that was not created.
                SetProperty("Value", value);

                // #29668 xml:preserve auf textnode setzen für korrekte formatierung nach wechsel in designer
                // see for WhitespaceHandling and XmlSaveOption = SaveOptions.ReormatContent in Designer
                if (this.XEle.Element(nsRDL + "Value") == null)
                {
                    XElement v = new XElement(nsRDL + "Value");
                    this.XEle.Add(v);
                }

                // xml:space="preserve" keeps leading, trailing and repeated spaces of the run when
                // the document is saved with reformatting and loaded again.
                this.XEle.Element(nsRDL + "Value").SetAttributeValue(XNamespace.Xml.GetName("space"), "preserve");
            }
        }

        /// <summary>
        /// Concatenates the display texts of the text run.
        /// </summary>
        /// <returns>The text cooked for ausdruck.</returns>
        public string DisplayText()
        {
            // Joins all parts with no separator. For the example, the result is "Summe: {Betrag}".
            return DisplayTexte().Aggregate("", (s, s1) => s + s1);
        }

        /// <summary>
        /// The display text of an expression, built from the label
        /// </summary>
        public string AusdruckText
        {
            get
            {
                string label = this.Label;
                // A missing or whitespace label gives the fixed placeholder. IsNotEditable
                // compares against this exact text.
                if (string.IsNullOrWhiteSpace(label))
                {
                    return "<<Ausdruck>>";
                }
                else
                {
                    // For example, Label "Kunde" gives "{Kunde}".
                    return "{" + label + "}";
                }
            }
        }

        private static readonly RegexOptions g_RegexOptions = RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.Singleline;
        /// <summary>
        /// Matches either a call with one quoted argument, such as Code.X("name"), or a collection
        /// reference such as Fields!name.Value. Both fill the varname group.
        /// </summary>
        private static readonly Regex g_regexmethod = new Regex(@"(?<name>(\w+\.)*\w+)(\(""(?<varname>\w+)""\))|((?<type>Variables|Fields|Parameters|Globals|Globals)!(?<varname>\w+).Value)", g_RegexOptions);
        /// <summary>
        /// The trailing "&amp;" or end of text is part of each match, so that the summed match
        /// lengths can equal the full text length.
        /// </summary>
        private static readonly Regex g_regexExpression = new Regex(@"\s*((""(?<text>[^""]*)"")|(?<var>\{\w+\}))\s*(\&|$)", g_RegexOptions);
        /// <summary>
        /// Group "a" is a quoted literal without its quotes. Group "b" is a whole variable
        /// reference that is re-prefixed with "=" when splitting.
        /// </summary>
        private static readonly Regex regexvars = new Regex(@"(""(?<a>[^""]+)"")|(?<b>((\w+\.)*\w+)(\(""(\w+)""\))|((Variables|Fields|Parameters|Globals|Globals)!(\w+).Value))", g_RegexOptions);

        /// <summary>
        /// Splits the text into its display parts.
        /// </summary>
        /// <returns>The text cooked for ausdruck.</returns>
        public IEnumerable<string> DisplayTexte()
        {
            // Text starting with "=" is an expression. Anything else is returned unchanged as a
            // single part.
            string text = this.Text;

            if (text.StartsWith("="))
            {
                // Trim removes spaces and '=' from both ends, not just the leading "=".
                text = text.Trim(new char[] { ' ', '=' });

                MatchCollection mcs = g_regexmethod.Matches(text);
                // Replaces every variable reference with {name}. For example, "Summe: " &
                // Fields!Betrag.Value becomes "Summe: " & {Betrag}.
                string rowtext = g_regexmethod.Replace(text, "{${varname}}");

                // Each match is one quoted literal or one {var}, followed by "&" or the end of the
                // text. In the example, the matches are "Summe: " & and {Betrag}.
                MatchCollection m3 = g_regexExpression.Matches(rowtext);
                int len = 0;
                foreach (Match ms in m3)
                {
                    len += ms.Length;
                }

                // Alle Zeichen geparst. kein ' ' ',' ist noch übrig
                if (len == rowtext.Length)
                {
                    foreach (Match ms in m3)
                    {
                        string gtext = ms.Groups["text"].Value;

                        // Quoted literals are yielded without their quotes, and empty literals
                        // ("") are skipped.
                        if (!string.IsNullOrEmpty(gtext))
                        {
                            yield return gtext;
                            continue;
                        }

                        string gvars = ms.Groups["var"].Value;

                        if (!string.IsNullOrEmpty(gvars))
                        {
                            // Variables are yielded in braces, for example "{Betrag}", which
                            // IsExpression recognises.
                            yield return gvars;
                        }
                    }

                    yield break;
                }

                // Reached when the expression cannot be fully split. The result is the label in
                // braces, or "<<Ausdruck>>".
                yield return this.AusdruckText;
                yield break;
            }
            else
            {
                // Original Wert unveraendert ausgeben
                yield return text;
            }
        }

        /// <summary>
        /// Split an expression with multiple variables to multiple separate expressions
        /// </summary>
        /// <returns>The splitted vars expression</returns>
        private string[] SplitVarsText()
        {
            string text = this.Text;

            if (text.StartsWith("="))
            {
                // Splitting only happens when the display parsing produced more than one part. A
                // single part, or the placeholder, returns an empty array.
                string[] texte = this.DisplayTexte().ToArray();

                if (texte.Count() > 1)
                {
                    // The original text is scanned again here, not the rewritten one, so each part
                    // keeps its full reference.
                    text = text.Trim(new char[] { ' ', '=' });

                    MatchCollection m3 = regexvars.Matches(text);
                    List<string> splitexp = new List<string>();

                    foreach (Match ms in m3)
                    {
                        foreach (Capture m in ms.Groups["a"].Captures)
                        {
                            if (!string.IsNullOrEmpty(m.Value))
                            {
                                splitexp.Add(m.Value);
                            }
                        }

                        foreach (Capture m in ms.Groups["b"].Captures)
                        {
                            if (!string.IsNullOrEmpty(m.Value))
                            {
                                // Each variable reference becomes its own expression, for example
                                // "=Fields!Betrag.Value". Literals stay plain text without quotes.
                                splitexp.Add("=" + m.Value);
                            }
                        }
                    }

                    return splitexp.ToArray();
                }
            }

            return new string[0];
        }

        /// <summary>
        /// Split the current expression for multiple variables
        /// </summary>
        public void SplitVars()
        {
            var exps = this.SplitVarsText();
            // Zero or one part means there is nothing to split, and the run stays unchanged.
            if (exps.Count() <= 1)
            {
                return;
            }

            // The parent must be a TextRuns collection, because new runs are inserted into it as
            // siblings.
            TextRuns p = (TextRuns)this.Parent;
            TextRun pre = null;
            TextRun n;
            foreach (string exp in exps)
            {
                if (pre == null)
                {
                    // current node for first text
                    this.Text = exp;
                    // The first part reuses this run, so its position, style and other elements
                    // stay the same.
                    pre = this;
                }
                else
                {
                    // Later parts are clones of this run, so they inherit its style, and they are
                    // chained after the previous one to keep the original order.
                    n = (TextRun)this.Clone();
                    n.Text = exp;
                    p.AddAfter(pre, n);
                    pre = n;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is an expression.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is expression; otherwise, <c>false</c>.
        /// </value>
        public bool IsExpression
        {
            get
            {
                // This uses the joined display text, so a Text that is a plain literal starting
                // with "{" and ending with "}" also counts as an expression.
                string t = this.DisplayText();

                bool isex = t == this.AusdruckText;

                isex |= t.StartsWith("{") && t.EndsWith("}");
                // A display text only starts with "=" when Text is not an expression (expressions
                // are trimmed of "="), so this catches only plain text beginning with "=".
                isex |= t.StartsWith("=");
                return isex;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is not editable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is not editable; otherwise, <c>false</c>.
        /// </value>
        public bool IsNotEditable
        {
            get
            {
                string t = this.DisplayText();
                // True only when the expression could not be split into literals and variables,
                // that is, when only the placeholder is shown.
                bool isex = t == this.AusdruckText;

                return isex;
            }
        }

        /// <summary>
        /// Sets a new style for a substring of the text run.
        /// </summary>
        /// <param name="start">The start position in the expression</param>
        /// <param name="len">The length of the substring to be modified.</param>
        /// <param name="newstyle">The new style</param>
        public void SetNewStyle(int start, int len, Style newstyle)
        {
            // Clamps len to at most Text.Length: min(start + len, start + Text.Length) - start
            // equals min(len, Text.Length). For example, start 2, len 10 and a 5-character text
            // give 5.
            len = Math.Min(start + len, start + this.Text.Length) - start;

            // After Split, this instance holds only the selected substring, so the style below
            // applies to that part alone.
            this.Split(start, len);
            this.Style = newstyle;
        }

        /// <summary>
        /// Modifies a style property for a substring of the text run.
        /// </summary>
        /// <param name="start">The start position in the expression</param>
        /// <param name="len">The length of the substring to be modified.</param>
        /// <param name="property">The style property</param>
        /// <param name="value">The value</param>
        public void ModifyStyle(int start, int len, string property, string value)
        {
            // Same clamp as in SetNewStyle: the result is min(len, Text.Length), and start is not
            // checked here.
            len = Math.Min(start + len, start + this.Text.Length) - start;

            // After Split, this instance holds only the selected substring, and the neighbouring
            // clones keep their previous style.
            this.Split(start, len);

            // An empty or whitespace value removes the style property instead of writing an empty
            // element.
            if (string.IsNullOrWhiteSpace(value))
            {
                if (this.Style != null)
                {
                    this.Style.RemoveProperty(property);
                }
            }
            else
            {
                // Creates the Style element and the property element on the way if they are
                // missing.
                this.SetCreateProperties(new string[] { "Style", property }, value);
            }
        }

        /// <summary>
        /// split expression with start and length of the substring into.
        /// </summary>
        /// <param name="start">The start position in the expression</param>
        /// <param name="len">The length of the substring to be modified.</param>
        private void Split(int start, int len)
        {
            // clone our textrun and assigned parameters
            TextRuns p = (TextRuns)this.Parent;

            // The prefix clone goes before this run. For "Hallo Welt" with start 6 and len 4, it
            // gets "Hallo " and this run becomes "Welt".
            if (start > 0)
            {
                var c1 = (TextRun)this.Clone();
                c1.Text = this.Text.Substring(0, start);

                p.AddBefore(this, c1);
            }

            // A suffix clone is only needed when the selection ends before the end of the text.
            if (start + len < this.Text.Length)
            {
                TextRun c2 = (TextRun)this.Clone();
                c2.Text = this.Text.Substring(start + len);
                p.AddAfter(this, c2);
            }

            // modify this textrun to second part
            if (len > 0)
            {
                this.Text = this.Text.SubstringS(start, len);
            }
            else
            {
                // remove if more than one element
                if (p.Count > 1)
                {
                    p.Remove(this);
                }
            }
        }

        /// <summary>
        /// Split the specified position.
        /// </summary>
        /// <param name="pos">The pos.</param>
        /// <returns>The new teile</returns>
        internal TextRun Split(int pos)
        {
            TextRuns p = (TextRuns)this.Parent;

            TextRun c2 = (TextRun)this.Clone();
            // Expressions are never cut at a character position. The new run starts empty and this
            // run keeps its whole text.
            if (pos >= 0 && !this.IsExpression)
            {
                c2.Text = this.Text.SubstringS(pos, int.MaxValue);
            }
            else
            {
                c2.Text = string.Empty;
            }

            // The new run is always inserted directly after this one, even when it is empty.
            p.AddAfter(this, c2);

            // This must come after c2 is filled, because c2 reads the tail of the text that is
            // still untruncated.
            if (pos >= 0 && !this.IsExpression)
            {
                this.Text = this.Text.SubstringS(0, pos);
            }

            return c2;
        }

        /// <summary>
        /// The markuptype enum
        /// </summary>
        public enum MarkupTypeEnum
        {
            /// <summary>
            /// None
            /// </summary>
            None,

            /// <summary>
            /// Html
            /// </summary>
            HTML
        }
    }

    /// <summary>
    /// The ToggleImage element
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ToggleImage : ReportBase
    {
        /// <summary>
        /// XML name of this element
        /// </summary>
        public static readonly XName XmlName = nsRDL + "ToggleImage";

        /// <summary>
        /// Create a new ToggleImage element
        /// </summary>
        /// <param name="ele">The xmlelement</param>
        public ToggleImage(XElement ele) : base(ele)
        {
        }

        /// <summary>
        /// Implicit converter from <see cref="XElement"/> to <see cref="ToggleImage"/>
        /// </summary>
        /// <param name="x">The XElement</param>
        /// <returns>The ToggleImage</returns>
        public static implicit operator ToggleImage(XElement x)
        {
            return (ToggleImage)ReportFactory.Create(x, typeof(ToggleImage));
        }

        /// <summary>
        /// Implicit converter from <see cref="ToggleImage"/> to <see cref="XElement"/>
        /// </summary>
        /// <param name="x">The ToggleImage</param>
        /// <returns>The XElement</returns>
        public static implicit operator XElement(ToggleImage x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Creates a new ToggleImage.
        /// </summary>
        /// <returns>The XElement</returns>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Specifies the initial state of the toggle group. Required if you are using a plus/minus collection to denote expanded/collapsed state. This property has no meaning and will be ignored in single-instance toggled items.
        /// </summary>
        public bool InitialState
        {
            get
            {
                // The cast assumes GetProperty returns a bool value when the element is absent.
                return (bool)GetProperty("InitialState", typeof(bool));
            }

            set
            {
                this.SetProperty("InitialState", value);
            }
        }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class UserSort : ReportBase
    {
        public static readonly XName XmlName = nsRDL + "UserSort";

        public UserSort(XElement ele) : base(ele)
        {
        }

        /// <summary>
        /// Implicit converter from <see cref="XElement"/> to <see cref="UserSort"/>
        /// </summary>
        /// <returns>The user sort.</returns>
        public static implicit operator UserSort(XElement x)
        {
            return (UserSort)ReportFactory.Create(x, typeof(UserSort));
        }

        /// <summary>
        /// Implicit converter from <see cref="UserSort"/> to <see cref="XElement"/>
        /// </summary>
        /// <returns>The XElement</returns>
        public static implicit operator XElement(UserSort x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Create a new user sort
        /// </summary>
        /// <returns>As XElement</returns>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Defines values for a user sort.
        /// </summary>
        public object SortExpression
        {
            get
            {
                return GetProperty("SortExpression", typeof(object));
            }

            set
            {
                this.SetProperty("SortExpression", value);
            }
        }

        /// <summary>
        /// The scope in which the sort expression is evaluated.
        /// </summary>
        public string SortExpressionScope
        {
            get
            {
                return (string)GetProperty("SortExpressionScope", typeof(string));
            }

            set
            {
                SetProperty("SortExpressionScope", value);
            }
        }

        /// <summary>
        /// Identifies a data region or grouping to sort.
        /// </summary>
        public string SortTarget
        {
            get
            {
                return (string)GetProperty("SortTarget", typeof(string));
            }

            set
            {
                SetProperty("SortTarget", value);
            }
        }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Image : ReportItem
    {
        public static readonly XName XmlName = nsRDL + "Image";

        public Image(XElement ele) : base(ele)
        {
        }

        /// <summary>
        /// Implicit converter from <see cref="XElement"/> to <see cref="Image"/>
        /// </summary>
        /// <returns>The image of the report.</returns>
        public static implicit operator Image(XElement x)
        {
            return (Image)ReportFactory.Create(x, typeof(Image));
        }

        /// <summary>
        /// Implicit converter from <see cref="Image"/> to <see cref="XElement"/>
        /// </summary>
        /// <returns>The XElement</returns>
        public static implicit operator XElement(Image x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Create a new image
        /// </summary>
        /// <returns>As XElement</returns>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Required string value that indicates the source for the image.
        /// </summary>
        public enum SourceEnum
        {
            /// <summary>
            /// The image is obtained from an external source that is identified by using a URI.
            /// </summary>
            External = 0,

            /// <summary>
            /// The image is contained within the report definition. The literal value is the name of the image that is defined in the Image collection in Image Collection.
            /// </summary>
            Embedded,

            /// <summary>
            /// The image is obtained from a field in the current dataset. You should use only the first value of the dataset. 
            /// If you want to display multiple data driven image you have to use the list or tablix control.
            /// </summary>
            Database
        }

        /// <summary>
        /// Spezifies the source of the image
        /// The literal values are of the SourceEnum Type.
        /// </summary>
        public SourceEnum Source
        {
            get
            {
                return (SourceEnum)GetProperty("Source", typeof(SourceEnum));
            }

            set
            {
                this.SetProperty("Source", value);
            }
        }

        /// <summary>
        /// The value of the property depends on the source
        /// </summary>
        public object Value
        {
            get
            {
                return GetProperty("Value", typeof(object));
            }

            set
            {
                this.SetProperty("Value", value);
            }
        }

        /// <summary>
        /// MIME Type of the image. This optional element is not valid if the value of Source is Database.
        /// </summary>
        public string MIMEType
        {
            get
            {
                return (string)GetProperty("MIMEType", typeof(string));
            }

            set
            {
                SetProperty("MIMEType", value);
            }
        }

        /// <summary>
        /// How to size an image in the containing Image Element.
        /// </summary>
        public enum SizingEnum
        {
            /// <summary>
            /// AutoSize increases the size of the element to fit the dimensions of the image. Padding is also added to the element, if it has been specified. Your report cannot be larger than 23 inches x 23 inches. If your report is larger than the maximum supported size, your size settings will be overridden by the maximum supported size.
            /// </summary>
            AutoSize = 0,

            /// <summary>
            /// Fit increases or decreases the dimensions of the image proportionally to fit into the available space.
            /// </summary>
            Fit,

            /// <summary>
            /// FitProportional increases or decreases the dimensions of the image proportionally and independently of the size of the element. This mode clips the image vertically or horizontally as appropriate.
            /// </summary>
            FitProportional,

            /// <summary>
            /// Clip places the image within the upper-left corner of the containing rectangle. Overflow image content is cropped.
            /// </summary>
            Clip
        }

        /// <summary>
        /// Gets or sets the sizing.
        /// </summary>
        /// <value>
        /// The sizing.
        /// </value>
        public SizingEnum Sizing
        {
            get
            {
                return (SizingEnum)GetProperty("Sizing", typeof(SizingEnum));
            }

            set
            {
                this.SetProperty("Sizing", value);
            }
        }

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <returns>The image or null if no valid image ist available.</returns>
        public System.Drawing.Image GetImage()
        {
            // Embedded images are looked up by name in the report that contains them. Without a
            // name or a report, the result is null.
            if (this.Source == SourceEnum.Embedded)
            {
                string embeddedName = this.Value == null ? null : this.Value.ToString();

                if (string.IsNullOrWhiteSpace(embeddedName))
                {
                    return null;
                }

                var r = this.GetReport();

                if (r != null)
                {
                    // The loaded image goes through the same size correction that the report
                    // engine applies, so the designer dimensions match rendering.
                    return r.GetEmbeddedImage(embeddedName).CorrectSizeLikeRDLEngine();
                }
            }
            else if (this.Source == SourceEnum.External)
            {
                if (this.Value == null)
                {
                    return null;
                }

                string path = this.Value.ToString();

                // The prefix check is case-insensitive, and exactly the 5 characters of "file:"
                // are removed. For example, "file:C:\\bild.png" becomes "C:\\bild.png".
                if (path.ToLower().StartsWith("file:"))
                {
                    path = path.Remove(0, 5);
                }

                // A missing file yields null instead of an exception, and callers such as the
                // AutoSize handling then leave the size unchanged.
                if (string.IsNullOrWhiteSpace(path) || !System.IO.File.Exists(path))
                {
                    return null;
                }

                return Torderel.Irw.SystemComponents.Reports.Kernel.Helper.LoadImage(path).CorrectSizeLikeRDLEngine();
            }
            else
            {
                // Database images depend on data that is unknown at design time, so any source
                // other than Embedded or External throws.
                throw new NotSupportedException();
            }

            return null;
        }

        /// <summary>
        /// Does the property changed event.
        /// </summary>
        /// <param name="s">The s.</param>
        protected override void DoPropertyChangedEvent(string s)
        {
            base.DoPropertyChangedEvent(s);
            // Only changes to these three properties affect the image dimensions, and other
            // properties do not reload the image.
            if (s == "Sizing" || s == "Value" || s == "Source")
            {
                // Only AutoSize adjusts the item size. Other sizing modes keep the size the user
                // set.
                if (this.Sizing == SizingEnum.AutoSize && this.Source != SourceEnum.Database)
                {
                    var img = this.GetImage();
                    if (img != null)
                    {
                        // Converts pixels to millimetres using the image's own DPI. For example,
                        // 300 px at 300 DPI gives 25.4 mm.
                        this.Width = (float)img.Width.ToMillimeters(img.HorizontalResolution);
                        this.Height = (float)img.Height.ToMillimeters(img.VerticalResolution);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the name of the display.
        /// </summary>
        /// <value>
        /// The name of the display.
        /// </value>
        public override string DisplayName
        {
            get
            {
                // The designer shows this fixed display name for every image, whatever its source.
                return "Bild";
            }
        }
    }

    /// <summary>
    /// A subreport element.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Subreport : ReportItem
    {
        public static readonly XName XmlName = nsRDL + "Subreport";

        public Subreport(XElement ele) : base(ele)
        {
        }

        /// <summary>
        /// Implicit converter from <see cref="XElement"/> to <see cref="Subreport"/>
        /// </summary>
        /// <returns>The subreport.</returns>
        public static implicit operator Subreport(XElement x)
        {
            return (Subreport)ReportFactory.Create(x, typeof(Subreport));
        }

        /// <summary>
        /// Implicit converter from <see cref="Subreport"/> to <see cref="XElement"/>
        /// </summary>
        /// <returns>The XElement</returns>
        public static implicit operator XElement(Subreport x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Create a new subreport
        /// </summary>
        /// <returns>As XElement</returns>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// The name of the report to be rendered in the Subreport Element.
        /// </summary>
        /// <value>
        /// The name of the report.
        /// </value>
        public string ReportName
        {
            get
            {
                return (string)GetProperty("ReportName", typeof(string));
            }

            set
            {
                SetProperty("ReportName", value);
            }
        }

        /// <summary>
        /// Gets or sets the parameters.
        /// </summary>
        /// <value>
        /// The parameters.
        /// </value>
        public Parameters Parameters
        {
            get
            {
                return (Parameters)GetProperty("Parameters", typeof(Parameters));
            }

            set
            {
                this.SetProperty("Parameters", value);
            }
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <returns>The parameters</returns>
        public Parameters GetParameters()
        {
            // Get-or-create: adds an empty Parameters collection when the subreport has none.
            Parameters p = (Parameters)GetProperty("Parameters", typeof(Parameters));
            if (p != null)
            {
                return p;
            }

            if (p == null)
            {
                p = Parameters.Create();
                this.SetProperty("Parameters", p);
            }

            return p;
        }

        /// <summary>
        /// Message displayed when a Subreport Element does not return data.
        /// </summary>
        public string NoRowsMessage
        {
            get
            {
                return (string)GetProperty("NoRowsMessage", typeof(string));
            }

            set
            {
                SetProperty("NoRowsMessage", value);
            }
        }

        /// <summary>
        /// If MergeTransactions is set to True and the same source data connection is used by the Parent Report Element as well as by the Detail Element and Subreport Element, the rowset is not regenerated unless there is a change in the key values. Doing so can help conserve resources and therefore report processing time.
        /// </summary>
        public bool MergeTransactions
        {
            get
            {
                return (bool)GetProperty("MergeTransactions", typeof(bool));
            }

            set
            {
                this.SetProperty("MergeTransactions", value);
            }
        }

        /// <summary>
        /// If KeepTogether is set to "True" a Subreport Element is not split across pages. 
        /// If set to "False," the Subreport can be split across pages.
        /// </summary>
        public bool KeepTogether
        {
            get
            {
                return (bool)GetProperty("KeepTogether", typeof(bool));
            }

            set
            {
                this.SetProperty("KeepTogether", value);
            }
        }

        /// <summary>
        /// If OmitBorderOnPageBreak is set to True, the border for the Subreport Element is not shown (omitted) where the Subreport Element is split across a page break. 
        /// If set to False, the border for the Subreport Element is shown.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [omit border on page break]; otherwise, <c>false</c>.
        /// </value>
        public bool OmitBorderOnPageBreak
        {
            get
            {
                return (bool)GetProperty("OmitBorderOnPageBreak", typeof(bool));
            }

            set
            {
                this.SetProperty("OmitBorderOnPageBreak", value);
            }
        }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Parameters : ReportCollection<Parameter>
    {
        public static readonly XName XmlName = nsRDL + "Parameters";

        public Parameters(XElement ele) : base(ele)
        {
        }

        /// <summary>
        /// Implicit converter from <see cref="XElement"/> to <see cref="Parameters"/>
        /// </summary>
        /// <returns>The parameters.</returns>
        public static implicit operator Parameters(XElement x)
        {
            return (Parameters)ReportFactory.Create(x, typeof(Parameters));
        }

        /// <summary>
        /// Implicit converter from <see cref="Parameters"/> to <see cref="XElement"/>
        /// </summary>
        /// <returns>The XElement</returns>
        public static implicit operator XElement(Parameters x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Create a new parameters collection
        /// </summary>
        /// <returns>As XElement</returns>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Parameter : ReportBase
    {
        public static readonly XName XmlName = nsRDL + "Parameter";

        public Parameter(XElement ele) : base(ele)
        {
        }

        /// <summary>
        /// Implicit converter from <see cref="XElement"/> to <see cref="Parameter"/>
        /// </summary>
        /// <returns>The parameter.</returns>
        public static implicit operator Parameter(XElement x)
        {
            return (Parameter)ReportFactory.Create(x, typeof(Parameter));
        }

        /// <summary>
        /// Implicit converter from <see cref="Parameter"/> to <see cref="XElement"/>
        /// </summary>
        /// <returns>The XElement</returns>
        public static implicit operator XElement(Parameter x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Create a new parameter
        /// </summary>
        /// <returns>As XElement</returns>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Allowed expressions in Parameter include expression, report, global, and user.
        /// </summary>
        public object Value
        {
            get
            {
                return GetProperty("Value", typeof(object));
            }

            set
            {
                this.SetProperty("Value", value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [omit].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [omit]; otherwise, <c>false</c>.
        /// </value>
        public bool Omit
        {
            get
            {
                return (bool)GetProperty("Omit", typeof(bool));
            }

            set
            {
                this.SetProperty("Omit", value);
            }
        }
    }

    /// <summary>
    /// A report region for a group which does hav a PageBreak, Filters, SortExpressions and PageName.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DataRegion : ReportItem
    {
        public static readonly XName XmlName = nsRDL + "DataRegion";

        public DataRegion(XElement ele) : base(ele)
        {
        }

        /// <summary>
        /// Implicit converter from <see cref="XElement"/> to <see cref="DataRegion"/>
        /// </summary>
        /// <returns>The data region.</returns>
        public static implicit operator DataRegion(XElement x)
        {
            return (DataRegion)ReportFactory.Create(x, typeof(DataRegion));
        }

        /// <summary>
        /// Implicit converter from <see cref="DataRegion"/> to <see cref="XElement"/>
        /// </summary>
        /// <returns>The XElement</returns>
        public static implicit operator XElement(DataRegion x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Create a new data region
        /// </summary>
        /// <returns>As XElement</returns>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Message displayed when the data region does not return data
        /// </summary>
        public string NoRowsMessage
        {
            get
            {
                return (string)GetProperty("NoRowsMessage", typeof(string));
            }

            set
            {
                SetProperty("NoRowsMessage", value);
            }
        }

        /// <summary>
        /// The name of the dataset to use as a source of data for this grouping.
        /// </summary>
        public string DataSetName
        {
            get
            {
                return (string)GetProperty("DataSetName", typeof(string));
            }

            set
            {
                SetProperty("DataSetName", value);
            }
        }

        /// <summary>
        /// The page break subelement. For more information, see PageBreak Element.
        /// </summary>
        public PageBreak PageBreak
        {
            get
            {
                return (PageBreak)GetProperty("PageBreak", typeof(PageBreak));
            }

            set
            {
                this.SetProperty("PageBreak", value);
            }
        }

        /// <summary>
        /// Gets or sets the PageBreak.
        /// </summary>
        /// <returns>The page break</returns>
        public PageBreak GetPageBreak()
        {
            // Get-or-create: adds an empty PageBreak element when none exists.
            PageBreak p = (PageBreak)GetProperty("PageBreak", typeof(PageBreak));
            if (p != null)
            {
                return p;
            }

            if (p == null)
            {
                p = PageBreak.Create();
                this.SetProperty("PageBreak", p);
            }

            return p;
        }
        
        /// <summary>
        /// The filters collection subelement. For more information, see Filters Element .
        /// </summary>
        public Filters Filters
        {
            get
            {
                return (Filters)GetProperty("Filters", typeof(Filters));
            }

            set
            {
                this.SetProperty("Filters", value);
            }
        }

        /// <summary>
        /// Get the filters of the data region
        /// </summary>
        /// <returns>The filters element</returns>
        public Filters GetFilters()
        {
            // Get-or-create: adds an empty Filters element when the data region has none.
            Filters e = (Filters)GetProperty("Filters", typeof(Filters));
            if (e != null)
            {
                return e;
            }

            if (e == null)
            {
                e = Filters.Create();
                this.SetProperty("Filters", e);
            }

            return e;
        }

        /// <summary>
        /// For more information, see SortExpressions Element.
        /// </summary>
        public SortExpressions SortExpressions
        {
            get
            {
                return (SortExpressions)GetProperty("SortExpressions", typeof(SortExpressions));
            }

            set
            {
                this.SetProperty("SortExpressions", value);
            }
        }

        /// <summary>
        /// Gets the sort expressions.
        /// </summary>
        /// <returns>The sort expressions element</returns>
        public SortExpressions GetSortExpressions()
        {
            // Get-or-create: adds an empty SortExpressions element when none exists.
            SortExpressions e = (SortExpressions)GetProperty("SortExpressions", typeof(SortExpressions));
            if (e != null)
            {
                return e;
            }

            if (e == null)
            {
                e = SortExpressions.Create();
                this.SetProperty("SortExpressions", e);
            }

            return e;
        }

        /// <summary>
        /// The page name of the data region.
        /// </summary>
        public string PageName
        {
            get
            {
                return (string)GetProperty("PageName", typeof(string));
            }

            set
            {
                SetProperty("PageName", value);
            }
        }
    }

    /// <summary>
    /// A report region for a group.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Group : ReportBase
    {
        public static readonly XName XmlName = nsRDL + "Group";

        public Group(XElement ele) : base(ele)
        {
        }

        /// <summary>
        /// Implicit converter from <see cref="XElement"/> to <see cref="Group"/>
        /// </summary>
        /// <returns>The group.</returns>
        public static implicit operator Group(XElement x)
        {
            return (Group)ReportFactory.Create(x, typeof(Group));
        }

        /// <summary>
        /// Implicit converter from <see cref="Group"/> to <see cref="XElement"/>
        /// </summary>
        /// <returns>The XElement</returns>
        public static implicit operator XElement(Group x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Create a new group
        /// </summary>
        /// <returns>As XElement</returns>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Specifies an overriding label for the grouping in the document map.
        /// </summary>
        public string DocumentMapLabel
        {
            get
            {
                return (string)GetProperty("DocumentMapLabel", typeof(string));
            }

            set
            {
                SetProperty("DocumentMapLabel", value);
            }
        }

        /// <summary>
        /// The expressions used to group the report. For more information, see GroupExpressions Element.
        /// </summary>
        public GroupExpressions GroupExpressions
        {
            get
            {
                return (GroupExpressions)GetProperty("GroupExpressions", typeof(GroupExpressions));
            }

            set
            {
                this.SetProperty("GroupExpressions", value);
            }
        }

        /// <summary>
        /// Gets or sets the GroupExpressions.
        /// </summary>
        /// <returns>The GroupExpressions.</returns>
        public GroupExpressions GetGroupExpressions()
        {
            // Get-or-create: adds an empty GroupExpressions collection when the group has none.
            GroupExpressions p = (GroupExpressions)GetProperty("GroupExpressions", typeof(GroupExpressions));
            if (p != null)
            {
                return p;
            }

            if (p == null)
            {
                p = GroupExpressions.Create();
                this.SetProperty("GroupExpressions", p);
            }

            return p;
        }
        
        /// <summary>
        /// A recursive grouping mode where it is possible to use the output from the same grouping as the input for that grouping. For a description of a domain, see the Scope Element and Recursive Hierarchies in Report Definitions.
        /// </summary>
        public string DomainScope
        {
            get
            {
                return (string)GetProperty("DomainScope", typeof(string));
            }

            set
            {
                SetProperty("DomainScope", value);
            }
        }

        /// <summary>
        /// The page break subelement. For more information, see PageBreak Element.
        /// </summary>
        public PageBreak PageBreak
        {
            get
            {
                return (PageBreak)GetProperty("PageBreak", typeof(PageBreak));
            }

            set
            {
                this.SetProperty("PageBreak", value);
            }
        }

        /// <summary>
        /// Gets or sets the PageBreak.
        /// </summary>
        /// <returns>The page break</returns>
        public PageBreak GetPageBreak()
        {
            // Get-or-create: adds an empty PageBreak element to the group when missing.
            PageBreak p = (PageBreak)GetProperty("PageBreak", typeof(PageBreak));
            if (p != null)
            {
                return p;
            }

            if (p == null)
            {
                p = PageBreak.Create();
                this.SetProperty("PageBreak", p);
            }

            return p;
        }

        /// <summary>
        /// The filters collection subelement. For more information, see Filters Element .
        /// </summary>
        public Filters Filters
        {
            get
            {
                return (Filters)GetProperty("Filters", typeof(Filters));
            }

            set
            {
                this.SetProperty("Filters", value);
            }
        }

        /// <summary>
        /// Get the filters of the group
        /// </summary>
        /// <returns>The filters element</returns>
        public Filters GetFilters()
        {
            // Get-or-create: adds an empty Filters element to the group when missing.
            Filters e = (Filters)GetProperty("Filters", typeof(Filters));
            if (e != null)
            {
                return e;
            }

            if (e == null)
            {
                e = Filters.Create();
                this.SetProperty("Filters", e);
            }

            return e;
        }
        
        /// <summary>
        /// An XML representation of the recursive hierarchy. This output is the join of the fields of the corresponding dataset on the parent fields of the corresponding report items. 
        /// </summary>
        public object ParentGroup
        {
            get
            {
                return GetProperty("ParentGroup", typeof(object));
            }

            set
            {
                this.SetProperty("ParentGroup", value);
            }
        }

        /// <summary>
        /// The name of the output for the contents inside this grouping.
        /// </summary>
        public string DataElementName
        {
            get
            {
                return (string)GetProperty("DataElementName", typeof(string));
            }

            set
            {
                SetProperty("DataElementName", value);
            }
        }

        /// <summary>
        /// Value indicating whether the DataElementName property is emitted.
        /// </summary>
        public enum DataElementOutputEnum
        {
            /// <summary>
            /// The DataElementName property is emitted.
            /// </summary>
            Output = 0,

            /// <summary>
            /// The DataElementName property is not emitted.
            /// </summary>
            NoOutput
        }

        /// <summary>
        /// Indicates whether the DataElementName property is emitted.
        /// </summary>
        public DataElementOutputEnum DataElementOutput
        {
            get
            {
                return (DataElementOutputEnum)GetProperty("DataElementOutput", typeof(DataElementOutputEnum));
            }

            set
            {
                this.SetProperty("DataElementOutput", value);
            }
        }

        /// <summary>
        /// A collection of custom properties specific to the grouping. For more information, see Variables Element (Multiple Collections) .
        /// </summary>
        public Variables Variables
        {
            get
            {
                return (Variables)GetProperty("Variables", typeof(Variables));
            }

            set
            {
                this.SetProperty("Variables", value);
            }
        }

        /// <summary>
        /// Gets the variables.
        /// </summary>
        /// <returns>The variables element</returns>
        public Variables GetVariables()
        {
            // Get-or-create: adds an empty Variables element to the group when missing.
            Variables e = (Variables)GetProperty("Variables", typeof(Variables));
            if (e != null)
            {
                return e;
            }

            if (e == null)
            {
                e = Variables.Create();
                this.SetProperty("Variables", e);
            }

            return e;
        }

        /// <summary>
        /// The page name of the group.
        /// </summary>
        public string PageName
        {
            get
            {
                return (string)GetProperty("PageName", typeof(string));
            }

            set
            {
                SetProperty("PageName", value);
            }
        }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GroupExpressions : ReportSimpleCollection<object>
    {
        public static readonly XName XmlName = nsRDL + "GroupExpressions";

        public GroupExpressions(XElement ele) : base(ele)
        {
        }

        /// <summary>
        /// Implicit converter from <see cref="XElement"/> to <see cref="GroupExpressions"/>
        /// </summary>
        /// <returns>The group expressions.</returns>
        public static implicit operator GroupExpressions(XElement x)
        {
            return (GroupExpressions)ReportFactory.Create(x, typeof(GroupExpressions));
        }

        /// <summary>
        /// Implicit converter from <see cref="GroupExpressions"/> to <see cref="XElement"/>
        /// </summary>
        /// <returns>The XElement</returns>
        public static implicit operator XElement(GroupExpressions x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Create a new group expressions collection
        /// </summary>
        /// <returns>As XElement</returns>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }
    }
}

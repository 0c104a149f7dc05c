using System.Text;
using System.Xml.Linq;
using System.ComponentModel;
using System;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using System.Collections.Generic;
using System.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    /// <summary>
    /// Enhanced custom implementation for the XML-equivalent class Textbox (in namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model).
    /// Represents the textbox item in the RDL report definition.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Textbox : ReportItem
    {
        /// <summary>
        /// Constructor. Creates a custom textbox instance from the base XElement.
        /// </summary>
        /// <param name="ele">XElement to map to a Textbox instance.</param>
        public Textbox(XElement ele)
            : base(ele)
        {
        }

        /// <summary>
        /// Implicit cast operator: Allows implicit conversion from XElement to Textbox.
        /// </summary>
        /// <param name="x">XElement to convert to a Textbox instance.</param>
        public static implicit operator Textbox(XElement x)
        {
            return (Textbox)ReportFactory.Create(x, typeof(Textbox));
        }

        /// <summary>
        /// Implicit cast operator: Allows implicit conversion from Textbox to XElement.  
        /// </summary>
        /// <param name="x">Textbox instance to convert to an XElement.</param>
        public static implicit operator XElement(Textbox x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Creates an XElement represented by this custom class.
        /// </summary>
        /// <returns>XElement with the appropriate name for this custom class.</returns>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Fixed size of the text.
        /// </summary>
        public const int FixedTextsize = 1;

        /// <summary>
        /// XML name of the RDL element represented by this custom class.
        /// </summary>
        public static readonly XName XmlName = nsRDL + "Textbox";

        /// <summary>
        /// Gets or sets the CanGrow property of the textbox, which indicates whether the textbox can expand to fit the contents of the textbox.
        /// </summary>
        public bool CanGrow
        {
            get { return (bool)GetProperty("CanGrow", typeof(bool)); }
            set { this.SetProperty("CanGrow", value); }
        }

        /// <summary>
        /// Gets or sets the CanShrink property of the textbox, which indicates whether the textbox can shrink to fit the contents of the textbox.
        /// </summary>
        public bool CanShrink
        {
            get { return (bool)GetProperty("CanShrink", typeof(bool)); }
            set { this.SetProperty("CanShrink", value); }
        }

        /// <summary>
        /// Gets or sets the HideDuplicates property of the textbox, which contains the name of a dataset containing group data.
        /// </summary>
        public string HideDuplicates
        {
            get { return (string)GetProperty("HideDuplicates", typeof(string)); }
            set { this.SetProperty("HideDuplicates", value); }
        }

        /// <summary>
        /// Gets or sets the ToggleImage property.
        /// </summary>
        public ToggleImage ToggleImage
        {
            get { return (ToggleImage)GetProperty("ToggleImage", typeof(ToggleImage)); }
            set { this.SetProperty("ToggleImage", value); }
        }

        /// <summary>
        /// Gets the toggle image from this textbox and creates a new image if none exists.
        /// </summary>
        /// <returns></returns>
        public ToggleImage GetToggleImage()
        {
            ToggleImage val = (ToggleImage)GetProperty("ToggleImage", typeof(ToggleImage));
            if (val != null)
                return val;
            if (val == null)
            {
                val = (ToggleImage)ToggleImage.Create();
                this.SetProperty("ToggleImage", val);
            }
            return val;
        }

        /// <summary>
        /// Gets or sets the UserSort property.
        /// </summary>
        public UserSort UserSort
        {
            get { return (UserSort)GetProperty("UserSort", typeof(UserSort)); }
            set { this.SetProperty("UserSort", value); }
        }

        /// <summary>
        /// Gets the sorting specification for a textbox and creates a new one if none exists.
        /// </summary>
        /// <returns></returns>
        public UserSort GetUserSort()
        {
            UserSort val = (UserSort)GetProperty("UserSort", typeof(UserSort));
            if (val != null)
                return val;
            if (val == null)
            {
                val = (UserSort)UserSort.Create();
                this.SetProperty("UserSort", val);
            }
            return val;
        }

        /// <summary>
        /// RDL value "DataElementStyle" that indicates whether data-bound contents are represented by XML attributes or elements in the generated data instances.
        /// </summary>
        public DataElementStyleEnum DataElementStyle
        {
            get { return (DataElementStyleEnum)GetProperty("DataElementStyle", typeof(DataElementStyleEnum)); }
            set { this.SetProperty("DataElementStyle", value); }
        }

        /// <summary>
        /// RDL value "KeepTogether" that indicates whether a report renderer can repaginate the report to keep the textbox with the rest of its page.
        /// </summary>
        public bool KeepTogether
        {
            get { return (bool)GetProperty("KeepTogether", typeof(bool)); }
            set { this.SetProperty("KeepTogether", value); }
        }

        /// <summary>
        /// Gets or sets the Paragraphs property.
        /// </summary>
        public Paragraphs Paragraphs
        {
            get { return (Paragraphs)GetProperty("Paragraphs", typeof(Paragraphs)); }
            set { this.SetProperty("Paragraphs", value); }
        }

        /// <summary>
        /// Gets the paragraphs that make up this textbox. Creates new paragraphs if they don't exist.
        /// </summary>
        /// <returns>Collection of paragraphs in this textbox.</returns>
        public Paragraphs GetParagraphs()
        {
            Paragraphs val = (Paragraphs)GetProperty("Paragraphs", typeof(Paragraphs));
            if (val != null)
                return val;
            if (val == null)
            {
                val = (Paragraphs)Paragraphs.Create();
                this.SetProperty("Paragraphs", val);
            }
            return val;
        }

        /// <summary>
        /// Matches text whose first non-blank character is "=", which RDL treats as an expression
        /// rather than literal text.
        /// </summary>
        private static System.Text.RegularExpressions.Regex g_regexExpression = new System.Text.RegularExpressions.Regex("^\\s*=", System.Text.RegularExpressions.RegexOptions.Compiled);

        /// <summary>
        /// RDL value containing the possible options in lists for "DataElementStyle."
        /// </summary>
        public enum DataElementStyleEnum
        {
            /// <summary>
            /// RDL value for automatic style option of DataElementStyle.
            /// </summary>
            Auto,
            /// <summary>
            /// RDL value for attribute style option of DataElementStyle.
            /// </summary>
            Attribute,
            /// <summary>
            /// RDL value for element style option of DataElementStyle.
            /// </summary>
            Element,
        }

        /// <summary>
        /// Gets the textbox's full display name, which is "Text."
        /// </summary>
        public override string DisplayName
        {
            get { return "Text"; }
        }

        /// <summary>
        /// Gets the number of characters contained in all textruns in this textbox instance.
        /// </summary>
        public int CharCount
        {
            get
            {
                // Raw text lengths are summed here, so an expression run counts with its full text
                // length, unlike Find, where it counts as one character.
                int count = (from tr in this.Descendants<TextRun>()
                             select tr.Text).Sum(str => str.Length);
                // Adds one separator per paragraph boundary; for two paragraphs "ab" and "c" the
                // count is 2 + 1 + 2 - 1 = 4. With no paragraphs the result is -1.
                count = count + this.Descendants<Paragraph>().Count() - 1;
                return count;
            }
        }

        /// <summary>
        /// Shrinks the number of textruns of this textbox to 1.
        /// </summary>
        internal void ShrinkToFirstTextrun()
        {
            // ToArray takes a snapshot first, because removing elements while the LINQ query is
            // still running would change the sequence under it.
            foreach (var textRun in this.Descendants<TextRun>().Skip(1).ToArray()) {
                // Remove also drops a paragraph whose runs become empty, so later paragraphs
                // vanish along with their runs.
                this.Remove(textRun);
            }
        }

        #region Funktionen zum Bearbeiten von Textbox-Texten im Designer

        /// <summary>
        /// Deletes a part of a textbox text.
        /// </summary>
        /// <param name="start">Start of the part in texts.</param>
        /// <param name="len">Length of the part in texts.</param>
        public void DeleteText(int start, int len)
        {
            // A zero or negative length is also where the recursion below stops.
            if (len <= 0)
                return;

            int insidepos = 0;
            // A negative insidepos means start sits on the separator after a paragraph's last run.
            TextRun r = this.Find(start, out insidepos);
            if (r == null)
                return;

            // The separator is one character: joining the paragraph uses it up, and the rest of
            // the deletion continues at the same start.
            if (insidepos < 0)
            {
                // Da geht 1 davon flöten
                this.RemoveParagraph(start);
                this.DeleteText(start, len - 1);
                return;
            }
            else
            {
                // An expression run counts as one position, so it is removed whole and costs
                // exactly one character.
                if (r.IsExpression)
                {
                    len--;
                    Remove(r);
                    this.DeleteText(start, len);
                    return;
                }

                string text = r.Text;
                // Characters still to delete after this run; for a run "hello", insidepos 2 and
                // len 5, it is 5 - 3 = 2.
                int chars2delete = len - (text.Length - insidepos);

                // When negative, the range ends inside this run.
                if (chars2delete < 0)
                {
                    // to high hit. stay within the textrun
                    r.Text = text.Remove(insidepos, len);
                    return;
                }
                else
                {
                    if (insidepos < 0)
                    {
                        Remove(r);
                    }
                    else if (text.Length > insidepos)
                    {
                        // Cuts the run from insidepos to its end; the remainder is deleted in the
                        // recursive call.
                        r.Text = text.Remove(insidepos);

                        if ((string.IsNullOrEmpty(r.Text)))
                        {
                            TextRuns trans = (TextRuns)r.Parent;
                            // Counted before removal: if this was the paragraph's only run, Remove
                            // also drops the paragraph and its separator goes with it.
                            int count = trans.Elements().Count();
                            this.Remove(r);
                            if (count == 1)
                            {
                                // Da geht 1 davon flöten
                                chars2delete--;
                            }
                        }
                    }
                    else
                    {
                        // delete until the end
                        Paragraph newpara = this.GetNextParagraph(r);
                        if ((newpara != null))
                        {
                            // there is something behind
                            this.MergeParagraphs(r, newpara);
                            // After the merge the next run begins one position further; the
                            // separator is charged to chars2delete.
                            start = start + 1;
                            chars2delete--;
                        }
                        else
                        {
                            // No paragraph follows, so start moves past the end of the text and
                            // the recursive call finds nothing.
                            start = start + (text.Length - insidepos) + 1;
                        }
                    }
                    // Recursion depth grows with the number of runs and paragraphs the range
                    // crosses.
                    this.DeleteText(start, chars2delete);
                }
            }
        }
        
        /// <summary>
        /// Flag which indicates whether the textbox is not editable.
        /// </summary>
        public bool IsNotEditable
        {
            get
            {
                // Each TextRuns is read without a null check here, unlike GetText and Find.
                return this.Paragraphs != null && this.Paragraphs
                    .SelectMany(para => para.TextRuns)
                    .Any(run => run.IsNotEditable);
            }
        }

        /// <summary>
        /// Gets the textbox text that should be shown in the textbox editor.
        /// </summary>
        /// <param name="start">Start of the part in encoded decoded text.</param>
        /// <param name="len">Length of the part in encoded decoded text.</param>
        /// <returns>Decoded text from codedtext</returns>
        public string GetTextAlt(int start, int len)
        {
            // Expression runs are returned with their full text but count as one position, so the
            // result can be longer than len.
            if (len <= 0)
                return "";

            int insidepos = 0;
            TextRun r = this.Find(start, out insidepos);
            if (r == null)
                return "";

            string retval;
            int returnedlength;

            if (r.IsExpression)
            {
                retval = r.Text;
                returnedlength = 1;
            }
            else
            {
                // SubstringS is expected to shorten the result when the run is too short, and the
                // rest is fetched from the following positions.
                retval = StringEx.SubstringS(r.Text, insidepos, len);
                returnedlength = retval.Length;
            }
            int remainingChars = len - returnedlength;
            if (remainingChars > 0)
            {
                // Only returnedlength advances start; paragraph separators are not added to the
                // result.
                retval += this.GetTextAlt(start + returnedlength, remainingChars);
            }

            return retval;
        }

        /// <summary>
        /// Gets the connected text from all texts in this textbox instance.
        /// </summary>
        /// <param name="start">Start of the part in texts.</param>
        /// <param name="len">Length of the part in texts.</param>
        /// <returns>Text of this textbox instance.</returns>
        public string GetText(int start, int len)
        {
            StringBuilder text = new StringBuilder();

            // Builds the whole text, ending every paragraph with Environment.NewLine, then cuts
            // out the requested range. This count differs from Find, because NewLine is two
            // characters on Windows and expressions are counted by their text.
            foreach (var para in this.Paragraphs)
            {
                if (para.TextRuns != null)
                {
                    foreach (var trun in para.TextRuns)
                    {
                        text.Append(trun.Text);
                    }
                }
                text.Append(Environment.NewLine);
            }

            // len is capped at the remaining text; a start past the end throws.
            return text.ToString(start, Math.Min(len, text.Length - start));
        }

        /// <summary>
        /// Keeps the tree consistent: an emptied TextRuns takes its paragraph with it.
        /// </summary>
        private void Remove(TextRun r)
        {
            TextRuns parent = (TextRuns)r.Parent;
            r.XEle.Remove();
            this.RemoveEvtl(parent);
        }

        /// <summary>
        /// Removes a now-empty paragraph. If that empties the textbox, an empty run is added back
        /// so the box always keeps at least one paragraph.
        /// </summary>
        private void RemoveEvtl(TextRuns r)
        {
            if (r.Elements().Any())
                return;

            Paragraph para = (Paragraph)r.Parent;
            Paragraphs parent = (Paragraphs)para.Parent;
            para.Remove();

            if (parent.Elements().Any())
                return;
            // With no runs left, Find returns null, so InsertText creates a new paragraph holding
            // an empty run.
            this.InsertText(0, "");
        }

        private void MergeParagraphs(TextRun r, Paragraph para)
        {
            TextRuns parent = (TextRuns)r.Parent;

            // XContainer.Add copies elements that already have a parent, so the source paragraph
            // is removed after the copy.
            parent.XEle.Add(para.TextRuns.XEle.Elements());
            para.XEle.Remove();
        }

        /// <summary>
        /// Returns a following paragraph only when r is the last run of its paragraph; otherwise
        /// null.
        /// </summary>
        private Paragraph GetNextParagraph(TextRun r)
        {
            if (r.XEle.ElementsAfterSelf().Any())
                return null;
            else
                return this.GetNextParagraph((TextRuns)r.Parent);
        }

        private Paragraph GetNextParagraph(TextRuns rs)
        {
            Paragraph para = (Paragraph)rs.XEle.Parent.ElementsAfterSelf().FirstOrDefault();
            return para;
        }

        /// <summary>
        /// Inserts a new text in this textbox.
        /// </summary>
        /// <param name="start">Start of the part in texts.</param>
        /// <param name="text">Text to be inserted.</param>
        public void InsertText(int start, string text)
        {
            int pos;

            // after and useExpression make a position at the end of a run pick that run, so text
            // is appended, except directly after an expression.
            TextRun r = this.Find(start, out pos, true, true);
            this.InsertTextInt(r, start, text, pos);
        }

        private void InsertTextInt(TextRun r, int start, string text, int pos)
        {
            // No run at the position (empty box or past the end): the text is appended as a new
            // run at the end of the last paragraph.
            if (r == null)
            {
                if (this.Paragraphs != null)
                {
                    Paragraph para = this.Paragraphs.LastOrDefault();
                    if (para == null)
                    {
                        para = (Paragraph)Paragraph.Create();
                        this.Paragraphs.Add(para);
                        // Reread after Add because the collection may wrap the element in a new
                        // instance.
                        para = this.Paragraphs.LastOrDefault();
                    }
                    if (para.TextRuns == null)
                    {
                        para.TextRuns = (TextRuns)TextRuns.Create();
                    }
                    TextRun lastRun = para.TextRuns.LastOrDefault();
                    TextRun toadd;
                    if (lastRun != null)
                    {
                        toadd = (TextRun)TextRun.Create();
                        // The new run takes over the last run's style so appended text looks the
                        // same.
                        toadd.Style = lastRun.Style;
                    }
                    else
                        toadd = (TextRun)TextRun.Create();
                    toadd.Text = text;
                    para.TextRuns.Add(toadd);
                }
                return;
            }

            if (r.IsExpression)
            {
                // Typing in front of an expression puts a new run before it; anywhere else the
                // text replaces the expression.
                if (pos == 0)
                {
                    TextRun newrun2 = (TextRun)TextRun.Create();
                    newrun2.Style = r.Style;
                    newrun2.Text = text;

                    r.XEle.AddBeforeSelf(newrun2.XEle);
                }
                else
                {
                    r.Text = text;
                }
                return;
            }

            // A negative pos means the caret ends the previous paragraph right after an
            // expression, so the text goes into a new run after that expression.
            if (pos < 0)
            {
                TextRun prev = this.Find(start - 1, out pos);
                TextRun newrun = (TextRun)TextRun.Create();
                newrun.Style = prev.Style;
                newrun.Text = text;
                prev.XEle.AddAfterSelf(newrun.XEle);
            }
            else
            {
                r.Text = r.Text.Insert(pos, text);
            }

        }

        /// <summary>
        /// Replaces the text contained in this textbox instance with a new text.
        /// </summary>
        /// <param name="start">Start of the part in texts.</param>
        /// <param name="len">Length of the part in texts.</param>
        /// <param name="text">Replacement text.</param>
        public void ReplaceText(int start, int len, string text)
        {
            // Delete goes first, and at the same start, so the inserted text lands where the
            // removed text was.
            if (len > 0)
            {
                this.DeleteText(start, len);
            }
            if (!string.IsNullOrEmpty(text))
            {
                this.InsertText(start, text);
            }
        }

        /// <summary>
        /// Replaces the whole text in a given textbox field with a new text.
        /// </summary>
        /// <param name="r">Text run whose text is replaced.</param>
        /// <param name="text">Replacement text.</param>
        public void ReplaceCompleteText(TextRun r, string text)
        {
            // Cleared before inserting at 0, so the run ends up holding only the new text.
            r.Text = "";
            if (!string.IsNullOrEmpty(text))
            {
                this.InsertTextInt(r, 0, text, 0);
            }
        }

        /// <summary>
        /// Modifies a text's style.
        /// </summary>
        /// <param name="start">Start of the part in texts.</param>
        /// <param name="len">Length of the part in texts.</param>
        /// <param name="newstyle">New style.</param>
        public void SetNewStyle(int start, int len, Style newstyle)
        {
            if (len <= 0)
                return;

            int insidepos = 0;

            TextRun curtxt = this.Find(start, out insidepos);
            if (curtxt == null)
                return;

            // The separator is skipped: -insidepos is added to start and subtracted from len,
            // which takes one position off the range.
            if (insidepos < 0)
            {
                len += insidepos;
                start -= insidepos;
                this.SetNewStyle(start, len, newstyle);
                return;
            }

            // An expression is restyled whole and uses up one position.
            if (curtxt.IsExpression)
            {
                len--;

                curtxt.SetNewStyle(0, curtxt.Text.Length, newstyle);
                this.SetNewStyle(start + 1, len, newstyle);
                return;
            }

            string thiswholetext = curtxt.Text;

            // j is what still needs styling after this run; j <= 0 means the range ends inside the
            // run.
            int j = len - (curtxt.Text.Length - insidepos);
            if (j <= 0)
            {
                // this time we end here
                curtxt.SetNewStyle(insidepos, len, newstyle);
                return;
            }

            int chars2modify = curtxt.Text.Length - insidepos;
            curtxt.SetNewStyle(insidepos, chars2modify, newstyle);
            // Carries on at the start of the next run with the remainder.
            this.SetNewStyle(start + chars2modify, j, newstyle);
        }

        /// <summary>
        /// Modifies a text's style.
        /// </summary>
        /// <param name="start">Start of the part in texts.</param>
        /// <param name="len">Length of the part in texts.</param>
        /// <param name="property">Name of the property to be modified.</param>
        /// <param name="value">Value to set for this property.</param>
        public void ModifyStyle(int start, int len, string property, string value)
        {
            if (len <= 0)
                return;

            int insidepos = 0;

            TextRun curtxt = this.Find(start, out insidepos);
            if (curtxt == null)
                return;

            // Unlike SetNewStyle, this carries on with the same run from its start instead of
            // looking it up again.
            if (insidepos < 0)
            {
                len += insidepos;
                start -= insidepos;
                insidepos = 0;
            }

            if (curtxt.IsExpression)
            {
                len--;

                curtxt.ModifyStyle(0, curtxt.Text.Length, property, value);
                this.ModifyStyle(start + 1, len, property, value);
                return;
            }

            string thiswholetext = curtxt.Text;

            int j = len - (curtxt.Text.Length - insidepos);
            if (j <= 0)
            {
                // this time we end here
                curtxt.ModifyStyle(insidepos, len, property, value);
            }
            else
            { // more next time
                // The range is capped by the run length rather than the remaining part, so a range
                // starting inside a run can run past its end.
                curtxt.ModifyStyle(insidepos, Math.Min(len, curtxt.Text.Length), property, value);
                // Advances by the whole run length, not by the part after insidepos.
                this.ModifyStyle(start + curtxt.Text.Length, len - curtxt.Text.Length, property, value);
            }
        }

        /// <summary>
        /// Modifies a paragraph's style setting.
        /// </summary>
        /// <param name="left">Start of the part in texts.</param>
        /// <param name="length">Length of the part in texts.</param>
        /// <param name="property">Name of the property to be modified.</param>
        /// <param name="value">Value to set for this property.</param>
        public void ModifyParagraph(int left, int length, string property, string value)
        {
            // Only TextAlign is handled; any other property name does nothing.
            switch (property)
            {
                case "TextAlign":
                    this.FindParagraph(left, length).ForAll((p) => p.GetStyle().TextAlign = EnumParse<Style.TextAlignEnum>(value));
                    break;
            }
        }

        /// <summary>
        /// Searches for paragraphs in a textbox field that match given criteria.
        /// </summary>
        /// <param name="pos">Beginning of the searched area.</param>
        /// <param name="len">Length of the searched area.</param>
        /// <returns>Paragraphs that match the criteria.</returns>
        public IEnumerable<Paragraph> FindParagraph(int pos, int len)
        {
            // Paragraph spans count an expression as one character and add one for the separator,
            // the same counting as Find.
            if (this.Paragraphs != null)
            {
                int insPosY = 0;

                foreach (var para in this.Paragraphs)
                {
                    int paraStart = insPosY;
                    if (para.TextRuns != null)
                    {
                        foreach (TextRun t in para.TextRuns)
                        {
                            int chars = -1;
                            if (t.IsExpression)
                            {
                                chars = 1;
                            }
                            else
                            {
                                chars = t.Text.Length;
                            }
                            insPosY += chars;
                        }
                    }
                    // The separator belongs to the paragraph it closes, so a caret on it selects
                    // that paragraph.
                    insPosY++;

                    int myStart = Math.Max(pos, paraStart);
                    int myEnd = Math.Min(pos + len, insPosY);
                    // A caret with no selection (len 0) still selects the paragraph that contains
                    // it.
                    if (myStart == myEnd && len == 0)
                    {
                        yield return para;
                    }
                    if (myStart < myEnd)
                    {
                        yield return para;
                    }
                }
            }
        }

        /// <summary>
        /// Searches for a text run at the given position.
        /// </summary>
        /// <param name="pos">Position at which to search for the text run.</param>
        /// <param name="insidepos">Return value: position inside the found text run.</param>
        /// <param name="after">Paramater that indicates whether to return the beginning or end of the first matching text run.</param>
        /// <param name="useExpression">Indicates whether to consider the existence of a text expression in the research.</param>
        /// <returns></returns>
        public TextRun Find(int pos, out int insidepos, bool after = false, bool useExpression = false)
        {
            // Positions count each paragraph's runs plus one separator; expression runs count as
            // one character.
            insidepos = 0;

            int insPos = 0;

            if (this.Paragraphs != null)
            {
                foreach (var para in this.Paragraphs)
                {
                    if (para.TextRuns != null)
                    {
                        foreach (TextRun t in para.TextRuns)
                        {
                            int chars = -1;
                            if (t.IsExpression)
                            {
                                chars = 1;
                            }
                            else
                            {
                                chars = t.Text.Length;
                            }
                            insPos += chars;
                            // With after, a position at a run's end belongs to that run; without
                            // it, it belongs to the next run.
                            if (after)
                            {
                                if (insPos >= pos)
                                {
                                    insidepos = pos - (insPos - chars);
                                    if (useExpression)
                                    {
                                        // Skips an expression when the position lies right after
                                        // it, so insertion goes to the next run.
                                        if (t.IsExpression && insidepos == 1)
                                        {
                                            continue;
                                        }
                                        return t;
                                    }
                                    else
                                    {
                                        return t;
                                    }
                                }
                            }
                            else
                            {
                                if (insPos > pos)
                                {
                                    insidepos = pos - (insPos - chars);
                                    return t;
                                }
                            }
                        }
                    }
                    // A position on the separator is handed to the next paragraph's first run with
                    // insidepos -1, or -k after paragraphs without runs.
                    insPos++;
                }

                // if we're here nothing suites 

                return null;
            }

            return null;
        }

        /// <summary>
        /// Adds a new paragraph to the textbox.
        /// </summary>
        /// <param name="start">Position at which to insert the paragraph.</param>
        public void InsertParagraph(int start)
        {
            int insidepos = 0;

            // Found with after, so a split at a run's end keeps the whole run in the first
            // paragraph.
            TextRun r = this.Find(start, out insidepos, after: true, useExpression: false);

            // No run found: an empty paragraph is added at the end, taking over the last
            // paragraph's style and hanging indent.
            if (r == null)
            {
                Paragraph toinsert = (Paragraph)Paragraph.Create();
                toinsert.TextRuns = (TextRuns)TextRuns.Create();
                TextRun newrun = (TextRun)TextRun.Create();
                newrun.Text = "";

                toinsert.TextRuns.Add(newrun);

                Paragraph lastpara = this.Paragraphs.LastOrDefault();
                if (lastpara != null)
                {
                    if (lastpara.HangingIndent != null)
                    {
                        toinsert.HangingIndent = lastpara.HangingIndent;
                    }
                    toinsert.Style = lastpara.Style;
                }

                this.Paragraphs.Add(toinsert);
                return;
            }

            // Find gives us the start textrun, we need to split it into two at the right position.
            r.Split(insidepos);

            Paragraph parap = (Paragraph)r.Parent.Parent;
            Paragraph newparagraph = (Paragraph)Paragraph.Create();

            if (parap.HangingIndent != null)
            {
                newparagraph.HangingIndent = parap.HangingIndent;
            }
            newparagraph.Style = parap.Style;
            newparagraph.TextRuns = (TextRuns)TextRuns.Create();

            // Snapshotted before the move. Add copies the parented elements into the new
            // paragraph, and the originals are removed afterwards.
            var toadd = r.XEle.ElementsAfterSelf().ToArray();
            this.Paragraphs.AddAfter(parap, newparagraph);
            newparagraph.TextRuns.XEle.Add(toadd);

            toadd.ForAll((eee)
                    =>
                {
                    eee.Remove();
                }
            );
        }

        /// <summary>
        /// Removes the paragraph at position <paramref name="start"/>.
        /// </summary>
        /// <param name="start">Position of the paragraph that is to be removed.</param>
        public void RemoveParagraph(int start)
        {
            int insidepos = 0;

            TextRun r = this.Find(start, out insidepos);

            // Works only when start falls at the start of a run or on a separator (insidepos 0 or
            // less).
            if (insidepos > 0)
                return;

            // The run must be the first in its paragraph; otherwise no paragraph boundary is at
            // this position.
            if (r.XEle.ElementsBeforeSelf().FirstOrDefault() != null)
                return;

            Paragraph para = r.Parent.Parent as Paragraph;
            if (para == null)
                return;

            Paragraph bePara = (Paragraph)para.XEle.ElementsBeforeSelf(Paragraph.XmlName).LastOrDefault();

            // The first paragraph cannot be joined with a previous one and is left as it is.
            if (bePara == null)
                return;

            foreach (TextRun run in para.TextRuns)
            {
                bePara.TextRuns.Add(run);
            }
            para.Remove();

            // Drops the empty runs the join can leave, except the first run of each paragraph.
            this.RemoveEmptyRuns();
        }

        /// <summary>
        /// Adds the given new text runs to this textbox at the given position.
        /// </summary>
        /// <param name="start">Position in this textbox where new new text runs are inserted.</param>
        /// <param name="textRunsToInsert">Text runs to insert.</param>
        public void InsertTextRuns(int start, IEnumerable<TextRun> textRunsToInsert)
        {
            int pos;

            var xElementsToInsert = textRunsToInsert.Select(tr => tr.XEle);
            TextRun r = this.Find(start, out pos);

            // A negative pos means the position is on a separator; the run before it is used so
            // the runs are inserted there.
            if (start > 0 && pos < 0)
            {
                // special case: if we're between two paragraphs we need to find the preceding run manually, so the runs are added at the end of the previous paragraph.
                r = this.Find(start - 1, out pos);
                pos = r.Text.Length;
            }

            if (r != null)
            {
                // Split at pos so the inserted runs go exactly at the position, after the left
                // part.
                r.Split(pos);
                r.XEle.AddAfterSelf(xElementsToInsert);
            }
            else
            {
                try
                {
                    // Failures are ignored, for example when there are no paragraphs, and the runs
                    // are then not inserted.
                    this.Paragraphs.LastOrDefault().TextRuns.XEle.Add(xElementsToInsert);
                }
                catch
                {
                }
            }

            this.RemoveEmptyRuns();
        }


        /// <summary>
        /// Adds the given new text run to this textbox at the given position.
        /// </summary>
        /// <param name="start">Position in this textbox where new new text runs are inserted.</param>
        /// <param name="textRunToInsert">Text run to insert.</param>
        public void InsertTextRun(int start, TextRun textRunToInsert, bool copystyle)
        {
            int pos;


            TextRun r = this.Find(start, out pos);
            if (r != null && pos < 0)
            {
                r = this.Find(start - 1, out pos);
                pos = r.Text.Length;
            }
            if (r != null)
            {
                r.Split(pos);
                if (copystyle)
                    textRunToInsert.Style = r.Style;

                r.XEle.AddAfterSelf(textRunToInsert.XEle);
            }
            else
            {
                try
                {
                    this.Paragraphs.LastOrDefault().TextRuns.Add(textRunToInsert);
                }
                catch
                {
                }
            }

            this.RemoveEmptyRuns();
        }

        /// <summary>
        /// The first run of each paragraph is kept even when empty, so no paragraph loses all its
        /// runs.
        /// </summary>
        private void RemoveEmptyRuns()
        {
            List<TextRun> toremove = new List<TextRun>();
            if (this.Paragraphs != null)
            {
                foreach (var para in this.Paragraphs)
                {
                    if (para.TextRuns != null)
                    {
                        for (int i = 0; i < para.TextRuns.Count; i++)
                        {
                            TextRun t = para.TextRuns[i];
                            if (t != null && i > 0)
                            {
                                if (t.Value == null || string.IsNullOrEmpty(t.Value.ToString()))
                                    toremove.Add(t);
                            }
                        }
                    }
                }
            }

            // Removed after the scan because removing during enumeration would change the
            // collections being read.
            foreach (var r in toremove)
            {
                this.Remove(r);
            }
        }

        #endregion
    }
}

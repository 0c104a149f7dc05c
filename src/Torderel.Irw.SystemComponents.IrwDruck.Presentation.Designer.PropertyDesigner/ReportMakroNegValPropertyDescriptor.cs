/*
 * Lets a property grid edit a Textbox's text colour as two separate properties: a negative colour
 * and a positive colour. Both are read from the Style Color shared by all of the box's text runs.
 * When that colour is a =Code.NegValColor(ME.Value,"neg","pos") expression, each property reads
 * and writes its own part of it. Otherwise it is treated as one plain colour. Writes go back
 * through SetCreateProperties along the Paragraphs…Style/Color path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using System.Text.RegularExpressions;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.PropertyDesigner
{
    class ReportMakroNegValPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// IgnoreCase lets differently cased expressions still match, and ExplicitCapture keeps
        /// only the named groups as captures.
        /// </summary>
        private static readonly RegexOptions g_RegexOptions = RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.Singleline;
        /// <summary>
        /// Property path passed to SetCreateProperties to reach the colour of the text runs.
        /// </summary>
        private static readonly string[] p_Paths = new string[] { "Paragraphs", "Paragraph", "TextRuns", "TextRun", "Style", "Color" };
        /// <summary>
        /// True for the "NegativeColor" property, false for "PositivColor".
        /// </summary>
        private bool m_NegColorprop;

        internal ReportMakroNegValPropertyDescriptor(bool negcolorprop, Attribute[] attrs)
            : base(negcolorprop ? "NegativeColor" : "PositivColor", attrs)
        {
            m_NegColorprop = negcolorprop;
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get { return typeof(RDLColor); }
        }

        public override TypeConverter Converter
        {
            get
            {
                return new PGRDLColorConverter();
            }
        }

        /// <summary>
        /// Returns the shared value only if every element agrees; a null element counts as "".
        /// Returns "" on the first mismatch and null for an empty sequence, so "Red","Red" gives
        /// "Red" and "Red","Blue" gives "".
        /// </summary>
        private string GetComposedValue(IEnumerable<ReportBase> eles, string propname)
        {
            string prev = null;
            foreach (string ttt in eles.Select(tttt => { return tttt != null ? tttt.GetProperty(propname) : ""; }))
            {
                if (prev == null)
                    prev = ttt;
                else if (prev != ttt)
                    return "";
                else
                    prev = ttt;
            }

            return prev;
        }

        private void SetComposedValue(IEnumerable<ReportBase> eles, string propname, string val)
        {
            foreach (ReportBase ttt in eles)
            {
                ttt.SetProperty(propname, val);
            }
        }

        public override object GetValue(object component)
        {
            Textbox target = component as Textbox;
            if (target != null)
            {
                string prop = GetComposedValue(target.Descendants<TextRun>().Select(tr => tr.Style), "Color");
                // The pattern is not anchored, so an expression anywhere in the colour string
                // matches. The quoted colours cannot themselves contain quotes.
                string pattern = @"\=Code\.NegValColor\(ME\.Value,""(?<negcol>[^""]*)"",""(?<poscol>[^""]*)""\)";
                Regex r = new Regex(pattern, g_RegexOptions);
                // prop is null when the box has no text runs, and "" when their colours differ.
                // Both fail the match and are returned as a plain RDLColor.
                Match m = r.Match(prop ?? "");
                if (m.Success)
                {
                    string negcol = m.Groups["negcol"].Value;
                    string poscol = m.Groups["poscol"].Value;
                    return m_NegColorprop ? new RDLColor(negcol) : new RDLColor(poscol);
                }
                else
                    return new RDLColor(prop);
            }
            return null;
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override Type PropertyType
        {
            get { return typeof(RDLColor); }
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            Textbox target = component as Textbox;
            if (target != null)
            {
                var color = (RDLColor)new PGRDLColorConverter().ConvertFromString(value.ToString());
                string negcol = color.ToString();
                string poscol = color.ToString();

                string prop = GetComposedValue(target.Descendants<TextRun>().Select(tr => tr.Style), "Color");
                string pattern = @"\=Code\.NegValColor\(ME\.Value,""(?<negcol>[^""]*)"",""(?<poscol>[^""]*)""\)";
                Regex r = new Regex(pattern, g_RegexOptions);
                Match m = r.Match(prop ?? "");
                // The negative colour always takes this branch, even when the current colour is
                // not yet a NegValColor expression. That is how a plain colour gets turned into
                // one. In that case the existing plain colour becomes the positive colour, falling
                // back to "Black" when there is none.
                if (m.Success || m_NegColorprop)
                {
                    // On a failed match the group value is "", so a plain colour starts with no
                    // negative colour.
                    negcol = m.Groups["negcol"].Value;
                    poscol = m.Success ? m.Groups["poscol"].Value : prop;
                    if (String.IsNullOrWhiteSpace(poscol))
                        poscol = "Black";
                    if (m_NegColorprop)
                        negcol = value.ToString();
                    else
                        poscol = value.ToString();

                    // A blank negative colour turns the expression back into a plain colour. For
                    // example, with Red/Blue, clearing NegativeColor writes "Blue", while setting
                    // PositivColor to Green writes the expression with Red and Green.
                    if (String.IsNullOrWhiteSpace(negcol))
                        target.SetCreateProperties(p_Paths, poscol);
                    else
                    {
                        string p2 = String.Format("=Code.NegValColor(ME.Value,\"{0}\",\"{1}\")", negcol, poscol);
                        target.SetCreateProperties(p_Paths, p2);
                    }
                }
                else
                {
                    // A positive colour set on a plain colour is written as the plain colour.
                    target.SetCreateProperties(p_Paths, value);
                }
            }
        }

        /// <summary>
        /// Returning false means the grid never shows this value as changed from its default.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}

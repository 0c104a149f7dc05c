/*
 * Wraps one RDL Paragraph element and reads and writes its child values (text runs, indents,
 * spacing, style, list settings) through the base class's GetProperty and SetProperty by element
 * name. The implicit operators let code switch freely between the raw XElement and this wrapper.
 * The Get methods differ from the plain properties in that they add a missing child element before
 * returning it.
 */
using System.IO;
using System.Xml.Linq;
using System.ComponentModel;
using Torderel.Framework.Diagnostics.RealTimeTracing;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Paragraph : ReportBase
    {
        public Paragraph(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator Paragraph(XElement x)
        {
            // Goes through ReportFactory instead of the constructor, and the cast assumes the
            // factory returns a Paragraph for this type.
            return (Paragraph)ReportFactory.Create(x, typeof(Paragraph));
        }
        
        public static implicit operator XElement(Paragraph x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Returns a bare, empty XElement rather than a Paragraph, so callers cast the result,
        /// which runs the implicit operator above.
        /// </summary>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        public static readonly XName XmlName = nsRDL + "Paragraph";

        /// <summary>
        /// The getter can yield null when the element has no TextRuns child, which is why
        /// GetTextRuns and the Textbox code test for null.
        /// </summary>
        public TextRuns TextRuns
        {
            get { return (TextRuns)GetProperty("TextRuns", typeof(TextRuns)); }
            set { this.SetProperty("TextRuns", value); }
        }
        
        public TextRuns GetTextRuns()
        {
            TextRuns val = (TextRuns)GetProperty("TextRuns", typeof(TextRuns));
            if (val != null)
                return val;
            if (val == null)
            {
                // The new empty TextRuns element is attached through SetProperty so that later
                // reads of TextRuns return this same collection instead of null.
                val = (TextRuns)TextRuns.Create();
                this.SetProperty("TextRuns", val);
            }
            return val;
        }
        
        public RDLSize LeftIndent
        {
            get { return (RDLSize)GetPropertyRDLSize("LeftIndent", typeof(RDLSize)); }
            set { this.SetProperty("LeftIndent", value); }
        }
        
        public RDLSize RightIndent
        {
            get { return (RDLSize)GetPropertyRDLSize("RightIndent", typeof(RDLSize)); }
            set { this.SetProperty("RightIndent", value); }
        }
        
        public RDLSize HangingIndent
        {
            get { return (RDLSize)GetPropertyRDLSize("HangingIndent", typeof(RDLSize)); }
            set { this.SetProperty("HangingIndent", value); }
        }
        
        public Style Style
        {
            get { return (Style)GetProperty("Style", typeof(Style)); }
            set { this.SetProperty("Style", value); }
        }
        
        /// <summary>
        /// Textbox.ModifyParagraph relies on this method so that it can set TextAlign on paragraphs
        /// that had no Style element yet.
        /// </summary>
        public Style GetStyle()
        {
            Style val = (Style)GetProperty("Style", typeof(Style));
            if (val != null)
                return val;
            if (val == null)
            {
                val = (Style)Style.Create();
                this.SetProperty("Style", val);
            }
            return val;
        }
        
        public ListStyleEnum ListStyle
        {
            get { return (ListStyleEnum)GetProperty("ListStyle", typeof(ListStyleEnum)); }
            set { this.SetProperty("ListStyle", value); }
        }
        
        public int ListLevel
        {
            get { return (int)GetProperty("ListLevel", typeof(int)); }
            set { this.SetProperty("ListLevel", value); }
        }
        
        public RDLSize SpaceBefore
        {
            get { return (RDLSize)GetPropertyRDLSize("SpaceBefore", typeof(RDLSize)); }
            set { this.SetProperty("SpaceBefore", value); }
        }
        
        public RDLSize SpaceAfter
        {
            get { return (RDLSize)GetPropertyRDLSize("SpaceAfter", typeof(RDLSize)); }
            set { this.SetProperty("SpaceAfter", value); }
        }
        

        /// <summary>
        /// Values a paragraph's ListStyle can take; None is the first member.
        /// </summary>
        public enum ListStyleEnum
        {
            None,
            Numbered,
            Bulleted,
        }
    }
}

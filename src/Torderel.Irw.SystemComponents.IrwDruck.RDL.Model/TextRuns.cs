/*
 * Wraps the RDL TextRuns element as a collection of TextRun items. Paragraph.GetTextRuns creates
 * it on demand, and the Textbox edit methods add, move and remove its runs.
 */
using System.IO;
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TextRuns : ReportCollection<TextRun>
    {
        public TextRuns(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator TextRuns(XElement x)
        {
            // Conversion is delegated to ReportFactory, so the result depends on the factory
            // mapping this type.
            return (TextRuns)ReportFactory.Create(x, typeof(TextRuns));
        }
        
        public static implicit operator XElement(TextRuns x)
        {
            return x.XEle;
        }

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        public static readonly XName XmlName = nsRDL + "TextRuns";

    }

}

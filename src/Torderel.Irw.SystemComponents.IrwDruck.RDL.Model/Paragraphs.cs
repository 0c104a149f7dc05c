/*
 * Wraps the RDL Paragraphs element as a collection of Paragraph wrappers. It has the same implicit
 * XElement conversions and Create factory as Paragraph, and Textbox walks, extends and splits it
 * when editing text.
 */
using System.IO;
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Paragraphs : ReportCollection<Paragraph>
    {
        public Paragraphs(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator Paragraphs(XElement x)
        {
            return (Paragraphs)ReportFactory.Create(x, typeof(Paragraphs));
        }
        
        public static implicit operator XElement(Paragraphs x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Yields an empty XElement, and casting it gives an empty collection.
        /// Textbox.GetParagraphs attaches such a collection when none exists.
        /// </summary>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        public static readonly XName XmlName = nsRDL + "Paragraphs";

    }

}

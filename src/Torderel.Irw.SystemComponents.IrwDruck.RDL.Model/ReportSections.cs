/*
 * Typed collection of ReportSection elements. All list behaviour comes from ReportCollection; this
 * class adds only the element name, the XElement conversions and Create for an empty
 * ReportSections element.
 */
using System.Xml.Schema;
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public partial class ReportSections
        : ReportCollection<ReportSection>
    {
        public ReportSections(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator ReportSections(XElement x)
        {
            return (ReportSections)ReportFactory.Create(x, typeof(ReportSections));
        }

        public static implicit operator XElement(ReportSections x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Report's 2008 conversion builds its new sections container with this name.
        /// </summary>
        new public static readonly XName XmlName = nsRDL + "ReportSections";

        public static XElement Create()
        {
            return new XElement(XmlName);
        }
    }
}

/*
 * Collection wrapper for the GaugeScales element, whose items are GaugeScale objects handled
 * through ReportCollection<GaugeScale>. Like the single-item types, it converts to and from
 * XElement via ReportFactory.Create and XEle. Create makes an empty GaugeScales element, which
 * Gauge.GetGaugeScales uses.
 */
using System.Xml.Linq;
using System.Reflection.Emit;
using System.ComponentModel;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GaugeScales : ReportCollection<GaugeScale>
    {
        public GaugeScales (XElement ele) : base (ele)
        {
        }

        public static implicit operator GaugeScales (XElement x)
        {
            return (GaugeScales) ReportFactory.Create(x, typeof(GaugeScales));
        }
        public static implicit operator XElement (GaugeScales x)
        {
            return x.XEle;
        }
        public static readonly XName XmlName = ReportBase.nsRDL+"GaugeScales";
        public static XElement Create ()
        {
            return new XElement(XmlName);
        }
    }
}

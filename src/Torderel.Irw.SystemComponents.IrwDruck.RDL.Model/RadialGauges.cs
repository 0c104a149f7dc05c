/*
 * Typed collection of RadialGauge items built on ReportCollection<RadialGauge>.
 * GaugePanel.GetRadialGauges creates an empty one through Create when none is present. The
 * implicit operators convert between this wrapper and its XElement via ReportFactory.Create and
 * XEle.
 */
using System.Xml.Linq;
using System.Reflection.Emit;
using System.ComponentModel;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class RadialGauges : ReportCollection<RadialGauge>
    {
        public RadialGauges (XElement ele) : base (ele)
        {
        }

        public static implicit operator RadialGauges (XElement x)
        {
            return (RadialGauges) ReportFactory.Create(x, typeof(RadialGauges));
        }
        public static implicit operator XElement (RadialGauges x)
        {
            return x.XEle;
        }
        public static readonly XName XmlName = ReportBase.nsRDL+"RadialGauges";
        public static XElement Create ()
        {
            return new XElement(XmlName);
        }
    }
}

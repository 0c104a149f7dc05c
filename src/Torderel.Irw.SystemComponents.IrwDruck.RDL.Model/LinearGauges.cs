/*
 * Typed collection of LinearGauge items built on ReportCollection<LinearGauge>.
 * GaugePanel.GetLinearGauges builds an empty one through Create when none is present. The implicit
 * operators move between this wrapper and its XElement via ReportFactory.Create and XEle.
 */
using System.Xml.Linq;
using System.Reflection.Emit;
using System.ComponentModel;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class LinearGauges : ReportCollection<LinearGauge>
    {
        public LinearGauges (XElement ele) : base (ele)
        {
        }

        public static implicit operator LinearGauges (XElement x)
        {
            return (LinearGauges) ReportFactory.Create(x, typeof(LinearGauges));
        }
        public static implicit operator XElement (LinearGauges x)
        {
            return x.XEle;
        }
        public static readonly XName XmlName = ReportBase.nsRDL+"LinearGauges";
        public static XElement Create ()
        {
            return new XElement(XmlName);
        }
    }
}

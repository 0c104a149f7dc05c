/*
 * Wraps a MinimumValue element of the report XML and adds no properties. The XElement conversion
 * calls ReportFactory.Create with typeof(MinimumValue) and casts the result, the reverse returns
 * XEle, and Create makes an empty element named XmlName.
 */
using System.Xml.Linq;
using System.Reflection.Emit;
using System.ComponentModel;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MinimumValue : ReportBase
    {
        public MinimumValue (XElement ele) : base (ele)
        {
        }

        public static implicit operator MinimumValue (XElement x)
        {
            return (MinimumValue) ReportFactory.Create(x, typeof(MinimumValue));
        }
        public static implicit operator XElement (MinimumValue x)
        {
            return x.XEle;
        }
        public static readonly XName XmlName = ReportBase.nsRDL+"MinimumValue";
        public static XElement Create ()
        {
            return new XElement(XmlName);
        }
    }
}

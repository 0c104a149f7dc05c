/*
 * Wraps a MaximumValue element of the report XML with no properties of its own. Conversion from
 * XElement goes through ReportFactory.Create with this type, conversion back returns XEle, and
 * Create builds an empty element named XmlName.
 */
using System.Xml.Linq;
using System.Reflection.Emit;
using System.ComponentModel;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MaximumValue : ReportBase
    {
        public MaximumValue (XElement ele) : base (ele)
        {
        }

        public static implicit operator MaximumValue (XElement x)
        {
            return (MaximumValue) ReportFactory.Create(x, typeof(MaximumValue));
        }
        public static implicit operator XElement (MaximumValue x)
        {
            return x.XEle;
        }
        public static readonly XName XmlName = ReportBase.nsRDL+"MaximumValue";
        public static XElement Create ()
        {
            return new XElement(XmlName);
        }
    }
}

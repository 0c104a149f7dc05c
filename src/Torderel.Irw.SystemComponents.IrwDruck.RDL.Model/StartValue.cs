/*
 * Wraps a StartValue element of the report XML with no properties of its own. The XElement
 * conversion calls ReportFactory.Create with this type and casts the result, the reverse returns
 * XEle, and Create builds an empty element named XmlName.
 */
using System.Xml.Linq;
using System.Reflection.Emit;
using System.ComponentModel;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class StartValue : ReportBase
    {
        public StartValue (XElement ele) : base (ele)
        {
        }

        public static implicit operator StartValue (XElement x)
        {
            return (StartValue) ReportFactory.Create(x, typeof(StartValue));
        }
        public static implicit operator XElement (StartValue x)
        {
            return x.XEle;
        }
        public static readonly XName XmlName = ReportBase.nsRDL+"StartValue";
        public static XElement Create ()
        {
            return new XElement(XmlName);
        }
    }
}

/*
 * Wraps an EndValue element of the report XML as a model object with no properties of its own.
 * Converting from XElement passes the element and this type to ReportFactory.Create and casts the
 * result. Converting back returns XEle, and Create builds an empty element named XmlName.
 */
using System.Xml.Linq;
using System.Reflection.Emit;
using System.ComponentModel;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class EndValue : ReportBase
    {
        public EndValue (XElement ele) : base (ele)
        {
        }

        public static implicit operator EndValue (XElement x)
        {
            return (EndValue) ReportFactory.Create(x, typeof(EndValue));
        }
        public static implicit operator XElement (EndValue x)
        {
            return x.XEle;
        }
        public static readonly XName XmlName = ReportBase.nsRDL+"EndValue";
        public static XElement Create ()
        {
            return new XElement(XmlName);
        }
    }
}

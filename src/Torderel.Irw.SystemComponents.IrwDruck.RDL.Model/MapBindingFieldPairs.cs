/*
 * Collection wrapper for a MapBindingFieldPairs element whose items are MapBindingFieldPair
 * objects; item handling comes from ReportCollection. The two implicit operators convert between
 * it and its XElement, and Create returns a new element that holds no pairs.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapBindingFieldPairs : ReportCollection<MapBindingFieldPair>
    {
        public MapBindingFieldPairs(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapBindingFieldPairs(XElement x)
        {
            return (MapBindingFieldPairs)ReportFactory.Create(x, typeof(MapBindingFieldPairs));
        }

        public static implicit operator XElement(MapBindingFieldPairs x)
        {
            return x.XEle;
        }

        new public static XElement Create()
        {
            return new XElement(XmlName);
        }

        // XmlName
        public static readonly XName XmlName = nsRDL + "MapBindingFieldPairs";
    }
}

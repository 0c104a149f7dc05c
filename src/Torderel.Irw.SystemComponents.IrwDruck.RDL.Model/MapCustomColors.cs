/*
 * List of RDLColor values kept in a MapCustomColors element, with item handling from
 * ReportSimpleCollection. MapCustomColorRule.GetMapCustomColors builds an empty one through Create
 * and the implicit conversion.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapCustomColors : ReportSimpleCollection<RDLColor>
    {
        public MapCustomColors(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapCustomColors(XElement x)
        {
            return (MapCustomColors)ReportFactory.Create(x, typeof(MapCustomColors));
        }

        public static implicit operator XElement(MapCustomColors x)
        {
            return x.XEle;
        }

        new public static XElement Create()
        {
            return new XElement(XmlName);
        }

        // XmlName
        public static readonly XName XmlName = nsRDL + "MapCustomColors";
    }
}

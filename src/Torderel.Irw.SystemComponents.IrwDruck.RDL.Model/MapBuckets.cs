/*
 * Collection of MapBucket items for a MapBuckets element. It is reached through
 * MapAppearanceRule.MapBuckets, or created empty by GetMapBuckets through the Create method and
 * implicit conversion below.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapBuckets : ReportCollection<MapBucket>
    {
        public MapBuckets(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapBuckets(XElement x)
        {
            return (MapBuckets)ReportFactory.Create(x, typeof(MapBuckets));
        }

        public static implicit operator XElement(MapBuckets x)
        {
            return x.XEle;
        }

        new public static XElement Create()
        {
            // A collection made here starts with no buckets.
            return new XElement(XmlName);
        }

        // XmlName
        public static readonly XName XmlName = nsRDL + "MapBuckets";
    }
}

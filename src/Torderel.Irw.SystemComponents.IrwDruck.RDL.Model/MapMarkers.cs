/*
 * Collection of MapMarker items in a MapMarkers element. It is read through
 * MapMarkerRule.MapMarkers or created empty by GetMapMarkers through the Create method and
 * implicit conversion below.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapMarkers : ReportCollection<MapMarker>
    {
        public MapMarkers(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapMarkers(XElement x)
        {
            return (MapMarkers)ReportFactory.Create(x, typeof(MapMarkers));
        }

        public static implicit operator XElement(MapMarkers x)
        {
            return x.XEle;
        }

        new public static XElement Create()
        {
            return new XElement(XmlName);
        }

        // XmlName
        public static readonly XName XmlName = nsRDL + "MapMarkers";
    }
}

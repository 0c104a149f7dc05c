/*
 * Typed collection of MapLayer wrappers over a MapLayers element. Because MapTileLayer and
 * MapVectorLayer derive from MapLayer, items of either kind fit its element type. Conversions go
 * through ReportFactory inward and return the same element outward.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MapLayers : ReportCollection<MapLayer>
    {
        #region Constructor
        public MapLayers(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapLayers(XElement x)
        {
            return (MapLayers)ReportFactory.Create(x, typeof(MapLayers));
        }

        public static implicit operator XElement(MapLayers x)
        {
            return x.XEle;
        }

        #endregion

        #region static functions

        public static readonly XName XmlName = ReportBase.nsRDL + "MapLayers";

        public static XElement Create()
        {
            return new XElement(XmlName);
        }
        #endregion
    }
}

/*
 * Typed collection of MapTile wrappers over a MapTiles element, reached from
 * MapTileLayer.GetMapTiles. Create starts an empty element, and the implicit conversions go
 * through ReportFactory one way and return the same element the other way.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MapTiles : ReportCollection<MapTile>
    {
        #region Constructor
        public MapTiles(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapTiles(XElement x)
        {
            return (MapTiles)ReportFactory.Create(x, typeof(MapTiles));
        }

        public static implicit operator XElement(MapTiles x)
        {
            return x.XEle;
        }

        #endregion

        #region static functions

        public static readonly XName XmlName = ReportBase.nsRDL + "MapTiles";

        public static XElement Create()
        {
            return new XElement(XmlName);
        }
        #endregion
    }
}

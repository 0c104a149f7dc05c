/*
 * Specialises MapLayer for tile-based layers, adding a tile style and a MapTiles collection while
 * inheriting visibility, zoom and transparency. Its own XmlName and Create hide the base ones, so
 * new elements are named MapTileLayer. Conversions route through ReportFactory with MapTileLayer
 * as the target type.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MapTileLayer : MapLayer
    {
        #region Constructor

        public MapTileLayer(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapTileLayer(XElement x)
        {
            return (MapTileLayer)ReportFactory.Create(x, typeof(MapTileLayer));
        }

        public static implicit operator XElement(MapTileLayer x)
        {
            return x.XEle;
        }
        #endregion

        #region static functions

        /// <summary>
        /// new hides MapLayer.XmlName. MapLayer.XmlName still names MapLayer, because static
        /// members bind to the type written in the code.
        /// </summary>
        public static new readonly XName XmlName = ReportBase.nsRDL + "MapTileLayer";

        public static new XElement Create()
        {
            return new XElement(XmlName);
        }

        #endregion

        #region TileStyle
        public enum TileStyleEnum
        {
            Road,
            Aerial,
            Hybrid
        }

        public TileStyleEnum TileStyle
        {
            get { return (TileStyleEnum)GetProperty("TileStyle", typeof(TileStyleEnum)); }
            set { SetProperty("TileStyle", value); }
        }
        #endregion

        #region MapTiles
        /// <summary>
        /// MapTiles statement properties
        /// </summary>
        public MapTiles MapTiles
        {
            get { return (MapTiles)GetProperty("MapTiles", typeof(MapTiles)); }
            set { SetProperty("MapTiles", value); }
        }

        /// <summary>
        /// Adds an empty MapTiles child on first use through MapTiles.Create and the implicit
        /// conversion, then returns the stored collection on later calls.
        /// </summary>
        public MapTiles GetMapTiles()
        {
            MapTiles val = (MapTiles)GetProperty("MapTiles", typeof(MapTiles));
            if (val != null)
                return val;
            else
            {
                val = MapTiles.Create();
                SetProperty("MapTiles", val);
            }
            return val;
        }
        #endregion MapTiles
    }
}

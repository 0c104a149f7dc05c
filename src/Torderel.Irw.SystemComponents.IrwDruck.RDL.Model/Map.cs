/*
 * Wraps the RDL Map report item. Layers, data regions, viewport, legends, titles, distance and
 * colour scales, border skin and page break are exposed as child wrappers, and rendering settings
 * and limits as scalar properties. Every property reads or writes a child element by name through
 * the inherited GetProperty and SetProperty, so the wrapper keeps no state of its own besides the
 * element. Each complex child has a plain property, whose getter may yield null, and a Get method
 * that creates and attaches an empty child on first use. Implicit conversions route XElements
 * through ReportFactory and return the same element in the other direction.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    /// <summary>
    /// ExpandableObjectConverter lets a property grid show the map's properties as an expandable
    /// nested node.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Map : ReportItem
    {
        #region Constructor

        /// <summary>
        /// The base class is ReportItem, whereas the frame and layer classes derive from
        /// ReportBase.
        /// </summary>
        public Map(XElement ele)
            : base(ele)
        {
        }

        /// <summary>
        /// Routes through ReportFactory. The cast throws InvalidCastException if the factory
        /// returns anything other than a Map.
        /// </summary>
        public static implicit operator Map(XElement x)
        {
            return (Map)ReportFactory.Create(x, typeof(Map));
        }

        /// <summary>
        /// Hands back the wrapped element itself, so changes made through the Map are already in
        /// the XML tree. A null Map throws NullReferenceException.
        /// </summary>
        public static implicit operator XElement(Map x)
        {
            return x.XEle;
        }
        #endregion

        #region static functions

        /// <summary>
        /// Create names new elements with this value: Map in the RDL namespace.
        /// </summary>
        public static readonly XName XmlName = ReportBase.nsRDL + "Map";

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        #endregion

        #region MapLayers
        /// <summary>
        /// MapLayers statement properties
        /// </summary>
        public MapLayers MapLayers
        {
            get { return (MapLayers)GetProperty("MapLayers", typeof(MapLayers)); }
            set { SetProperty("MapLayers", value); }
        }

        /// <summary>
        /// Returns the MapLayers child if GetProperty finds one. Otherwise MapLayers.Create builds
        /// an empty element, the implicit conversion wraps it through ReportFactory, and
        /// SetProperty attaches it before it is returned. Callers can then add MapTileLayer or
        /// MapVectorLayer items, both of which derive from MapLayer.
        /// </summary>
        public MapLayers GetMapLayers()
        {
            MapLayers val = (MapLayers)GetProperty("MapLayers", typeof(MapLayers));
            if (val != null)
                return val;
            else
            {
                val = MapLayers.Create();
                SetProperty("MapLayers", val);
            }
            return val;
        }
        #endregion MapLayers

        #region MapDataRegions
        /// <summary>
        /// MapDataRegions statement properties
        /// </summary>
        public MapDataRegions MapDataRegions
        {
            get { return (MapDataRegions)GetProperty("MapDataRegions", typeof(MapDataRegions)); }
            set { SetProperty("MapDataRegions", value); }
        }

        /// <summary>
        /// Same create-on-read pattern as GetMapLayers. A second call finds the child stored by the
        /// first rather than adding a duplicate.
        /// </summary>
        public MapDataRegions GetMapDataRegions()
        {
            MapDataRegions val = (MapDataRegions)GetProperty("MapDataRegions", typeof(MapDataRegions));
            if (val != null)
                return val;
            else
            {
                val = MapDataRegions.Create();
                SetProperty("MapDataRegions", val);
            }
            return val;
        }
        #endregion MapDataRegions

        #region MapViewport
        /// <summary>
        /// MapViewport statement properties
        /// </summary>
        public MapViewport MapViewport
        {
            get { return (MapViewport)GetProperty("MapViewport", typeof(MapViewport)); }
            set { SetProperty("MapViewport", value); }
        }

        /// <summary>
        /// Use this rather than the MapViewport getter when the caller needs to write into the
        /// viewport, since the getter's result is checked for null here.
        /// </summary>
        public MapViewport GetMapViewport()
        {
            MapViewport val = (MapViewport)GetProperty("MapViewport", typeof(MapViewport));
            if (val != null)
                return val;
            else
            {
                val = MapViewport.Create();
                SetProperty("MapViewport", val);
            }
            return val;
        }
        #endregion MapViewport

        #region MapLegends
        /// <summary>
        /// MapLegends statement properties
        /// </summary>
        public MapLegends MapLegends
        {
            get { return (MapLegends)GetProperty("MapLegends", typeof(MapLegends)); }
            set { SetProperty("MapLegends", value); }
        }

        /// <summary>
        /// Same create-if-missing pattern. The new MapLegends child is stored before it is
        /// returned, so later edits land in the document.
        /// </summary>
        public MapLegends GetMapLegends()
        {
            MapLegends val = (MapLegends)GetProperty("MapLegends", typeof(MapLegends));
            if (val != null)
                return val;
            else
            {
                val = MapLegends.Create();
                SetProperty("MapLegends", val);
            }
            return val;
        }
        #endregion MapLegends

        #region MapTitles
        /// <summary>
        /// MapTitles statement properties
        /// </summary>
        public MapTitles MapTitles
        {
            get { return (MapTitles)GetProperty("MapTitles", typeof(MapTitles)); }
            set { SetProperty("MapTitles", value); }
        }

        public MapTitles GetMapTitles()
        {
            MapTitles val = (MapTitles)GetProperty("MapTitles", typeof(MapTitles));
            if (val != null)
                return val;
            else
            {
                val = MapTitles.Create();
                SetProperty("MapTitles", val);
            }
            return val;
        }
        #endregion MapTitles

        #region MapDistanceScale
        /// <summary>
        /// MapDistanceScale statement properties
        /// </summary>
        public MapDistanceScale MapDistanceScale
        {
            get { return (MapDistanceScale)GetProperty("MapDistanceScale", typeof(MapDistanceScale)); }
            set { SetProperty("MapDistanceScale", value); }
        }

        public MapDistanceScale GetMapDistanceScale()
        {
            MapDistanceScale val = (MapDistanceScale)GetProperty("MapDistanceScale", typeof(MapDistanceScale));
            if (val != null)
                return val;
            else
            {
                val = MapDistanceScale.Create();
                SetProperty("MapDistanceScale", val);
            }
            return val;
        }
        #endregion MapDistanceScale

        #region MapColorScale
        /// <summary>
        /// MapColorScale statement properties
        /// </summary>
        public MapColorScale MapColorScale
        {
            get { return (MapColorScale)GetProperty("MapColorScale", typeof(MapColorScale)); }
            set { SetProperty("MapColorScale", value); }
        }

        public MapColorScale GetMapColorScale()
        {
            MapColorScale val = (MapColorScale)GetProperty("MapColorScale", typeof(MapColorScale));
            if (val != null)
                return val;
            else
            {
                val = MapColorScale.Create();
                SetProperty("MapColorScale", val);
            }
            return val;
        }
        #endregion MapColorScale

        #region MapBorderSkin
        /// <summary>
        /// MapBorderSkin statement properties
        /// </summary>
        public MapBorderSkin MapBorderSkin
        {
            get { return (MapBorderSkin)GetProperty("MapBorderSkin", typeof(MapBorderSkin)); }
            set { SetProperty("MapBorderSkin", value); }
        }

        public MapBorderSkin GetMapBorderSkin()
        {
            MapBorderSkin val = (MapBorderSkin)GetProperty("MapBorderSkin", typeof(MapBorderSkin));
            if (val != null)
                return val;
            else
            {
                val = MapBorderSkin.Create();
                SetProperty("MapBorderSkin", val);
            }
            return val;
        }
        #endregion MapBorderSkin

        #region AntiAliasing
        /// <summary>
        /// Declared order gives All = 0, None = 1, Text = 2 and Graphics = 3, so the enum type's
        /// default value is All, not None.
        /// </summary>
        public enum AntiAliasingEnum
        {
            All,
            None,
            Text,
            Graphics
        }

        public AntiAliasingEnum AntiAliasing
        {
            get { return (AntiAliasingEnum)GetProperty("AntiAliasing", typeof(AntiAliasingEnum)); }
            set { SetProperty("AntiAliasing", value); }
        }
        #endregion

        #region TextAntiAliasingQuality
        /// <summary>
        /// High is member 0. Keep the order, since the numeric values follow it.
        /// </summary>
        public enum TextAntiAliasingQualityEnum
        {
            High,
            Normal,
            SystemDefault
        }

        public TextAntiAliasingQualityEnum TextAntiAliasingQuality
        {
            get { return (TextAntiAliasingQualityEnum)GetProperty("TextAntiAliasingQuality", typeof(TextAntiAliasingQualityEnum)); }
            set { SetProperty("TextAntiAliasingQuality", value); }
        }
        #endregion

        #region ShadowIntensity

        /// <summary>
        /// The (float) cast is an unboxing, so GetProperty must return a boxed float. A boxed
        /// double or a string would throw InvalidCastException.
        /// </summary>
        public float ShadowIntensity
        {
            get { return (float)GetProperty("ShadowIntensity", typeof(float)); }
            set { SetProperty("ShadowIntensity", value); }
        }
        #endregion

        #region PageBreak
        /// <summary>
        /// PageBreak statement properties
        /// </summary>
        public PageBreak PageBreak
        {
            get { return (PageBreak)GetProperty("PageBreak", typeof(PageBreak)); }
            set { SetProperty("PageBreak", value); }
        }

        /// <summary>
        /// Creates and attaches an empty PageBreak child on first use, then returns the stored
        /// wrapper on later calls.
        /// </summary>
        public PageBreak GetPageBreak()
        {
            PageBreak val = (PageBreak)GetProperty("PageBreak", typeof(PageBreak));
            if (val != null)
                return val;
            else
            {
                val = PageBreak.Create();
                SetProperty("PageBreak", val);
            }
            return val;
        }
        #endregion PageBreak

        #region MaximumSpatialElementCount

        /// <summary>
        /// Unboxing to int requires GetProperty to return exactly a boxed int. A boxed long or a
        /// string would throw InvalidCastException.
        /// </summary>
        public int MaximumSpatialElementCount
        {
            get { return (int)GetProperty("MaximumSpatialElementCount", typeof(int)); }
            set { SetProperty("MaximumSpatialElementCount", value); }
        }
        #endregion

        #region MaximumTotalPointCount

        public int MaximumTotalPointCount
        {
            get { return (int)GetProperty("MaximumTotalPointCount", typeof(int)); }
            set { SetProperty("MaximumTotalPointCount", value); }
        }
        #endregion

        #region TileLanguage

        /// <summary>
        /// Unlike the numeric properties, the (string) cast is a reference cast, so a null result
        /// from GetProperty comes back as null instead of throwing.
        /// </summary>
        public string TileLanguage
        {
            get { return (string)GetProperty("TileLanguage", typeof(string)); }
            set { SetProperty("TileLanguage", value); }
        }
        #endregion
    }
}

/*
 * Appearance rule that maps data values to markers, holding a MapMarkers list on top of
 * MapAppearanceRule's settings. GetMapMarkers returns the stored list. When none is stored, it
 * makes an empty MapMarkers element, wraps it through the implicit conversion and
 * ReportFactory.Create, stores it with SetProperty and returns it.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapMarkerRule : MapAppearanceRule
    {
        public MapMarkerRule(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapMarkerRule(XElement x)
        {
            return (MapMarkerRule)ReportFactory.Create(x, typeof(MapMarkerRule));
        }

        public static implicit operator XElement(MapMarkerRule x)
        {
            return x.XEle;
        }

        new public static XElement Create()
        {
            return new XElement(XmlName);
        }

        // XmlName
        public static readonly XName XmlName = nsRDL + "MapMarkerRule";

        #region MapMarkers

        public MapMarkers MapMarkers
        {
            // When GetProperty finds no list, this property can return null; GetMapMarkers creates
            // one instead.
            get { return (MapMarkers)GetProperty("MapMarkers", typeof(MapMarkers)); }
            set { this.SetProperty("MapMarkers", value); }
        }

        public MapMarkers GetMapMarkers()
        {
            MapMarkers markers = (MapMarkers)GetProperty("MapMarkers", typeof(MapMarkers));
            if (markers != null) return markers;
            if (markers == null)
            {
                markers = (MapMarkers)MapMarkers.Create();
                SetProperty("MapMarkers", markers);
            }
            return markers;
        }

        #endregion
    }
}

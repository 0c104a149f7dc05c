/*
 * Point template that shows a single MapMarker, adding that child to the Size and LabelPlacement
 * inherited from MapPointTemplate. The MapMarker property reads or replaces the marker.
 * GetMapMarker returns the existing marker, or creates, stores and returns an empty one.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapMarkerTemplate : MapPointTemplate
    {
        public MapMarkerTemplate(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapMarkerTemplate(XElement x)
        {
            return (MapMarkerTemplate)ReportFactory.Create(x, typeof(MapMarkerTemplate));
        }

        public static implicit operator XElement(MapMarkerTemplate x)
        {
            return x.XEle;
        }

        new public static XElement Create()
        {
            return new XElement(XmlName);
        }

        // XmlName
        public static readonly XName XmlName = nsRDL + "MapMarkerTemplate";

        // MapMarker

        #region MapMarker

        /// <summary>
        /// Marker to display at the point.
        /// </summary>
        public MapMarker MapMarker
        {
            get { return (MapMarker)GetProperty("MapMarker", typeof(MapMarker)); }
            set { this.SetProperty("MapMarker", value); }
        }

        public MapMarker GetMapMarker()
        {
            MapMarker marker = (MapMarker)GetProperty("MapMarker", typeof(MapMarker));
            if (marker != null) return marker;
            if (marker == null)
            {
                // MapMarker here names the type, not the property of the same name. The line calls
                // the static MapMarker.Create and turns the new element into a MapMarker with a
                // cast.
                marker = (MapMarker)MapMarker.Create();
                SetProperty("MapMarker", marker);
            }
            return marker;
        }
        #endregion
    }
}

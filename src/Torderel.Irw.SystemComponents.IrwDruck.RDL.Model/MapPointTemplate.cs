/*
 * Base for point-shaped templates, used by the center-point and marker templates. It adds Size and
 * a five-value LabelPlacement to the settings inherited from MapSpatialElementTemplate. Values go
 * through GetProperty, GetPropertyRDLSize and SetProperty by child element name.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapPointTemplate : MapSpatialElementTemplate
    {
        public MapPointTemplate(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapPointTemplate(XElement x)
        {
            return (MapPointTemplate)ReportFactory.Create(x, typeof(MapPointTemplate));
        }

        public static implicit operator XElement(MapPointTemplate x)
        {
            return x.XEle;
        }

        new public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// MapMarkerTemplate and MapCenterPointTemplate inherit this enum. MapLineTemplate and
        /// MapPolygonTemplate each declare their own LabelPlacementEnum with other members.
        /// </summary>
        public enum LabelPlacementEnum
        {
            Bottom,
            Top,
            Left,
            Right,
            Center,
        }

        // XmlName
        public static readonly XName XmlName = nsRDL + "MapPointTemplate";

        // [Size], [LabelPlacement]

        #region Size

        /// <summary>
        /// Defines the size of the point.
        /// </summary>
        public RDLSize Size
        {
            // Sizes are read through GetPropertyRDLSize rather than GetProperty, and the result is
            // cast to RDLSize here.
            get { return (RDLSize)GetPropertyRDLSize("Size", typeof(RDLSize)); }
            set { this.SetProperty("Size", value); }
        }

        #endregion

        #region LabelPlacement

        /// <summary>
        /// Specifies the label placement in relation to the spatial element.
        /// </summary>
        public LabelPlacementEnum LabelPlacement
        {
            get { return (LabelPlacementEnum)GetProperty("LabelPlacement", typeof(LabelPlacementEnum)); }
            set { this.SetProperty("LabelPlacement", value); }
        }

        #endregion

    }
}

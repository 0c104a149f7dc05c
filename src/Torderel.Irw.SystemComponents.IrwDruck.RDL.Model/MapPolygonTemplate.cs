using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    /// <summary>
    /// Polygon template; adds scale, centre point offset and label settings to the shared spatial
    /// element properties.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapPolygonTemplate : MapSpatialElementTemplate
    {
        public MapPolygonTemplate(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapPolygonTemplate(XElement x)
        {
            return (MapPolygonTemplate)ReportFactory.Create(x, typeof(MapPolygonTemplate));
        }

        public static implicit operator XElement(MapPolygonTemplate x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Creates an element named MapPolygonTemplate, not the base template name.
        /// </summary>
        new public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Nine positions inside the polygon, made of a vertical part (Middle, Top, Bottom) and a
        /// horizontal part (Center, Left, Right).
        /// </summary>
        public enum LabelPlacementEnum
        {
            MiddleCenter,
            MiddleLeft,
            MiddleRight,
            TopCenter,
            TopLeft,
            TopRight,
            BottomCenter,
            BottomLeft,
            BottomRight
        }

        /// <summary>
        /// Three states rather than a bool, so Auto is kept apart from True and False.
        /// </summary>
        public enum ShowLabelEnum
        {
            Auto,
            True,
            False
        }

        // XmlName
        public static readonly XName XmlName = nsRDL + "MapPolygonTemplate";

        // [ScaleFactor], [CenterPointOffsetX], [CenterPointOffsetY], [ShowLabel], [LabelPlacement]

        #region ScaleFactor

        /// <summary>
        /// Defines the scale of the polygon.
        /// </summary>
        public float ScaleFactor
        {
            // Scale applied to the polygon; 1 keeps the original size, 0.5 halves it.
            get { return (float)GetProperty("ScaleFactor", typeof(float)); }
            set { this.SetProperty("ScaleFactor", value); }
        }

        #endregion

        #region CenterPointOffsetX

        /// <summary>
        /// The distance in points to offset the centerpoint from its initial position in the X direction.
        /// </summary>
        public float CenterPointOffsetX
        {
            // Offsets are in points and move the centre point, not the polygon shape.
            get { return (float)GetProperty("CenterPointOffsetX", typeof(float)); }
            set { this.SetProperty("CenterPointOffsetX", value); }
        }

        #endregion

        #region CenterPointOffsetY

        /// <summary>
        /// Defines the distance in points to offset the centerpoint from its initial position in the Y direction.
        /// </summary>
        public float CenterPointOffsetY
        {
            get { return (float)GetProperty("CenterPointOffsetY", typeof(float)); }
            set { this.SetProperty("CenterPointOffsetY", value); }
        }

        #endregion

        #region ShowLabel

        /// <summary>
        /// Defines whether to display the label for the polygon.
        /// </summary>
        public ShowLabelEnum ShowLabel
        {
            get { return (ShowLabelEnum)GetProperty("ShowLabel", typeof(ShowLabelEnum)); }
            set { this.SetProperty("ShowLabel", value); }
        }

        #endregion

        #region LabelPlacement

        /// <summary>
        /// The label placement within the polygon.
        /// </summary>
        public LabelPlacementEnum LabelPlacement
        {
            get { return (LabelPlacementEnum)GetProperty("LabelPlacement", typeof(LabelPlacementEnum)); }
            set { this.SetProperty("LabelPlacement", value); }
        }

        #endregion

    }
}

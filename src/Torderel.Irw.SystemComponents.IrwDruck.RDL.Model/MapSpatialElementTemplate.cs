using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    /// <summary>
    /// Base for polygon, point and line templates; holds the settings every spatial element shares.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapSpatialElementTemplate : ReportBase
    {
        public MapSpatialElementTemplate(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapSpatialElementTemplate(XElement x)
        {
            return (MapSpatialElementTemplate)ReportFactory.Create(x, typeof(MapSpatialElementTemplate));
        }

        public static implicit operator XElement(MapSpatialElementTemplate x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Hides the base Create; each subclass hides it again, so the element name depends on the
        /// static type used to call Create.
        /// </summary>
        new public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// Only two states here; this enum is declared separately from the one in MapAppearanceRule
        /// even though the members match.
        /// </summary>
        public enum DataElementOutputEnum
        {
            Output, NoOutput
        }

        // XmlName
        public static readonly XName XmlName = nsRDL + "MapSpatialElementTemplate";

        // [Hidden], [OffsetX], [OffsetY], [Style], [Label], [ToolTip], [ActionInfo], [DataElementName], [DataElementOutput], [DataElementLabel]

        #region Hidden

        /// <summary>
        /// Visibility of the spatial element.
        /// </summary>
        public bool Hidden
        {
            // A bool property: how an absent Hidden child is read back depends on GetProperty for
            // typeof(bool).
            get { return (bool)GetProperty("Hidden", typeof(bool)); }
            set { this.SetProperty("Hidden", value); }
        }

        #endregion

        #region OffsetX

        /// <summary>
        /// Defines the distance in points to offset the spatial element from its initial position in the x direction.
        /// </summary>
        public float OffsetX
        {
            // Offset in points; a positive or negative value moves the element from its initial
            // position along X.
            get { return (float)GetProperty("OffsetX", typeof(float)); }
            set { this.SetProperty("OffsetX", value); }
        }

        #endregion

        #region OffsetY

        /// <summary>
        /// Defines the distance in points to offset the spatial element from its initial position in the Y direction.
        /// </summary>
        public float OffsetY
        {
            get { return (float)GetProperty("OffsetY", typeof(float)); }
            set { this.SetProperty("OffsetY", value); }
        }

        #endregion

        #region Style

        /// <summary>
        /// The style information to apply to the interior or border of the spatial element.
        /// </summary>
        public Style Style
        {
            get { return (Style)GetProperty("Style", typeof(Style)); }
            set { this.SetProperty("Style", value); }
        }

        /// <summary>
        /// Returns the Style child, creating and attaching an empty one if none exists.
        /// </summary>
        public Style GetStyle()
        {
            Style style = (Style)GetProperty("Style", typeof(Style));
            if (style != null) return style;
            if (style == null)
            {
                style = (Style)Style.Create();
                SetProperty("Style", style);
            }
            return style;
        }

        #endregion

        #region Label

        /// <summary>
        /// A string to display as a label.
        /// </summary>
        public string Label
        {
            get { return (string)GetProperty("Label", typeof(string)); }
            set { this.SetProperty("Label", value); }
        }

        #endregion

        #region ToolTip

        public string ToolTip
        {
            get { return (string)GetProperty("ToolTip", typeof(string)); }
            set { this.SetProperty("ToolTip", value); }
        }

        #endregion

        #region ActionInfo

        /// <summary>
        /// Defines actions that can be performed on the spatial element such as hyperlinks.
        /// </summary>
        public ActionInfo ActionInfo
        {
            get { return (ActionInfo)GetProperty("ActionInfo", typeof(ActionInfo)); }
            set { this.SetProperty("ActionInfo", value); }
        }

        /// <summary>
        /// Returns ActionInfo, creating and attaching an empty element if it is missing, so actions
        /// can be added without a null check.
        /// </summary>
        public ActionInfo GetActionInfo()
        {
            ActionInfo actionInfo = (ActionInfo)GetProperty("ActionInfo", typeof(ActionInfo));
            if (actionInfo != null) return actionInfo;
            if (actionInfo == null)
            {
                actionInfo = (ActionInfo)ActionInfo.Create();
                SetProperty("ActionInfo", actionInfo);
            }
            return actionInfo;
        }

        #endregion

        #region DataElementName

        /// <summary>
        /// Name of the element that is present in the XML report output for the spatial element in the XML report output.
        /// Only applicable when the report is being rendered to XML or when generating HTML 5 output.
        /// </summary>
        public string DataElementName
        {
            get { return (string)GetProperty("DataElementName", typeof(string)); }
            set { this.SetProperty("DataElementName", value); }
        }

        #endregion

        #region DataElementOutput

        /// <summary>
        /// Specifies whether to explicit output the element or have it inherit its state form its parent.
        /// </summary>
        public DataElementOutputEnum DataElementOutput
        {
            // Only Output and NoOutput can be expressed through this property.
            get { return (DataElementOutputEnum)GetProperty("DataElementOutput", typeof(DataElementOutputEnum)); }
            set { this.SetProperty("DataElementOutput", value); }
        }

        #endregion

        #region DataElementLabel

        /// <summary>
        /// Name of the element that is present in the XML report output for the node label in the XML report output or HTML 5 output.
        /// </summary>
        public string DataElementLabel
        {
            get { return (string)GetProperty("DataElementLabel", typeof(string)); }
            set { this.SetProperty("DataElementLabel", value); }
        }

        #endregion

    }
}

/*
 * Line template that adds Width and a three-value LabelPlacement to the settings inherited from
 * MapSpatialElementTemplate: visibility, offsets, style, label, action and data output. Create and
 * the implicit conversions bind it to a MapLineTemplate element.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapLineTemplate : MapSpatialElementTemplate
    {
        public MapLineTemplate(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapLineTemplate(XElement x)
        {
            return (MapLineTemplate)ReportFactory.Create(x, typeof(MapLineTemplate));
        }

        public static implicit operator XElement(MapLineTemplate x)
        {
            return x.XEle;
        }

        new public static XElement Create()
        {
            return new XElement(XmlName);
        }

        /// <summary>
        /// This nested enum is a separate type from the LabelPlacementEnum in MapPointTemplate and
        /// in MapPolygonTemplate. Values cannot be assigned between those types without mapping
        /// them by name.
        /// </summary>
        public enum LabelPlacementEnum
        {
            Above,
            Center,
            Below
        }

        // XmlName
        public static readonly XName XmlName = nsRDL + "MapLineTemplate";

        // [Width], [LabelPlacement]

        #region Width

        /// <summary>
        /// Defines the width of the line.
        /// </summary>
        public RDLSize Width
        {
            // Width is read through GetPropertyRDLSize instead of GetProperty and needs no cast,
            // unlike the enum getters.
            get { return GetPropertyRDLSize("Width", typeof(RDLSize)); }
            set { this.SetProperty("Width", value); }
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

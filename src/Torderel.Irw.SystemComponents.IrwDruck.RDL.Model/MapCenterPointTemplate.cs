/*
 * Center-point template that adds nothing to MapPointTemplate except its own element name. Size,
 * LabelPlacement and the spatial-element settings all come from its base classes.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapCenterPointTemplate : MapPointTemplate
    {
        public MapCenterPointTemplate(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapCenterPointTemplate(XElement x)
        {
            return (MapCenterPointTemplate)ReportFactory.Create(x, typeof(MapCenterPointTemplate));
        }

        public static implicit operator XElement(MapCenterPointTemplate x)
        {
            return x.XEle;
        }

        /// <summary>
        /// The new modifier hides the inherited Create, so calling it on this type yields a
        /// MapCenterPointTemplate element rather than a MapPointTemplate one.
        /// </summary>
        new public static XElement Create()
        {
            return new XElement(XmlName);
        }

        // XmlName
        public static readonly XName XmlName = nsRDL + "MapCenterPointTemplate";
    }
}

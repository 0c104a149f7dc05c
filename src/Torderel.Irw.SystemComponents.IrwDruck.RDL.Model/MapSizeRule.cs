/*
 * Appearance rule that scales map elements between StartSize and EndSize, both RDLSize values.
 * These add to MapAppearanceRule's data value, distribution, bucket and legend settings. Sizes are
 * read through GetPropertyRDLSize and written through SetProperty under their element names.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapSizeRule : MapAppearanceRule
    {
        public MapSizeRule(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapSizeRule(XElement x)
        {
            return (MapSizeRule)ReportFactory.Create(x, typeof(MapSizeRule));
        }

        public static implicit operator XElement(MapSizeRule x)
        {
            return x.XEle;
        }

        new public static XElement Create()
        {
            return new XElement(XmlName);
        }

        // XmlName
        public static readonly XName XmlName = nsRDL + "MapSizeRule";

        // StartSize, EndSize

        #region StartSize

        /// <summary>
        /// Specifies the starting size.
        /// </summary>
        public RDLSize StartSize
        {
            // Both sizes are listed as required, but neither is created automatically. An element
            // from Create has no children until these setters run.
            get { return GetPropertyRDLSize("StartSize", typeof(RDLSize)); }
            set { this.SetProperty("StartSize", value); }
        }

        #endregion

        #region EndSize

        /// <summary>
        /// Specifies the ending size.
        /// </summary>
        public RDLSize EndSize
        {
            get { return GetPropertyRDLSize("EndSize", typeof(RDLSize)); }
            set { this.SetProperty("EndSize", value); }
        }

        #endregion

    }
}

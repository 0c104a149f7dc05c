/*
 * Color rule that spans a range from StartColor to EndColor, with an optional MiddleColor between
 * them. These add to the settings inherited from MapColorRule and MapAppearanceRule. Each color is
 * an RDLColor, read with GetProperty and a cast and written with SetProperty under its own element
 * name.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapColorRangeRule : MapColorRule
    {
        public MapColorRangeRule(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapColorRangeRule(XElement x)
        {
            return (MapColorRangeRule)ReportFactory.Create(x, typeof(MapColorRangeRule));
        }

        public static implicit operator XElement(MapColorRangeRule x)
        {
            return x.XEle;
        }

        new public static XElement Create()
        {
            return new XElement(XmlName);
        }

        // XmlName
        public static readonly XName XmlName = nsRDL + "MapColorRangeRule";

        //  StartColor, [MiddleColor], EndColor

        #region StartColor

        /// <summary>
        /// Specifies the starting range color.
        /// </summary>
        public RDLColor StartColor
        {
            // This is a direct cast rather than as, so the getter relies on GetProperty returning
            // an RDLColor for this type request; any other object makes the cast throw.
            get { return (RDLColor)GetProperty("StartColor", typeof(RDLColor)); }
            set { this.SetProperty("StartColor", value); }
        }

        #endregion

        #region MiddleColor

        /// <summary>
        /// Specifies the middle range color.
        /// </summary>
        public RDLColor MiddleColor
        {
            // This color is bracketed as optional in the element list, unlike the other two.
            // Setting only StartColor and EndColor never calls this setter, so the rule gets no
            // MiddleColor child.
            get { return (RDLColor)GetProperty("MiddleColor", typeof(RDLColor)); }
            set { this.SetProperty("MiddleColor", value); }
        }

        #endregion

        #region EndColor

        /// <summary>
        /// Specifies the ending range color.
        /// </summary>
        public RDLColor EndColor
        {
            get { return (RDLColor)GetProperty("EndColor", typeof(RDLColor)); }
            set { this.SetProperty("EndColor", value); }
        }

        #endregion

    }
}

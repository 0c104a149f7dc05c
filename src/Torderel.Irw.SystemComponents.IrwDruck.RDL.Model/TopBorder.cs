/*
 * Wraps an RDL TopBorder element whose Color, Style and Width are stored as child elements.
 * Style.TopBorderAsBorder passes it through the implicit XElement conversion to Border.Combine,
 * which copies each value that is set and not default over a copy of the general Border.
 */
using System;
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TopBorder : ReportBase
    {
        #region construction

        public TopBorder(XElement ele)
            : base(ele)
        {
        }
        #endregion

        #region conversion

        /// <summary>
        /// The factory chooses the wrapper for the element, and the cast requires a TopBorder.
        /// </summary>
        public static implicit operator TopBorder(XElement x)
        {
            return (TopBorder)ReportFactory.Create(x, typeof(TopBorder));
        }

        /// <summary>
        /// Lets a TopBorder stand in for Combine's XElement argument. A null x throws
        /// NullReferenceException.
        /// </summary>
        public static implicit operator XElement(TopBorder x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Produces only the empty named element, which Style.GetTopBorder wraps through the
        /// implicit operator.
        /// </summary>
        public static XElement Create()
        {
            return new XElement(TopBorder.XmlName);
        }

        #endregion

        public static readonly XName XmlName = ReportBase.nsRDL + "TopBorder";
        #region public RDLColor Color
        public RDLColor Color
        {
            get { return (RDLColor)GetProperty("Color", typeof(RDLColor)); }
            set { SetProperty("Color", value); }
        }
        #endregion
        #region public StyleEnum Style
        /// <summary>
        /// Style
        /// </summary>
        public enum StyleEnum
        {
            /// <summary>
            /// Default
            /// </summary>
            Default,
            /// <summary>
            /// None
            /// </summary>
            None,
            /// <summary>
            /// Dotted
            /// </summary>
            Dotted,
            /// <summary>
            /// Dashed
            /// </summary>
            Dashed,
            /// <summary>
            /// Solid
            /// </summary>
            Solid,
            /// <summary>
            /// Double
            /// </summary>
            Double,
        }
        /// <summary>
        /// Six styles, without Border.StyleEnum's DashDot and DashDotDot. Combine copies the stored
        /// text, not this enum value.
        /// </summary>
        public StyleEnum Style
        {
            get { return (StyleEnum)GetProperty("Style", typeof(StyleEnum)); }
            set { this.SetProperty<StyleEnum>("Style", value); }
        }
        #endregion
        #region public RDLSize Width
        public RDLSize Width
        {
            // Read through GetPropertyRDLSize, as the other RDLSize properties are.
            get { return GetPropertyRDLSize("Width", typeof(RDLSize)); }
            set { SetProperty("Width", value); }
        }
        #endregion
    }
}

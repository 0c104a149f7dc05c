/*
 * Wraps an RDL RightBorder element whose Color, Style and Width live in child elements.
 * Style.RightBorderAsBorder passes it as an XElement to Border.Combine, which copies its
 * non-blank, non-default values over a copy of the general Border.
 */
using System;
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class RightBorder : ReportBase
    {
        #region construction

        public RightBorder(XElement ele)
            : base(ele)
        {
        }
        #endregion

        #region conversion

        /// <summary>
        /// The cast on the factory result requires ReportFactory to produce a RightBorder for this
        /// element.
        /// </summary>
        public static implicit operator RightBorder(XElement x)
        {
            return (RightBorder)ReportFactory.Create(x, typeof(RightBorder));
        }

        /// <summary>
        /// Used when a RightBorder is passed to Border.Combine as its XElement argument. x has to
        /// be non-null.
        /// </summary>
        public static implicit operator XElement(RightBorder x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Creates the empty named element only. The wrapper comes from the implicit operator, as
        /// in Style.GetRightBorder.
        /// </summary>
        public static XElement Create()
        {
            return new XElement(RightBorder.XmlName);
        }

        #endregion

        public static readonly XName XmlName = ReportBase.nsRDL + "RightBorder";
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
        /// Lacks DashDot and DashDotDot, which Border.StyleEnum has. Combine copies the stored
        /// text, not the enum value.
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
            // Uses the dedicated RDLSize getter of the base class.
            get { return GetPropertyRDLSize("Width", typeof(RDLSize)); }
            set { SetProperty("Width", value); }
        }
        #endregion
    }
}

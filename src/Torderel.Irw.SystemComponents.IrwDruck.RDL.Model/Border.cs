/*
 * Wraps an RDL Border element with typed Color, Style and Width properties backed by its child
 * elements. Combine merges this general border with one side element (TopBorder, BottomBorder,
 * LeftBorder or RightBorder) into a new Border. Each side value that is set and not default is
 * copied over the general one, and the caller's general Border is left untouched.
 */
using System;
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Border : ReportBase
    {
        #region construction

        public Border(XElement ele)
            : base(ele)
        {
        }
        #endregion

        #region conversion

        /// <summary>
        /// ReportFactory decides the wrapper type, and the cast requires it to be a Border.
        /// </summary>
        public static implicit operator Border(XElement x)
        {
            return (Border)ReportFactory.Create(x, typeof(Border));
        }

        public static implicit operator XElement(Border x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Returns an unwrapped element. Assigning it to a Border variable, as Combine does, runs
        /// the implicit operator above.
        /// </summary>
        public static XElement Create()
        {
            return new XElement(Border.XmlName);
        }

        #endregion

        public static readonly XName XmlName = ReportBase.nsRDL + "Border";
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
            /// <summary>
            /// DashDot
            /// </summary>
            DashDot,
            /// <summary>
            /// DashDotDot
            /// </summary>
            DashDotDot,
        }
        /// <summary>
        /// This enum has eight values, two more than the StyleEnum of the side-border types:
        /// DashDot and DashDotDot.
        /// </summary>
        public StyleEnum Style
        {
            get { return (StyleEnum)GetProperty("Style", typeof(StyleEnum)); }
            set { this.SetProperty<StyleEnum>("Style", value); }
        }
        #endregion
        #region public RDLSize Width
        /// <summary>
        /// Sizes are read through GetPropertyRDLSize rather than a cast on GetProperty.
        /// </summary>
        public RDLSize Width
        {
            get { return GetPropertyRDLSize("Width", typeof(RDLSize)); }
            set { SetProperty("Width", value); }
        }
        #endregion

        /// <summary>
        /// Border und die Seitenlinie werden zu Border zusammengefasst. Loesst TopBorder, BottomBorder, LeftBorder, RightBorder auf. 
        /// Die Seitenlinie darf nicht null sein und hat ein hoehere Prioritaet als Border.
        /// </summary>
        public static Border Combine(Border border, XElement sideborder)
        {
            Border b;
            // The XElement copy constructor makes a deep copy, so the side values written below
            // never change the caller's Border. When there is no Border, a fresh empty element is
            // wrapped instead.
            if (border != null)
                b = new Border(new XElement(border.XEle));
            else
                b = Border.Create();

            // Each name is copied independently, so the order does not matter. For example, a
            // general Style of Solid and Width of 1pt, combined with a side element whose Style is
            // Dashed and Width is Default, gives Style Dashed and Width 1pt.
            moveele(b, sideborder, "Style");
            moveele(b, sideborder, "Width");
            moveele(b, sideborder, "Color");

            return b;
        }
        /// <summary>
        /// Copies the text of one child from the side element into b as a string; the side element
        /// itself is only read. A missing child, blank text, or the word default in any letter case
        /// leaves b's own value. sideborder must not be null, since Element is called on it.
        /// </summary>
        private static void moveele(Border b, XElement sideborder, string name)
        {
            XElement x = sideborder.Element(nsRDL + name);
            if (x != null && !string.IsNullOrWhiteSpace(x.Value) && string.Compare(x.Value, "default", true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                b.SetProperty(name, x.Value);
        }
    }
}

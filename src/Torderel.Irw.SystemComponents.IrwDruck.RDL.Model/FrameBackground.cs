/*
 * Wraps a FrameBackground element in the RDL namespace and exposes only its Style child. Instances
 * come from the constructor or from the ReportFactory-based implicit conversion, and the reverse
 * conversion returns the same underlying element.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FrameBackground : ReportBase
    {
        #region Constructor

        public FrameBackground(XElement ele)
            : base(ele)
        {
        }

        /// <summary>
        /// The cast throws InvalidCastException if ReportFactory returns an object of another type.
        /// </summary>
        public static implicit operator FrameBackground(XElement x)
        {
            return (FrameBackground)ReportFactory.Create(x, typeof(FrameBackground));
        }

        public static implicit operator XElement(FrameBackground x)
        {
            return x.XEle;
        }
        #endregion

        #region static functions

        public static readonly XName XmlName = ReportBase.nsRDL + "FrameBackground";

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        #endregion

        #region Style
        /// <summary>
        /// STYLE statement properties
        /// </summary>
        public Style Style
        {
            get { return (Style)GetProperty("Style", typeof(Style)); }
            set { SetProperty("Style", value); }
        }

        /// <summary>
        /// Returns the existing Style child, or creates, stores and returns an empty one, so
        /// repeated calls do not add duplicates.
        /// </summary>
        public Style GetStyle()
        {
            Style val = (Style)GetProperty("Style", typeof(Style));
            if (val != null)
                return val;
            else
            {
                val = Style.Create();
                SetProperty("Style", val);
            }
            return val;
        }
        #endregion Style
    }
}

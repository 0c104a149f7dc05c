/*
 * Wraps a FrameImage element as a BaseGaugeImage subclass. It adds hue colour, transparency and
 * clipping settings, each read and written by child name through GetProperty and SetProperty.
 * Conversions to and from XElement share the same element.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FrameImage : BaseGaugeImage
    {
        #region Constructor

        public FrameImage(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator FrameImage(XElement x)
        {
            return (FrameImage)ReportFactory.Create(x, typeof(FrameImage));
        }

        public static implicit operator XElement(FrameImage x)
        {
            return x.XEle;
        }
        #endregion

        #region static functions

        /// <summary>
        /// Create uses this name to build new FrameImage elements in the RDL namespace.
        /// </summary>
        public static readonly XName XmlName = ReportBase.nsRDL + "FrameImage";

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        #endregion

        #region HueColor

        public RDLColor HueColor
        {
            get { return (RDLColor)GetProperty("HueColor", typeof(RDLColor)); }
            set { SetProperty("HueColor", value); }
        }
        #endregion

        #region Transparency

        public float Transparency
        {
            get { return (float)GetProperty("Transparency", typeof(float)); }
            set { SetProperty("Transparency", value); }
        }
        #endregion

        #region ClipImage

        /// <summary>
        /// The (bool) cast is an unboxing, so GetProperty must return a boxed bool. A string such
        /// as "true" would throw InvalidCastException.
        /// </summary>
        public bool ClipImage
        {
            get { return (bool)GetProperty("ClipImage", typeof(bool)); }
            set { SetProperty("ClipImage", value); }
        }
        #endregion
    }
}

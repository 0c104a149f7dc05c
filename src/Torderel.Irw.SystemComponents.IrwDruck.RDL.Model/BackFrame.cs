/*
 * Wraps a BackFrame element in the RDL namespace as a typed object. Its properties read and write
 * that element through the inherited GetProperty and SetProperty, keyed by child names such as
 * "FrameStyle" or "FrameWidth". Objects come from an existing XElement, either through the
 * constructor or through the implicit conversion, which goes through ReportFactory. The reverse
 * conversion hands back the same underlying element, so edits made through the wrapper show up in
 * the XML tree. Create builds a new empty element. GetStyle, GetFrameBackground and GetFrameImage
 * add a missing child on first use, so callers can write into it directly.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    /// <summary>
    /// ExpandableObjectConverter lets a property grid expand this object and list its public
    /// properties as nested rows.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class BackFrame : ReportBase
    {
        #region Constructor

        public BackFrame(XElement ele)
            : base(ele)
        {
        }

        /// <summary>
        /// Goes through ReportFactory rather than the constructor. The cast throws
        /// InvalidCastException if the factory returns an object that is not a BackFrame.
        /// </summary>
        public static implicit operator BackFrame(XElement x)
        {
            return (BackFrame)ReportFactory.Create(x, typeof(BackFrame));
        }

        /// <summary>
        /// Returns the wrapped element itself, not a copy. A null BackFrame throws
        /// NullReferenceException here.
        /// </summary>
        public static implicit operator XElement(BackFrame x)
        {
            return x.XEle;
        }
        #endregion

        #region static functions

        /// <summary>
        /// Create uses this name, so a new frame element is named BackFrame under nsRDL.
        /// </summary>
        public static readonly XName XmlName = ReportBase.nsRDL + "BackFrame";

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
            // Returns whatever GetProperty yields for the child. GetStyle treats that result as
            // possibly null, so callers that need an object to write into should use GetStyle.
            get { return (Style)GetProperty("Style", typeof(Style)); }
            set { SetProperty("Style", value); }
        }

        /// <summary>
        /// Finds the Style child. When none exists, it creates an empty one with Style.Create,
        /// stores it with SetProperty and returns it. A second call then finds the stored child
        /// instead of adding another.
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

        #region FrameStyle
        /// <summary>
        /// Declared order fixes the underlying values (None = 0, Simple = 1, Edged = 2), so
        /// reordering members changes what a default or numeric cast yields.
        /// </summary>
        public enum FrameStyleEnum
        {
            None,
            Simple,
            Edged
        }

        public FrameStyleEnum FrameStyle
        {
            get { return (FrameStyleEnum)GetProperty("FrameStyle", typeof(FrameStyleEnum)); }
            set { SetProperty("FrameStyle", value); }
        }
        #endregion

        #region FrameShape
        /// <summary>
        /// Default is the first member and so has the value 0. Inserting members anywhere but the
        /// end shifts the numbers of every member after them.
        /// </summary>
        public enum FrameShapeEnum
        {
            Default,
            Circular,
            Rectangular,
            RoundedRectangular,
            AutoShape,
            CustomCircular1,
            CustomCircular2,
            CustomCircular3,
            CustomCircular4,
            CustomCircular5,
            CustomCircular6,
            CustomCircular7,
            CustomCircular8,
            CustomCircular9,
            CustomCircular10,
            CustomCircular11,
            CustomCircular12,
            CustomCircular13,
            CustomCircular14,
            CustomSemiCircularN1,
            CustomSemiCircularN2,
            CustomSemiCircularN3,
            CustomSemiCircularN4,
            CustomSemiCircularS1,
            CustomSemiCircularS2,
            CustomSemiCircularS3,
            CustomSemiCircularS4,
            CustomSemiCircularE1,
            CustomSemiCircularE2,
            CustomSemiCircularE3,
            CustomSemiCircularW1,
            CustomSemiCircularW2,
            CustomSemiCircularW3,
            CustomQuarterCircularNE1,
            CustomQuarterCircularNE2,
            CustomQuarterCircularNE3,
            CustomQuarterCircularNE4,
            CustomQuarterCircularNW1,
            CustomQuarterCircularNW2,
            CustomQuarterCircularNW3,
            CustomQuarterCircularNW4,
            CustomQuarterCircularSE1,
            CustomQuarterCircularSE2,
            CustomQuarterCircularSE3,
            CustomQuarterCircularSE4,
            CustomQuarterCircularSW1,
            CustomQuarterCircularSW2,
            CustomQuarterCircularSW3,
            CustomQuarterCircularSW4
        }

        public FrameShapeEnum FrameShape
        {
            get { return (FrameShapeEnum)GetProperty("FrameShape", typeof(FrameShapeEnum)); }
            set { SetProperty("FrameShape", value); }
        }
        #endregion

        #region FrameWidth

        public float FrameWidth
        {
            // The (float) cast is an unboxing, so it only succeeds when GetProperty returns a
            // boxed float, not a double, int or string.
            get { return (float)GetProperty("FrameWidth", typeof(float)); }
            set { SetProperty("FrameWidth", value); }
        }
        #endregion

        #region GlassEffect

        public enum GlassEffectEnum
        {
            None,
            Simple,
        }

        public GlassEffectEnum GlassEffect
        {
            get { return (GlassEffectEnum)GetProperty("GlassEffect", typeof(GlassEffectEnum)); }
            set { SetProperty("GlassEffect", value); }
        }
        #endregion

        #region FrameBackground
        public FrameBackground FrameBackground
        {
            get { return (FrameBackground)GetProperty("FrameBackground", typeof(FrameBackground)); }
            set { SetProperty("FrameBackground", value); }
        }

        /// <summary>
        /// Same lazy pattern as GetStyle. FrameBackground.Create returns a bare XElement, and the
        /// implicit conversion to FrameBackground wraps it through ReportFactory before SetProperty
        /// attaches it.
        /// </summary>
        public FrameBackground GetFrameBackground()
        {
            FrameBackground val = (FrameBackground)GetProperty("FrameBackground", typeof(FrameBackground));
            if (val != null)
                return val;
            else
            {
                val = FrameBackground.Create();
                SetProperty("FrameBackground", val);
            }
            return val;
        }
        #endregion FrameBackground

        #region FrameImage
        public FrameImage FrameImage
        {
            get { return (FrameImage)GetProperty("FrameImage", typeof(FrameImage)); }
            set { SetProperty("FrameImage", value); }
        }

        /// <summary>
        /// Adds an empty FrameImage child when it is missing, converting the new element through
        /// FrameImage's implicit operator. The caller gets a stored wrapper it can set HueColor or
        /// Transparency on.
        /// </summary>
        public FrameImage GetFrameImage()
        {
            FrameImage val = (FrameImage)GetProperty("FrameImage", typeof(FrameImage));
            if (val != null)
                return val;
            else
            {
                val = FrameImage.Create();
                SetProperty("FrameImage", val);
            }
            return val;
        }
        #endregion FrameImage
    }
}

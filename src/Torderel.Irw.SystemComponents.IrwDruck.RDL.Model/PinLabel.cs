/*
 * Wraps a PinLabel element with a label text, its Style, and placement and rotation settings such
 * as distance from the scale and font angle. All of these are stored as child elements by name
 * through GetProperty and SetProperty. Create starts an empty element in the RDL namespace, and
 * GetStyle adds the Style child on demand. Conversions route through ReportFactory inward and hand
 * back the same element outward.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PinLabel : ReportBase
    {
        #region Constructor

        public PinLabel(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator PinLabel(XElement x)
        {
            return (PinLabel)ReportFactory.Create(x, typeof(PinLabel));
        }

        public static implicit operator XElement(PinLabel x)
        {
            return x.XEle;
        }
        #endregion

        #region static functions

        public static readonly XName XmlName = ReportBase.nsRDL + "PinLabel";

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
        /// Finds the Style child, or creates, stores and returns an empty one. Later calls reuse
        /// it.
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

        #region Text
        /// <summary>
        /// Reference cast, so a null result from GetProperty is returned as null rather than
        /// throwing.
        /// </summary>
        public string Text
        {
            get { return (string)GetProperty("Text", typeof(string)); }
            set { SetProperty("Text", value); }
        }
        #endregion

        #region AllowUpsideDown

        /// <summary>
        /// Unboxing to bool: GetProperty must return a boxed bool, otherwise the cast throws
        /// InvalidCastException.
        /// </summary>
        public bool AllowUpsideDown
        {
            get { return (bool)GetProperty("AllowUpsideDown", typeof(bool)); }
            set { SetProperty("AllowUpsideDown", value); }
        }
        #endregion

        #region DistanceFromScale

        public float DistanceFromScale
        {
            get { return (float)GetProperty("DistanceFromScale", typeof(float)); }
            set { SetProperty("DistanceFromScale", value); }
        }
        #endregion

        #region FontAngle

        /// <summary>
        /// Unboxing to float succeeds only with a boxed float. A boxed double throws
        /// InvalidCastException.
        /// </summary>
        public float FontAngle
        {
            get { return (float)GetProperty("FontAngle", typeof(float)); }
            set { SetProperty("FontAngle", value); }
        }
        #endregion

        #region Placement

        /// <summary>
        /// Declared order gives Inside = 0, Outside = 1 and Cross = 2, so the enum type's default
        /// is Inside.
        /// </summary>
        public enum PlacementEnum
        {
            Inside,
            Outside,
            Cross
        }

        public PlacementEnum Placement
        {
            get { return (PlacementEnum)GetProperty("Placement", typeof(PlacementEnum)); }
            set { SetProperty("Placement", value); }
        }
        #endregion

        #region RotateLabel

        public bool RotateLabel
        {
            get { return (bool)GetProperty("RotateLabel", typeof(bool)); }
            set { SetProperty("RotateLabel", value); }
        }
        #endregion

        #region UseFontPercent

        public bool UseFontPercent
        {
            get { return (bool)GetProperty("UseFontPercent", typeof(bool)); }
            set { SetProperty("UseFontPercent", value); }
        }
        #endregion
    }
}

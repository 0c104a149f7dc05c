/*
 * Wraps a MapBorderSkin element that holds a skin type from a fixed enumeration and an optional
 * Style child. Both are read and written by child name through GetProperty and SetProperty.
 * Conversions go through ReportFactory toward the wrapper and return the same element the other
 * way, and Create starts an empty element in the RDL namespace.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MapBorderSkin : ReportBase
    {
        #region Constructor

        public MapBorderSkin(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapBorderSkin(XElement x)
        {
            return (MapBorderSkin)ReportFactory.Create(x, typeof(MapBorderSkin));
        }

        public static implicit operator XElement(MapBorderSkin x)
        {
            return x.XEle;
        }
        #endregion

        #region static functions

        public static readonly XName XmlName = ReportBase.nsRDL + "MapBorderSkin";

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        #endregion

        #region MapBorderSkinType
        /// <summary>
        /// None is the first member and therefore has the value 0, which is also the enum type's
        /// default. Counting in declared order, FrameTitle8 has the value 17.
        /// </summary>
        public enum MapBorderSkinTypeEnum
        {
            None,
            Emboss,
            Raised,
            Sunken,
            FrameThin1,
            FrameThin2,
            FrameThin3,
            FrameThin4,
            FrameThin5,
            FrameThin6,
            FrameTitle1,
            FrameTitle2,
            FrameTitle3,
            FrameTitle4,
            FrameTitle5,
            FrameTitle6,
            FrameTitle7,
            FrameTitle8
        }

        public MapBorderSkinTypeEnum MapBorderSkinType
        {
            get { return (MapBorderSkinTypeEnum)GetProperty("MapBorderSkinType", typeof(MapBorderSkinTypeEnum)); }
            set { SetProperty("MapBorderSkinType", value); }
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
        /// Returns the Style child, or creates, stores and returns an empty one if it is missing.
        /// Repeated calls therefore yield the stored child rather than duplicates.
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

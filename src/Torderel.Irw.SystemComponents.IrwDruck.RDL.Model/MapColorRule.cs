/*
 * Base for the palette, range and custom color rules. It inherits everything from
 * MapAppearanceRule and adds only the ShowInColorScale flag. Its subclasses keep the same
 * GetProperty and SetProperty pattern and hide Create with their own element names.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapColorRule : MapAppearanceRule
    {
        public MapColorRule(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapColorRule(XElement x)
        {
            return (MapColorRule)ReportFactory.Create(x, typeof(MapColorRule));
        }

        public static implicit operator XElement(MapColorRule x)
        {
            return x.XEle;
        }

        new public static XElement Create()
        {
            return new XElement(XmlName);
        }

        // XmlName
        public static readonly XName XmlName = nsRDL + "MapColorRule";

        // [ShowInColorScale]

        #region ShowInColorScale

        /// <summary>
        /// Specifies whether to show the color rule in the map color scale.
        /// </summary>
        public bool ShowInColorScale
        {
            // The getter unboxes to bool, so GetProperty must return a boxed bool for
            // typeof(bool); a null result would throw instead of reading as false.
            get { return (bool)GetProperty("ShowInColorScale", typeof(bool)); }
            set { this.SetProperty("ShowInColorScale", value); }
        }

        #endregion
    }
}

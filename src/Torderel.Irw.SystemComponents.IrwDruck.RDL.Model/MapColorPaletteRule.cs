/*
 * Color rule that takes its colors from a named palette. It inherits the data value, distribution,
 * bucket and legend settings from MapAppearanceRule through MapColorRule and adds only Palette.
 * Palette reads and writes go to the child element of that name through GetProperty and
 * SetProperty.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapColorPaletteRule : MapColorRule
    {
        public MapColorPaletteRule(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapColorPaletteRule(XElement x)
        {
            return (MapColorPaletteRule)ReportFactory.Create(x, typeof(MapColorPaletteRule));
        }

        public static implicit operator XElement(MapColorPaletteRule x)
        {
            return x.XEle;
        }

        new public static XElement Create()
        {
            return new XElement(XmlName);
        }

        public enum PaletteEnum
        {
            Random, Light, SemiTransparent, BrightPastel
        }

        // XmlName
        public static readonly XName XmlName = nsRDL + "MapColorPaletteRule";

        // [Palette]

        #region Palette

        /// <summary>
        /// Specifies the type of pallet to use.
        /// </summary>
        public PaletteEnum Palette
        {
            // The result is cast straight to PaletteEnum, so GetProperty must yield a PaletteEnum
            // for this request type. What the getter returns when the element is missing is
            // decided inside GetProperty.
            get { return (PaletteEnum)GetProperty("Palette", typeof(PaletteEnum)); }
            set { this.SetProperty("Palette", value); }
        }

        #endregion
    }
}

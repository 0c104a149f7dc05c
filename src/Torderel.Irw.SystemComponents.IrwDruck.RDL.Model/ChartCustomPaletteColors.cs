/*
 * Gives a ChartCustomPaletteColors element a wrapper that collects plain RDLColor values through
 * ReportSimpleCollection. The class itself holds only the element name, an empty-element factory
 * and the conversions to and from XElement.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ChartCustomPaletteColors : ReportSimpleCollection<RDLColor>
	{
		public static readonly XName XmlName = nsRDL + "ChartCustomPaletteColors";

		public ChartCustomPaletteColors(XElement ele) : base(ele)
		{}

		#region Conversion
		public static implicit operator ChartCustomPaletteColors(XElement x)
		{
			return (ChartCustomPaletteColors) ReportFactory.Create(x, typeof(ChartCustomPaletteColors));
		}

		public static implicit operator XElement(ChartCustomPaletteColors x)
		{
			return x.XEle;
		}
		#endregion


		public static XElement Create()
		{
			// Builds an element with no children, so the palette starts empty until colors are
			// added through the collection.
			return new XElement(ChartCustomPaletteColors.XmlName);
		}
	}
}

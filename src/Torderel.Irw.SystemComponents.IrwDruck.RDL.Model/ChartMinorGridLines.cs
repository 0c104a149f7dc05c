/*
 * Gives the minor grid lines a type of their own, inheriting all ChartGridLines settings while
 * supplying its own element name, factory and conversions.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ChartMinorGridLines : ChartGridLines
	{
		/// <summary>
		/// Hides the base XmlName, so code that refers to ChartGridLines.XmlName does not get this
		/// minor grid line element name.
		/// </summary>
		public static readonly XName XmlName = nsRDL + "ChartMinorGridLines";

		public ChartMinorGridLines(XElement ele) : base(ele)
		{}

		#region Conversion
		public static implicit operator ChartMinorGridLines(XElement x)
		{
			return (ChartMinorGridLines) ReportFactory.Create(x, typeof(ChartMinorGridLines));
		}

		public static implicit operator XElement(ChartMinorGridLines x)
		{
			return x.XEle;
		}
		#endregion
		
		public static XElement Create()
		{
			return new XElement(ChartMinorGridLines.XmlName);
		}
	}
}

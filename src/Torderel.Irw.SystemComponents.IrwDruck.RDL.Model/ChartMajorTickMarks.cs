/*
 * Gives the major tick marks a type of their own, reusing every ChartTickMarks setting and
 * supplying only its own element name, factory and conversions.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ChartMajorTickMarks : ChartTickMarks
	{
		public static readonly XName XmlName = nsRDL + "ChartMajorTickMarks";

		public ChartMajorTickMarks(XElement ele) : base(ele)
		{
		}

		
		#region Conversion
		public static implicit operator ChartMajorTickMarks(XElement x)
		{
			return (ChartMajorTickMarks) ReportFactory.Create(x, typeof(ChartMajorTickMarks));
		}

		public static implicit operator XElement(ChartMajorTickMarks x)
		{
			return x.XEle;
		}
		#endregion


		/// <summary>
		/// Hides ChartTickMarks.Create, so calling it through this type yields a
		/// ChartMajorTickMarks element rather than a ChartTickMarks one.
		/// </summary>
		public static XElement Create()
		{
			return new XElement(ChartMajorTickMarks.XmlName);
		}
	}
}

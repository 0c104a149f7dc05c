/*
 * Gives the minor tick marks a type of their own, reusing all ChartTickMarks settings and
 * supplying only its own element name, factory and conversions.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ChartMinorTickMarks : ChartTickMarks
	{
		public static readonly XName XmlName = nsRDL + "ChartMinorTickMarks";

		public ChartMinorTickMarks(XElement ele) : base(ele)
		{}

		#region Conversion
		/// <summary>
		/// Requests ChartMinorTickMarks from ReportFactory, and the cast throws
		/// InvalidCastException if the result is not of that type.
		/// </summary>
		public static implicit operator ChartMinorTickMarks(XElement x)
		{
			return (ChartMinorTickMarks) ReportFactory.Create(x, typeof(ChartMinorTickMarks));
		}

		public static implicit operator XElement(ChartMinorTickMarks x)
		{
			return x.XEle;
		}
		#endregion

		public static XElement Create()
		{
			return new XElement(ChartMinorTickMarks.XmlName);
		}
	}
}

/*
 * Wraps a GaugeMinorTickMarks element. Like GaugeMajorTickMarks it declares no properties of its
 * own and inherits Interval, IntervalOffset and the tick mark styling, so only the element name
 * and conversions set it apart.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// GaugeMinorTickMarks
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class GaugeMinorTickMarks : GaugeTickMarks
	{
		public GaugeMinorTickMarks(XElement ele) : base(ele) { }
		public static implicit operator GaugeMinorTickMarks(XElement x) { return (GaugeMinorTickMarks)ReportFactory.Create(x, typeof(GaugeMinorTickMarks)); }
		public static implicit operator XElement(GaugeMinorTickMarks x) { return x.XEle; }

		/// <summary>
		/// Hides the inherited XmlName, so Create() here names the element GaugeMinorTickMarks.
		/// </summary>
		public static readonly XName XmlName = nsRDL + "GaugeMinorTickMarks";
		/// <summary>
		/// Create a XElement with XmlName (GaugeMinorTickMarks)
		/// </summary>
		/// <returns>XElement</returns>
		public static XElement Create() { return new XElement(XmlName); }

	}
}

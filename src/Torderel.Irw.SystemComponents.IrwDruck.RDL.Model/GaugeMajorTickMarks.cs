/*
 * Wraps a GaugeMajorTickMarks element. It adds no properties and takes Interval, IntervalOffset
 * and all tick mark styling from GaugeTickMarks and TickMarkStyle, differing only in its element
 * name and conversions.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// GaugeMajorTickMarks
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class GaugeMajorTickMarks : GaugeTickMarks
	{
		public GaugeMajorTickMarks(XElement ele) : base(ele) { }
		public static implicit operator GaugeMajorTickMarks(XElement x) { return (GaugeMajorTickMarks)ReportFactory.Create(x, typeof(GaugeMajorTickMarks)); }
		public static implicit operator XElement(GaugeMajorTickMarks x) { return x.XEle; }

		/// <summary>
		/// Hides the inherited XmlName, so Create() here names the element GaugeMajorTickMarks.
		/// </summary>
		public static readonly XName XmlName = nsRDL + "GaugeMajorTickMarks";
		/// <summary>
		/// Create a XElement with XmlName (GaugeMajorTickMarks)
		/// </summary>
		/// <returns>XElement</returns>
		public static XElement Create() { return new XElement(XmlName); }

	}
}

/*
 * Wraps a GaugeTickMarks element, extending TickMarkStyle with two float properties, Interval and
 * IntervalOffset, which are read and written through GetProperty and SetProperty.
 * GaugeMajorTickMarks and GaugeMinorTickMarks derive from it.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// GaugeTickMarks
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class GaugeTickMarks : TickMarkStyle
	{
		public GaugeTickMarks(XElement ele) : base(ele) { }
		public static implicit operator GaugeTickMarks(XElement x) { return (GaugeTickMarks)ReportFactory.Create(x, typeof(GaugeTickMarks)); }
		public static implicit operator XElement(GaugeTickMarks x) { return x.XEle; }

		/// <summary>
		/// Each class in this hierarchy declares its own XmlName. Which static field a call picks
		/// depends on the class named in the call, not on the runtime type of an object.
		/// </summary>
		public static readonly XName XmlName = nsRDL + "GaugeTickMarks";
		/// <summary>
		/// Create a XElement with XmlName (GaugeTickMarks)
		/// </summary>
		/// <returns>XElement</returns>
		public static XElement Create() { return new XElement(XmlName); }

		public float Interval
		{
			get { return (float)GetProperty("Interval", typeof(float)); }
			set { SetProperty("Interval", value); }
		}


		public float IntervalOffset
		{
			get { return (float)GetProperty("IntervalOffset", typeof(float)); }
			set { SetProperty("IntervalOffset", value); }
		}

	}
}

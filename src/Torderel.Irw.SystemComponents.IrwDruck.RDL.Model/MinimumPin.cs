/*
 * Wraps a MinimumPin element, the counterpart of MaximumPin. It declares nothing beyond its
 * element name and conversions and inherits every property from ScalePin and TickMarkStyle.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// MinimumPin
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class MinimumPin : ScalePin
	{
		public MinimumPin(XElement ele) : base(ele) { }
		public static implicit operator MinimumPin(XElement x) { return (MinimumPin)ReportFactory.Create(x, typeof(MinimumPin)); }
		public static implicit operator XElement(MinimumPin x) { return x.XEle; }

		public static readonly XName XmlName = nsRDL + "MinimumPin";
		/// <summary>
		/// Create a XElement with XmlName (MinimumPin)
		/// </summary>
		/// <returns>XElement</returns>
		public static XElement Create() { return new XElement(XmlName); }

	}
}

/*
 * Wraps a MaximumPin element, a ScalePin without extra members. Location, Enable and PinLabel come
 * from ScalePin and the tick mark styling comes from TickMarkStyle; only the element name and
 * conversions differ.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// MaximumPin
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class MaximumPin : ScalePin
	{
		public MaximumPin(XElement ele) : base(ele) { }
		public static implicit operator MaximumPin(XElement x) { return (MaximumPin)ReportFactory.Create(x, typeof(MaximumPin)); }
		public static implicit operator XElement(MaximumPin x) { return x.XEle; }

		public static readonly XName XmlName = nsRDL + "MaximumPin";
		/// <summary>
		/// Create a XElement with XmlName (MaximumPin)
		/// </summary>
		/// <returns>XElement</returns>
		public static XElement Create() { return new XElement(XmlName); }

	}
}

/*
 * Wraps the CustomLabels container element and gets its collection behaviour from
 * ReportCollection<CustomLabel>; the class itself adds only the two conversions, the element name
 * and Create.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// CustomLabels
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class CustomLabels : ReportCollection<CustomLabel>
	{
		public CustomLabels(XElement ele) : base(ele) { }
		public static implicit operator CustomLabels(XElement x) { return (CustomLabels)ReportFactory.Create(x, typeof(CustomLabels)); }
		public static implicit operator XElement(CustomLabels x) { return x.XEle; }

		public static readonly XName XmlName = nsRDL + "CustomLabels";
		/// <summary>
		/// Create a XElement with XmlName (CustomLabels)
		/// </summary>
		/// <returns>XElement</returns>
		public static XElement Create() { return new XElement(XmlName); }

	}
}

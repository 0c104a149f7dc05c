/*
 * Wraps a TopImage element, a BaseGaugeImage that adds only HueColor. It inherits Source, Value,
 * MIMEType and TransparentColor, and its own code is the element name, the conversions and that
 * one property.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// TopImage
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class TopImage : BaseGaugeImage
	{
		public TopImage(XElement ele) : base(ele) { }
		/// <summary>
		/// Creation goes through ReportFactory.Create with typeof(TopImage), and the result is cast
		/// to TopImage.
		/// </summary>
		public static implicit operator TopImage(XElement x) { return (TopImage)ReportFactory.Create(x, typeof(TopImage)); }
		public static implicit operator XElement(TopImage x) { return x.XEle; }

		public static readonly XName XmlName = nsRDL + "TopImage";
		/// <summary>
		/// Create a XElement with XmlName (TopImage)
		/// </summary>
		/// <returns>XElement</returns>
		public static XElement Create() { return new XElement(XmlName); }

		public RDLColor HueColor
		{
			get { return (RDLColor)GetProperty("HueColor", typeof(RDLColor)); }
			set { SetProperty("HueColor", value); }
		}

	}
}

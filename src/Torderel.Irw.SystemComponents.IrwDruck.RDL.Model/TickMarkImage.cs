/*
 * Wraps a TickMarkImage element, a BaseGaugeImage with one extra property, HueColor, read through
 * GetProperty and written through SetProperty. TickMarkStyle.GetTickMarkImage creates it on
 * demand.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// TickMarkImage
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class TickMarkImage : BaseGaugeImage
	{
		public TickMarkImage(XElement ele) : base(ele) { }
		public static implicit operator TickMarkImage(XElement x) { return (TickMarkImage)ReportFactory.Create(x, typeof(TickMarkImage)); }
		public static implicit operator XElement(TickMarkImage x) { return x.XEle; }

		/// <summary>
		/// Hides BaseGaugeImage.XmlName, so the static Create here names the element TickMarkImage.
		/// </summary>
		public static readonly XName XmlName = nsRDL + "TickMarkImage";
		/// <summary>
		/// Create a XElement with XmlName (TickMarkImage)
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

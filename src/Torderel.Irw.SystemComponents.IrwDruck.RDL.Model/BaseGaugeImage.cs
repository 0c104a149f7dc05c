/*
 * Wraps an RDL BaseGaugeImage XML element and exposes its Source, Value, MIMEType and
 * TransparentColor children as typed properties. Each getter asks the inherited GetProperty for a
 * named child converted to a given type. Each setter hands the value to SetProperty under the same
 * name, so the element held in XEle is the only store of state. CapImage, PointerImage,
 * TickMarkImage and TopImage derive from it.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// BaseGaugeImage
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class BaseGaugeImage : ReportBase
	{
		public BaseGaugeImage(XElement ele) : base(ele) { }
		public static implicit operator BaseGaugeImage(XElement x) { return (BaseGaugeImage)ReportFactory.Create(x, typeof(BaseGaugeImage)); }
		/// <summary>
		/// Hands back the element held in XEle, so x must not be null.
		/// </summary>
		public static implicit operator XElement(BaseGaugeImage x) { return x.XEle; }

		public static readonly XName XmlName = nsRDL + "BaseGaugeImage";
		/// <summary>
		/// Create a XElement with XmlName (BaseGaugeImage)
		/// </summary>
		/// <returns>XElement</returns>
		public static XElement Create() { return new XElement(XmlName); }

		/// <summary>
		/// Member order fixes the numbers: External is 0, Embedded is 1 and Database is 2.
		/// </summary>
		public enum SourceEnum { External, Embedded, Database };
		public SourceEnum Source
		{
			get { return (SourceEnum)GetProperty("Source", typeof(SourceEnum)); }
			set { SetProperty("Source", value); }
		}


		public object Value
		{
			get { return (object)GetProperty("Value", typeof(object)); }
			set { SetProperty("Value", value); }
		}


		public string MIMEType
		{
			get { return (string)GetProperty("MIMEType", typeof(string)); }
			set { SetProperty("MIMEType", value); }
		}


		public RDLColor TransparentColor
		{
			get { return (RDLColor)GetProperty("TransparentColor", typeof(RDLColor)); }
			set { SetProperty("TransparentColor", value); }
		}

	}
}

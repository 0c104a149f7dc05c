/*
 * Wraps a CapImage element, a BaseGaugeImage that adds HueColor and the OffsetX and OffsetY sizes
 * to the inherited image properties.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// CapImage
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class CapImage : BaseGaugeImage
	{
		public CapImage(XElement ele) : base(ele) { }
		public static implicit operator CapImage(XElement x) { return (CapImage)ReportFactory.Create(x, typeof(CapImage)); }
		public static implicit operator XElement(CapImage x) { return x.XEle; }

		/// <summary>
		/// Declares its own XmlName that hides the base one, so CapImage.Create() yields a CapImage
		/// element while BaseGaugeImage.Create() yields a BaseGaugeImage element.
		/// </summary>
		public static readonly XName XmlName = nsRDL + "CapImage";
		/// <summary>
		/// Create a XElement with XmlName (CapImage)
		/// </summary>
		/// <returns>XElement</returns>
		public static XElement Create() { return new XElement(XmlName); }

		public RDLColor HueColor
		{
			get { return (RDLColor)GetProperty("HueColor", typeof(RDLColor)); }
			set { SetProperty("HueColor", value); }
		}


		public RDLSize OffsetX
		{
			// Sizes are read through GetPropertyRDLSize rather than GetProperty.
			get { return (RDLSize)GetPropertyRDLSize("OffsetX", typeof(RDLSize)); }
			set { SetProperty("OffsetX", value); }
		}


		public RDLSize OffsetY
		{
			get { return (RDLSize)GetPropertyRDLSize("OffsetY", typeof(RDLSize)); }
			set { SetProperty("OffsetY", value); }
		}

	}
}

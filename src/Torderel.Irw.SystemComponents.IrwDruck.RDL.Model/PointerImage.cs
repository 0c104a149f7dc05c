/*
 * Wraps a PointerImage element, a BaseGaugeImage that adds HueColor, a float Transparency and the
 * OffsetX and OffsetY sizes. It declares no instance fields, and each accessor goes through
 * GetProperty, GetPropertyRDLSize or SetProperty by name.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// PointerImage
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class PointerImage : BaseGaugeImage
	{
		public PointerImage(XElement ele) : base(ele) { }
		public static implicit operator PointerImage(XElement x) { return (PointerImage)ReportFactory.Create(x, typeof(PointerImage)); }
		public static implicit operator XElement(PointerImage x) { return x.XEle; }

		public static readonly XName XmlName = nsRDL + "PointerImage";
		/// <summary>
		/// Create a XElement with XmlName (PointerImage)
		/// </summary>
		/// <returns>XElement</returns>
		public static XElement Create() { return new XElement(XmlName); }

		public RDLColor HueColor
		{
			get { return (RDLColor)GetProperty("HueColor", typeof(RDLColor)); }
			set { SetProperty("HueColor", value); }
		}


		public float Transparency
		{
			get { return (float)GetProperty("Transparency", typeof(float)); }
			set { SetProperty("Transparency", value); }
		}


		/// <summary>
		/// The offsets use GetPropertyRDLSize, while HueColor and Transparency use GetProperty; all
		/// four setters use SetProperty.
		/// </summary>
		public RDLSize OffsetX
		{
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

/*
 * Wraps a ScalePin element, a TickMarkStyle that adds a float Location, an Enable flag and a
 * nested PinLabel; MinimumPin and MaximumPin derive from it. GetPinLabel follows the same lazy
 * pattern as the Get methods of the other types: it reads the child and, on null, creates, stores
 * and returns one.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// ScalePin base type
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class ScalePin : TickMarkStyle
	{
		public ScalePin(XElement ele) : base(ele) { }
		public static implicit operator ScalePin(XElement x) { return (ScalePin)ReportFactory.Create(x, typeof(ScalePin)); }
		public static implicit operator XElement(ScalePin x) { return x.XEle; }

		public static readonly XName XmlName = nsRDL + "ScalePin";
		/// <summary>
		/// Create a XElement with XmlName (ScalePin)
		/// </summary>
		/// <returns>XElement</returns>
		public static XElement Create() { return new XElement(XmlName); }

		public float Location
		{
			get { return (float)GetProperty("Location", typeof(float)); }
			set { SetProperty("Location", value); }
		}


		public bool Enable
		{
			get { return (bool)GetProperty("Enable", typeof(bool)); }
			set { SetProperty("Enable", value); }
		}


		public PinLabel PinLabel
		{
			get { return (PinLabel)GetProperty("PinLabel", typeof(PinLabel)); }
			set { SetProperty("PinLabel", value); }
		}
		/// <summary>
		/// Returns PinLabel element
		/// </summary>
		/// <returns>The PinLabel</returns>
		public PinLabel GetPinLabel()
		{
			PinLabel val = (PinLabel)GetProperty("PinLabel", typeof(PinLabel));
			if (val != null)
				return val;
			if (val == null)
			{
				val = PinLabel.Create();
				SetProperty("PinLabel", val);
			}
			return val;
		}
	}
}

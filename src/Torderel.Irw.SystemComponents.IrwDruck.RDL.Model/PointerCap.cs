/*
 * Wraps a PointerCap element with typed accessors for its style, cap image, drawing flags, cap
 * style and width. Scalar properties read through GetProperty with a name and target type and
 * write through SetProperty. GetStyle and GetCapImage create missing children and store them
 * before returning, so a nested child can be edited in place without a separate existence check.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// PointerCap
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class PointerCap : ReportBase
	{
		public PointerCap(XElement ele) : base(ele) { }
		public static implicit operator PointerCap(XElement x) { return (PointerCap)ReportFactory.Create(x, typeof(PointerCap)); }
		public static implicit operator XElement(PointerCap x) { return x.XEle; }

		public static readonly XName XmlName = nsRDL + "PointerCap";
		/// <summary>
		/// Create a XElement with XmlName (PointerCap)
		/// </summary>
		/// <returns>XElement</returns>
		public static XElement Create() { return new XElement(XmlName); }

		public Style Style
		{
			get { return (Style)GetProperty("Style", typeof(Style)); }
			set { SetProperty("Style", value); }
		}
		/// <summary>
		/// Returns Style element
		/// </summary>
		/// <returns>The Style</returns>
		public Style GetStyle()
		{
			Style val = (Style)GetProperty("Style", typeof(Style));
			if (val != null)
				return val;
			if (val == null)
			{
				val = Style.Create();
				SetProperty("Style", val);
			}
			return val;
		}


		public CapImage CapImage
		{
			get { return (CapImage)GetProperty("CapImage", typeof(CapImage)); }
			set { SetProperty("CapImage", value); }
		}
		/// <summary>
		/// Returns CapImage element
		/// </summary>
		/// <returns>The CapImage</returns>
		public CapImage GetCapImage()
		{
			CapImage val = (CapImage)GetProperty("CapImage", typeof(CapImage));
			if (val != null)
				return val;
			if (val == null)
			{
				val = CapImage.Create();
				SetProperty("CapImage", val);
			}
			return val;
		}


		public bool OnTop
		{
			get { return (bool)GetProperty("OnTop", typeof(bool)); }
			set { SetProperty("OnTop", value); }
		}


		public bool Reflection
		{
			get { return (bool)GetProperty("Reflection", typeof(bool)); }
			set { SetProperty("Reflection", value); }
		}


		/// <summary>
		/// Member order fixes the numbers, so RoundedDark is 0. Reordering changes the number any
		/// cast or numeric conversion yields for a member.
		/// </summary>
		public enum CapStyleEnum { RoundedDark, Rounded, RoundedLight, RoundedWithAdditionalTop, RoundedWithWideIndentation, FlattenedWithIndentation, FlattenedWithWideIndentation, RoundedGlossyWithIndentation, RoundedWithIndentation };
		public CapStyleEnum CapStyle
		{
			get { return (CapStyleEnum)GetProperty("CapStyle", typeof(CapStyleEnum)); }
			set { SetProperty("CapStyle", value); }
		}


		public bool Hidden
		{
			get { return (bool)GetProperty("Hidden", typeof(bool)); }
			set { SetProperty("Hidden", value); }
		}


		public float Width
		{
			get { return (float)GetProperty("Width", typeof(float)); }
			set { SetProperty("Width", value); }
		}

	}
}

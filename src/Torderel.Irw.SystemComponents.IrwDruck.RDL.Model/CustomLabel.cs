/*
 * Wraps one CustomLabel element with typed accessors for its text, placement, angle, visibility
 * and nested Style and TickMarkStyle children. Plain properties read through GetProperty with a
 * name and target type and write through SetProperty. The two Get methods add lazy creation, so a
 * caller can reach a nested element and edit it without first checking whether it exists.
 * CustomLabels collects instances of this type.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// CustomLabel
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class CustomLabel : ReportBase
	{
		public CustomLabel(XElement ele) : base(ele) { }
		public static implicit operator CustomLabel(XElement x) { return (CustomLabel)ReportFactory.Create(x, typeof(CustomLabel)); }
		public static implicit operator XElement(CustomLabel x) { return x.XEle; }

		public static readonly XName XmlName = nsRDL + "CustomLabel";
		/// <summary>
		/// Create a XElement with XmlName (CustomLabel)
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


		public string Text
		{
			get { return (string)GetProperty("Text", typeof(string)); }
			set { SetProperty("Text", value); }
		}


		public bool AllowUpsideDown
		{
			get { return (bool)GetProperty("AllowUpsideDown", typeof(bool)); }
			set { SetProperty("AllowUpsideDown", value); }
		}


		public float DistanceFromScale
		{
			get { return (float)GetProperty("DistanceFromScale", typeof(float)); }
			set { SetProperty("DistanceFromScale", value); }
		}


		public float FontAngle
		{
			get { return (float)GetProperty("FontAngle", typeof(float)); }
			set { SetProperty("FontAngle", value); }
		}
		/// <summary>
		/// This PlacementEnum is nested in CustomLabel, so it is a different type from
		/// ScaleLabels.PlacementEnum and TickMarkStyle.PlacementEnum even though the members match;
		/// copying a value across needs an explicit cast.
		/// </summary>
		public enum PlacementEnum { Inside, Outside, Cross };
		public PlacementEnum Placement
		{
			get { return (PlacementEnum)GetProperty("Placement", typeof(PlacementEnum)); }
			set { SetProperty("Placement", value); }
		}


		public bool RotateLabel
		{
			get { return (bool)GetProperty("RotateLabel", typeof(bool)); }
			set { SetProperty("RotateLabel", value); }
		}


		public TickMarkStyle TickMarkStyle
		{
			get { return (TickMarkStyle)GetProperty("TickMarkStyle", typeof(TickMarkStyle)); }
			set { SetProperty("TickMarkStyle", value); }
		}
		/// <summary>
		/// Returns TickMarkStyle element
		/// </summary>
		/// <returns>The TickMarkStyle</returns>
		public TickMarkStyle GetTickMarkStyle()
		{
			TickMarkStyle val = (TickMarkStyle)GetProperty("TickMarkStyle", typeof(TickMarkStyle));
			if (val != null)
				return val;
			if (val == null)
			{
				val = TickMarkStyle.Create();
				SetProperty("TickMarkStyle", val);
			}
			return val;
		}


		public float Value
		{
			get { return (float)GetProperty("Value", typeof(float)); }
			set { SetProperty("Value", value); }
		}


		public bool Hidden
		{
			get { return (bool)GetProperty("Hidden", typeof(bool)); }
			set { SetProperty("Hidden", value); }
		}

		public bool UseFontPercent
		{
			get { return (bool)GetProperty("UseFontPercent", typeof(bool)); }
			set
			{ SetProperty("UseFontPercent", value); }
		}

	}
}

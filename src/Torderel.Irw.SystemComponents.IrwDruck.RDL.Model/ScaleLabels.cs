/*
 * Wraps a ScaleLabels element holding a nested Style, the float Interval and IntervalOffset,
 * distance and font angle, placement, and several flags. Each property maps one to one to a named
 * child through GetProperty and SetProperty, and GetStyle adds lazy creation of the Style child.
 * It shares most label settings with CustomLabel but has no Text, Value or TickMarkStyle, and adds
 * Interval, IntervalOffset and ShowEndLabels.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// ScaleLabels
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class ScaleLabels : ReportBase
	{
		public ScaleLabels(XElement ele) : base(ele) { }
		public static implicit operator ScaleLabels(XElement x) { return (ScaleLabels)ReportFactory.Create(x, typeof(ScaleLabels)); }
		public static implicit operator XElement(ScaleLabels x) { return x.XEle; }

		public static readonly XName XmlName = nsRDL + "ScaleLabels";
		/// <summary>
		/// Create a XElement with XmlName (ScaleLabels)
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


		public float Interval
		{
			get { return (float)GetProperty("Interval", typeof(float)); }
			set { SetProperty("Interval", value); }
		}


		public float IntervalOffset
		{
			get { return (float)GetProperty("IntervalOffset", typeof(float)); }
			set { SetProperty("IntervalOffset", value); }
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
		/// This nested enum has the same members as CustomLabel.PlacementEnum and
		/// TickMarkStyle.PlacementEnum, but the types do not convert to each other implicitly.
		/// </summary>
		public enum PlacementEnum { Inside, Outside, Cross };
		public PlacementEnum Placement
		{
			get { return (PlacementEnum)GetProperty("Placement", typeof(PlacementEnum)); }
			set { SetProperty("Placement", value); }
		}


		/// <summary>
		/// Read and written under the plural name RotateLabels, whereas CustomLabel uses
		/// RotateLabel.
		/// </summary>
		public bool RotateLabels
		{
			get { return (bool)GetProperty("RotateLabels", typeof(bool)); }
			set { SetProperty("RotateLabels", value); }
		}


		public bool ShowEndLabels
		{
			get { return (bool)GetProperty("ShowEndLabels", typeof(bool)); }
			set { SetProperty("ShowEndLabels", value); }
		}


		public bool Hidden
		{
			get { return (bool)GetProperty("Hidden", typeof(bool)); }
			set { SetProperty("Hidden", value); }
		}

		public bool UseFontPercent
		{
			get { return (bool)GetProperty("UseFontPercent", typeof(bool)); }
			set { SetProperty("UseFontPercent", value); }
		}

	}
}

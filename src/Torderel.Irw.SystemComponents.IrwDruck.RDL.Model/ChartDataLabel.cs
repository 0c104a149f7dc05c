/*
 * Exposes the settings of one chart data label, each stored in the wrapped element under the name
 * of its property. Style and ActionInfo are child objects that may be missing, and GetStyle and
 * GetActionInfo create and attach one on first use so callers always get an object to edit.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// ExpandableObjectConverter lets a property grid unfold this object and show its own
	/// properties as nested entries.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ChartDataLabel : ReportBase
	{
		public static readonly XName XmlName = nsRDL + "ChartDataLabel";

		public ChartDataLabel(XElement ele) : base(ele)
		{
		}

		#region Conversion
		public static implicit operator ChartDataLabel(XElement x)
		{
			return (ChartDataLabel) ReportFactory.Create(x, typeof(ChartDataLabel));
		}

		public static implicit operator XElement(ChartDataLabel x)
		{
			return x.XEle;
		}
		#endregion

		public static XElement Create()
		{
			return new XElement(ChartDataLabel.XmlName);
		}


		#region Enums
		/// <summary>
		/// Members take the implicit values 0 to 10 in declaration order, so Auto (0) is
		/// default(PositionEnum) and Outside is 10.
		/// </summary>
		public enum PositionEnum
		{
			Auto,
			Top,
			TopLeft,
			TopRight,
			Left,
			Center,
			Right,
			BottomRight,
			Bottom,
			BottomLeft,
			Outside
		}
		#endregion


		// Style

		public Style Style
		{
			get
			{
				return (Style) this.GetProperty("Style", typeof(Style));
			}
			set
			{
				this.SetProperty("Style", value);
			}
		}

		/// <summary>
		/// Returns the existing Style when GetProperty yields one. Otherwise it builds an empty
		/// Style element, stores it with SetProperty and returns that new wrapper.
		/// </summary>
		public Style GetStyle()
		{
			Style prop = (Style) this.GetProperty("Style", typeof(Style));
			if (prop != null)
			{
				return prop;
			}
			if (prop == null)
			{
				// Style here names the type rather than the property, because C# binds a static
				// member call on a name that is both a type and a property to the type.
				prop = (Style) Style.Create();
				this.SetProperty("Style", prop);
			}
			return prop;
		}

		// UseValueAsLabel

		public bool UseValueAsLabel
		{
			get
			{
				// The unboxing cast needs GetProperty to return a boxed bool, because a null
				// result would throw NullReferenceException.
				return (bool) this.GetProperty("UseValueAsLabel", typeof(bool));
			}
			set
			{
				this.SetProperty("UseValueAsLabel", value);
			}
		}

		// Label

		public object Label
		{
			get
			{
				return this.GetProperty("Label", typeof(object));
			}
			set
			{
				this.SetProperty("Label", value);
			}
		}

		// Visible

		public bool Visible
		{
			get
			{
				return (bool) this.GetProperty("Visible", typeof(bool));
			}
			set
			{
				this.SetProperty("Visible", value);
			}
		}

		// Position

		public PositionEnum Position
		{
			get
			{
				return (PositionEnum) this.GetProperty("Position", typeof(PositionEnum));
			}
			set
			{
				this.SetProperty("Position", value);
			}
		}

		// Rotation

		public int Rotation
		{
			// Stored as an int with no range check in this class, so any int value is passed
			// straight to SetProperty.
			get
			{
				return (int) this.GetProperty("Rotation", typeof(int));
			}
			set
			{
				this.SetProperty("Rotation", value);
			}
		}

		// ToolTip

		public string ToolTip
		{
			get
			{
				return (string) this.GetProperty("ToolTip", typeof(string));
			}
			set
			{
				this.SetProperty("ToolTip", value);
			}
		}

		// ActionInfo

		public ActionInfo ActionInfo
		{
			get
			{
				return (ActionInfo) this.GetProperty("ActionInfo", typeof(ActionInfo));
			}
			set
			{
				this.SetProperty("ActionInfo", value);
			}
		}

		/// <summary>
		/// Works like GetStyle: a missing ActionInfo is created from ActionInfo.Create, converted
		/// to the wrapper, stored, and then returned.
		/// </summary>
		public ActionInfo GetActionInfo()
		{
			ActionInfo prop = (ActionInfo) this.GetProperty("ActionInfo", typeof(ActionInfo));
			if (prop != null)
			{
				return prop;
			}
			if (prop == null)
			{
				prop = (ActionInfo) ActionInfo.Create();
				this.SetProperty("ActionInfo", prop);
			}
			return prop;
		}
	}
}

/*
 * Holds the grid line settings of a chart axis and is the shared base of the major and minor grid
 * line wrappers. Each property is stored by name in the wrapped element through GetProperty and
 * SetProperty. GetStyle adds a Style child on first access when none is present.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ChartGridLines : ReportBase
	{
		public static readonly XName XmlName = nsRDL + "ChartGridLines";

		public ChartGridLines(XElement ele) : base(ele)
		{}

		#region Conversion
		public static implicit operator ChartGridLines(XElement x)
		{
			return (ChartGridLines) ReportFactory.Create(x, typeof(ChartGridLines));
		}

		public static implicit operator XElement(ChartGridLines x)
		{
			return x.XEle;
		}
		#endregion


		public static XElement Create()
		{
			return new XElement(ChartGridLines.XmlName);
		}


		#region Enums
		/// <summary>
		/// Auto is 0, True is 1 and False is 2. These are enum member names, not bool values, so no
		/// conversion exists between this type and bool.
		/// </summary>
		public enum EnabledEnum
		{
			Auto,
			True,
			False
		}

		/// <summary>
		/// IntervalOffsetTypeEnum and IntervalTypeEnum list the same members, Default 0 to
		/// Milliseconds 10, but they are separate types. Moving a value from one to the other needs
		/// an explicit cast, which keeps the same number.
		/// </summary>
		public enum IntervalOffsetTypeEnum
		{
			Default,
			Auto,
			Number,
			Years,
			Months,
			Weeks,
			Days,
			Hours,
			Minutes,
			Seconds,
			Milliseconds
		}


		public enum IntervalTypeEnum
		{
			Default,
			Auto,
			Number,
			Years,
			Months,
			Weeks,
			Days,
			Hours,
			Minutes,
			Seconds,
			Milliseconds
		}
		#endregion

		// Enabled

		public EnabledEnum Enabled
		{
			get
			{
				return (EnabledEnum) this.GetProperty("Enabled", typeof(EnabledEnum));
			}
			set
			{
				this.SetProperty("Enabled", value);
			}
		}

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
		/// A missing Style is created, stored through SetProperty and returned. Later reads of the
		/// Style property then find the stored child and do not create another.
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
				prop = (Style) Style.Create();
				this.SetProperty("Style", prop);
			}
			return prop;
		}

		// Interval

		public float Interval
		{
			get
			{
				// The unboxing cast needs a boxed float. A boxed double or int would throw
				// InvalidCastException even though the number would fit.
				return (float) this.GetProperty("Interval", typeof(float));
			}
			set
			{
				this.SetProperty("Interval", value);
			}
		}

		// IntervalType

		public IntervalTypeEnum IntervalType
		{
			get
			{
				// IntervalType and IntervalOffsetType are separate settings, and each is paired
				// with its own float property, Interval and IntervalOffset.
				return (IntervalTypeEnum) this.GetProperty("IntervalType", typeof(IntervalTypeEnum));
			}
			set
			{
				this.SetProperty("IntervalType", value);
			}
		}

		// IntervalOffset

		public float IntervalOffset
		{
			get
			{
				return (float) this.GetProperty("IntervalOffset", typeof(float));
			}
			set
			{
				this.SetProperty("IntervalOffset", value);
			}
		}

		// IntervalOffsetType

		public IntervalOffsetTypeEnum IntervalOffsetType
		{
			get
			{
				return (IntervalOffsetTypeEnum) this.GetProperty("IntervalOffsetType", typeof(IntervalOffsetTypeEnum));
			}
			set
			{
				this.SetProperty("IntervalOffsetType", value);
			}
		}
	}
}

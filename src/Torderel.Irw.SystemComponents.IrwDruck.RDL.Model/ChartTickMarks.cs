/*
 * Holds the tick mark settings of a chart axis and is the base that the major and minor tick mark
 * classes inherit from. Each property is stored by name in the wrapped element. GetStyle creates a
 * Style child on first access, and Length and the interval values are read as floats.
 */
using System;
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ChartTickMarks : ReportBase
	{
		public static readonly XName XmlName = nsRDL + "ChartTickMarks";

		public ChartTickMarks(XElement ele) : base(ele)
		{
		}

		#region Conversion
		public static implicit operator ChartTickMarks(XElement x)
		{
			return (ChartTickMarks) ReportFactory.Create(x, typeof(ChartTickMarks));
		}

		public static implicit operator XElement(ChartTickMarks x)
		{
			return x.XEle;
		}
		#endregion

		public static XElement Create()
		{
			return new XElement(ChartTickMarks.XmlName);
		}


		#region Enums
		/// <summary>
		/// This EnabledEnum is a separate type from ChartGridLines.EnabledEnum, although both have
		/// Auto 0, True 1 and False 2, so a cast is needed to move values between them.
		/// </summary>
		public enum EnabledEnum
		{
			Auto,
			True,
			False
		}

		/// <summary>
		/// IntervalOffsetTypeEnum and IntervalTypeEnum have the same members, Default 0 to
		/// Milliseconds 10, but are distinct types that need an explicit cast between them.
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


		/// <summary>
		/// Outside is 0 and the default, Inside is 1, Cross is 2 and None is 3.
		/// </summary>
		public enum TypeEnum
		{
			Outside,
			Inside,
			Cross,
			None
		}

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

		// Type

		public TypeEnum Type
		{
			get
			{
				return (TypeEnum) this.GetProperty("Type", typeof(TypeEnum));
			}
			set
			{
				this.SetProperty("Type", value);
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
		/// Returns the stored Style when present. Otherwise it builds an empty Style element,
		/// stores it with SetProperty and returns that wrapper.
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

		// Length

		public float Length
		{
			get
			{
				// The unboxing cast needs a boxed float, so a boxed double or int would throw
				// InvalidCastException.
				return (float) this.GetProperty("Length", typeof(float));
			}
			set
			{
				this.SetProperty("Length", value);
			}
		}

		// Interval

		public float Interval
		{
			get
			{
				// Interval pairs with IntervalType, and IntervalOffset with IntervalOffsetType.
				// Each of the four is stored under its own name.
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
				// Casts the result to this class's own IntervalOffsetTypeEnum, not the like-named
				// enum in ChartGridLines.
				return (IntervalOffsetTypeEnum) this.GetProperty("IntervalOffsetType", typeof(IntervalOffsetTypeEnum));
			}
			set
			{
				this.SetProperty("IntervalOffsetType", value);
			}
		}
	}
}

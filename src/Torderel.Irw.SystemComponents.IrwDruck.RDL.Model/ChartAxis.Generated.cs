/*
 * Wraps the XML elements that describe a chart axis, its title and scale break, strip lines and
 * chart data as typed objects, each built over one XElement. Every class has a constructor for an
 * existing element, a static Create that builds an empty element named by its XmlName, and
 * implicit operators in both directions; the element-to-object direction goes through
 * ReportFactory.Create. No class keeps instance fields: every property reads and writes through
 * the inherited GetProperty and SetProperty using a child name string and a target type.
 * Get-prefixed methods return an existing child object or first create, store and then return an
 * empty one, so nested parts can be edited without null checks. ChartAxis uses ChartAxisTitle,
 * ChartAxisScaleBreak and ChartStripLines, and ChartStripLines holds ChartStripLine items.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// The ExpandableObjectConverter attribute lets property-grid style editors expand an axis into
	/// its sub-properties. Because every property below goes through the base class by a name
	/// string, the string is what ties a property to its XML child, and a typo there reads or
	/// writes a different child.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))] 
    public class ChartAxis : ReportBase
    {
        /// <summary>
        /// Konstruktor erstellt aus einer vorhandenen XML Struktur
        /// </summary>
        public ChartAxis(XElement ele)
            : base(ele){ }

        /// <summary>
        /// Goes through ReportFactory.Create with the target type rather than calling the
        /// constructor directly. The cast throws InvalidCastException if the factory returns an
        /// object of another type, and a null result passes through as null.
        /// </summary>
        public static implicit operator ChartAxis(XElement x)
        {
            return (ChartAxis) ReportFactory.Create(x, typeof(ChartAxis));
        }

        /// <summary>
        /// The x argument must not be null, because XEle is read on it directly and a null x throws
        /// NullReferenceException.
        /// </summary>
        public static implicit operator XElement(ChartAxis x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Create new XML structure
        /// </summary>
        public static XElement Create()
        {
            // The result is a bare element carrying only the namespaced name, with no attributes
            // or children; converting it to ChartAxis gives an axis with every property unset.
            return new XElement(XmlName);
        }
        /// <summary>
        /// Visible
        /// </summary>
        public ChartAxis.VisibleEnum Visible
        {
            // The unboxing cast needs GetProperty to return a boxed VisibleEnum or int. Auto is 0,
            // so default(VisibleEnum) means Auto, not a hidden axis.
            get {
              return (ChartAxis.VisibleEnum)GetProperty("Visible", typeof(ChartAxis.VisibleEnum)); 
            }
            set {
              // The getter and setter must use the same name string, or a written value cannot be
              // read back.
              this.SetProperty<ChartAxis.VisibleEnum>("Visible", value); 
            }
        }

        /// <summary>
        /// This getter can yield null, as GetStyle's null check shows; use it to test whether a
        /// style is present without writing anything to the XML.
        /// </summary>
        public Style Style
        {
            get {
              return (Style)GetProperty("Style", typeof(Style)); 
            }
            set {
              this.SetProperty<Style>("Style", value); 
            }
        }

		/// <summary>
		/// Read-or-create: look the style up, return it if found; otherwise build an empty element,
		/// convert it, store it through SetProperty and return that same object. Unlike the Style
		/// getter, this method changes the XML the first time it is called on an axis without a
		/// style.
		/// </summary>
		public Style GetStyle() {
			Style _x = (Style) GetProperty("Style", typeof(Style)); 
			if (_x != null) return _x;
			if (_x == null) {
			// Inside this class Style names both a property and a type; C# resolves Style.Create()
			// to the static method of the type, and the cast turns the returned element into a
			// Style object.
			_x = (Style) Style.Create();
			// Without this call the new style would exist only in the returned object and never be
			// written into the axis.
			this.SetProperty<Style>("Style", _x); 
			} 
			return _x;
		}
        public ChartAxisTitle ChartAxisTitle
        {
            get {
              return (ChartAxisTitle)GetProperty("ChartAxisTitle", typeof(ChartAxisTitle)); 
            }
            set {
              this.SetProperty<ChartAxisTitle>("ChartAxisTitle", value); 
            }
        }

		/// <summary>
		/// Same read-or-create steps as GetStyle; ChartAxisTitle.Create, further down, returns an
		/// empty ChartAxisTitle element and the cast runs that class's implicit operator through
		/// ReportFactory.Create.
		/// </summary>
		public ChartAxisTitle GetChartAxisTitle() {
			ChartAxisTitle _x = (ChartAxisTitle) GetProperty("ChartAxisTitle", typeof(ChartAxisTitle)); 
			if (_x != null) return _x;
			if (_x == null) {
			_x = (ChartAxisTitle) ChartAxisTitle.Create();
			this.SetProperty<ChartAxisTitle>("ChartAxisTitle", _x); 
			} 
			return _x;
		}
        public ChartAxis.MarginEnum Margin
        {
            // Three states instead of a bool: Auto 0, True 1, False 2, so a default value means
            // Auto.
            get {
              return (ChartAxis.MarginEnum)GetProperty("Margin", typeof(ChartAxis.MarginEnum)); 
            }
            set {
              this.SetProperty<ChartAxis.MarginEnum>("Margin", value); 
            }
        }

        /// <summary>
        /// Interval
        /// </summary>
        public float Interval
        {
            // The unboxing cast needs a boxed float; a boxed double or int throws
            // InvalidCastException and a null result throws NullReferenceException. The same holds
            // for every float, bool and int getter in these classes.
            get {
              return (float)GetProperty("Interval", typeof(float)); 
            }
            set {
              this.SetProperty<float>("Interval", value); 
            }
        }

        public ChartAxis.IntervalTypeEnum IntervalType
        {
            // Read together with Interval as its unit; for example Interval 7 with IntervalType
            // Days (5) names a seven-day step, while Number (1) treats Interval as a plain value.
            get {
              return (ChartAxis.IntervalTypeEnum)GetProperty("IntervalType", typeof(ChartAxis.IntervalTypeEnum)); 
            }
            set {
              this.SetProperty<ChartAxis.IntervalTypeEnum>("IntervalType", value); 
            }
        }

        /// <summary>
        /// IntervalOffset
        /// </summary>
        public float IntervalOffset
        {
            get {
              // Paired with IntervalOffsetType the way Interval is paired with IntervalType; the
              // two unit enums have identical members and numbers, Auto 0 to Milliseconds 9.
              return (float)GetProperty("IntervalOffset", typeof(float)); 
            }
            set {
              this.SetProperty<float>("IntervalOffset", value); 
            }
        }

        public ChartAxis.IntervalOffsetTypeEnum IntervalOffsetType
        {
            get {
              return (ChartAxis.IntervalOffsetTypeEnum)GetProperty("IntervalOffsetType", typeof(ChartAxis.IntervalOffsetTypeEnum)); 
            }
            set {
              this.SetProperty<ChartAxis.IntervalOffsetTypeEnum>("IntervalOffsetType", value); 
            }
        }

        public bool VariableAutoInterval
        {
            // A plain bool with no Auto state, unlike Visible and Margin.
            get {
              return (bool)GetProperty("VariableAutoInterval", typeof(bool)); 
            }
            set {
              this.SetProperty<bool>("VariableAutoInterval", value); 
            }
        }

        public float LabelInterval
        {
            // Label spacing has its own child name, so setting Interval leaves LabelInterval as it
            // was.
            get {
              return (float)GetProperty("LabelInterval", typeof(float)); 
            }
            set {
              this.SetProperty<float>("LabelInterval", value); 
            }
        }

        public ChartAxis.LabelIntervalTypeEnum LabelIntervalType
        {
            get {
              // LabelIntervalTypeEnum starts with Default at 0, which shifts every other member up
              // by one against IntervalTypeEnum. Casting IntervalTypeEnum.Number (1) to this enum
              // gives Auto, and LabelIntervalTypeEnum.Number (2) cast back gives Years, so convert
              // between them by name, not by number.
              return (ChartAxis.LabelIntervalTypeEnum)GetProperty("LabelIntervalType", typeof(ChartAxis.LabelIntervalTypeEnum)); 
            }
            set {
              this.SetProperty<ChartAxis.LabelIntervalTypeEnum>("LabelIntervalType", value); 
            }
        }

        /// <summary>
        /// LabelIntervalOffset
        /// </summary>
        public float LabelIntervalOffset
        {
            get {
              // The label counterpart of IntervalOffset; its unit enum uses the shifted numbering
              // with Default at 0.
              return (float)GetProperty("LabelIntervalOffset", typeof(float)); 
            }
            set {
              this.SetProperty<float>("LabelIntervalOffset", value); 
            }
        }

        public ChartAxis.LabelIntervalOffsetTypeEnum LabelIntervalOffsetType
        {
            get {
              return (ChartAxis.LabelIntervalOffsetTypeEnum)GetProperty("LabelIntervalOffsetType", typeof(ChartAxis.LabelIntervalOffsetTypeEnum)); 
            }
            set {
              this.SetProperty<ChartAxis.LabelIntervalOffsetTypeEnum>("LabelIntervalOffsetType", value); 
            }
        }

        public ChartMajorGridLines ChartMajorGridLines
        {
            get {
              // May yield null; GetChartMajorGridLines below creates the child when it is missing.
              return (ChartMajorGridLines)GetProperty("ChartMajorGridLines", typeof(ChartMajorGridLines)); 
            }
            set {
              this.SetProperty<ChartMajorGridLines>("ChartMajorGridLines", value); 
            }
        }

		/// <summary>
		/// Same read-or-create steps; calling it just to inspect an axis stores an empty
		/// ChartMajorGridLines child when none was there.
		/// </summary>
		public ChartMajorGridLines GetChartMajorGridLines() {
			ChartMajorGridLines _x = (ChartMajorGridLines) GetProperty("ChartMajorGridLines", typeof(ChartMajorGridLines)); 
			if (_x != null) return _x;
			if (_x == null) {
			_x = (ChartMajorGridLines) ChartMajorGridLines.Create();
			this.SetProperty<ChartMajorGridLines>("ChartMajorGridLines", _x); 
			} 
			return _x;
		}
        public ChartMinorGridLines ChartMinorGridLines
        {
            get {
              // Minor grid lines use a separate child name from the major ones, so creating one
              // leaves the other unset.
              return (ChartMinorGridLines)GetProperty("ChartMinorGridLines", typeof(ChartMinorGridLines)); 
            }
            set {
              this.SetProperty<ChartMinorGridLines>("ChartMinorGridLines", value); 
            }
        }

		/// <summary>
		/// Read-or-create for the minor grid lines, independent of GetChartMajorGridLines.
		/// </summary>
		public ChartMinorGridLines GetChartMinorGridLines() {
			ChartMinorGridLines _x = (ChartMinorGridLines) GetProperty("ChartMinorGridLines", typeof(ChartMinorGridLines)); 
			if (_x != null) return _x;
			if (_x == null) {
			_x = (ChartMinorGridLines) ChartMinorGridLines.Create();
			this.SetProperty<ChartMinorGridLines>("ChartMinorGridLines", _x); 
			} 
			return _x;
		}
        public ChartMajorTickMarks ChartMajorTickMarks
        {
            get {
              // Tick marks are separate from grid lines: the major and minor tick marks each have
              // their own child and their own creating method.
              return (ChartMajorTickMarks)GetProperty("ChartMajorTickMarks", typeof(ChartMajorTickMarks)); 
            }
            set {
              this.SetProperty<ChartMajorTickMarks>("ChartMajorTickMarks", value); 
            }
        }

		/// <summary>
		/// Creates and stores an empty ChartMajorTickMarks when none exists, then returns it.
		/// </summary>
		public ChartMajorTickMarks GetChartMajorTickMarks() {
			ChartMajorTickMarks _x = (ChartMajorTickMarks) GetProperty("ChartMajorTickMarks", typeof(ChartMajorTickMarks)); 
			if (_x != null) return _x;
			if (_x == null) {
			_x = (ChartMajorTickMarks) ChartMajorTickMarks.Create();
			this.SetProperty<ChartMajorTickMarks>("ChartMajorTickMarks", _x); 
			} 
			return _x;
		}
        public ChartMinorTickMarks ChartMinorTickMarks
        {
            get {
              return (ChartMinorTickMarks)GetProperty("ChartMinorTickMarks", typeof(ChartMinorTickMarks)); 
            }
            set {
              this.SetProperty<ChartMinorTickMarks>("ChartMinorTickMarks", value); 
            }
        }

		/// <summary>
		/// Read-or-create for the minor tick marks, following the same order as the other Get
		/// methods: look up, create, store, return.
		/// </summary>
		public ChartMinorTickMarks GetChartMinorTickMarks() {
			ChartMinorTickMarks _x = (ChartMinorTickMarks) GetProperty("ChartMinorTickMarks", typeof(ChartMinorTickMarks)); 
			if (_x != null) return _x;
			if (_x == null) {
			_x = (ChartMinorTickMarks) ChartMinorTickMarks.Create();
			this.SetProperty<ChartMinorTickMarks>("ChartMinorTickMarks", _x); 
			} 
			return _x;
		}
        /// <summary>
        /// MarksAlwaysAtPlotEdge
        /// </summary>
        public bool MarksAlwaysAtPlotEdge
        {
            get {
              return (bool)GetProperty("MarksAlwaysAtPlotEdge", typeof(bool)); 
            }
            set {
              this.SetProperty<bool>("MarksAlwaysAtPlotEdge", value); 
            }
        }

        public bool Reverse
        {
            get {
              // Another plain bool flag; no Auto state, and the unboxing cast needs a boxed bool.
              return (bool)GetProperty("Reverse", typeof(bool)); 
            }
            set {
              this.SetProperty<bool>("Reverse", value); 
            }
        }

        /// <summary>
        /// CrossAt
        /// </summary>
        public object CrossAt
        {
            // Typed as object, so there is no cast: the getter returns whatever GetProperty yields
            // for typeof(object), and callers must check the runtime type before use. The setter
            // accepts any value.
            get {
              return GetProperty("CrossAt", typeof(object)); 
            }
            set {
              this.SetProperty<object>("CrossAt", value); 
            }
        }

        public ChartAxis.LocationEnum Location
        {
            get {
              // Default is 0 and Opposite 1, so an unset default value means Default.
              return (ChartAxis.LocationEnum)GetProperty("Location", typeof(ChartAxis.LocationEnum)); 
            }
            set {
              this.SetProperty<ChartAxis.LocationEnum>("Location", value); 
            }
        }

        /// <summary>
        /// Interlaced
        /// </summary>
        public bool Interlaced
        {
            get {
              return (bool)GetProperty("Interlaced", typeof(bool)); 
            }
            set {
              this.SetProperty<bool>("Interlaced", value); 
            }
        }

		/// <summary>
		/// Stored under its own name, so setting the color leaves the Interlaced flag as it was.
		/// </summary>
		public RDLColor InterlacedColor {
			get { 
			  return (RDLColor) GetProperty("InterlacedColor", typeof(RDLColor)); 
			}
			set {
			  SetProperty("InterlacedColor", value);
			}
		}

		
        public ChartStripLines ChartStripLines
        {
            get {
              // A collection child; this getter may yield null, while GetChartStripLines ensures
              // one exists.
              return (ChartStripLines)GetProperty("ChartStripLines", typeof(ChartStripLines)); 
            }
            set {
              this.SetProperty<ChartStripLines>("ChartStripLines", value); 
            }
        }

		public ChartStripLines GetChartStripLines() {
			ChartStripLines _x = (ChartStripLines) GetProperty("ChartStripLines", typeof(ChartStripLines)); 
			if (_x != null) return _x;
			if (_x == null) {
			// ChartStripLines.Create, further down, yields an empty ChartStripLines element with
			// no ChartStripLine items, so the returned collection starts empty.
			_x = (ChartStripLines) ChartStripLines.Create();
			this.SetProperty<ChartStripLines>("ChartStripLines", _x); 
			} 
			return _x;
		}
        public ChartAxis.ArrowsEnum Arrows
        {
            get {
              // None is 0 in ArrowsEnum, so a default value means no arrows.
              return (ChartAxis.ArrowsEnum)GetProperty("Arrows", typeof(ChartAxis.ArrowsEnum)); 
            }
            set {
              this.SetProperty<ChartAxis.ArrowsEnum>("Arrows", value); 
            }
        }

        public bool Scalar
        {
            get {
              return (bool)GetProperty("Scalar", typeof(bool)); 
            }
            set {
              this.SetProperty<bool>("Scalar", value); 
            }
        }

        /// <summary>
        /// Minimum
        /// </summary>
        public object Minimum
        {
            get {
              // Untyped like CrossAt: the value is whatever GetProperty returns, so check its
              // runtime type before comparing it with Maximum.
              return GetProperty("Minimum", typeof(object)); 
            }
            set {
              this.SetProperty<object>("Minimum", value); 
            }
        }

        /// <summary>
        /// Maximum
        /// </summary>
        public object Maximum
        {
            get {
              // Minimum and Maximum are independent children; nothing here checks that Minimum
              // lies below Maximum.
              return GetProperty("Maximum", typeof(object)); 
            }
            set {
              this.SetProperty<object>("Maximum", value); 
            }
        }

        public bool LogScale
        {
            get {
              return (bool)GetProperty("LogScale", typeof(bool)); 
            }
            set {
              this.SetProperty<bool>("LogScale", value); 
            }
        }

        /// <summary>
        /// LogBase
        /// </summary>
        public float LogBase
        {
            get {
              // Held apart from LogScale; setting LogBase does not switch LogScale on, since each
              // has its own child name.
              return (float)GetProperty("LogBase", typeof(float)); 
            }
            set {
              this.SetProperty<float>("LogBase", value); 
            }
        }

        /// <summary>
        /// HideLabels
        /// </summary>
        public bool HideLabels
        {
            get {
              return (bool)GetProperty("HideLabels", typeof(bool)); 
            }
            set {
              this.SetProperty<bool>("HideLabels", value); 
            }
        }

        public float Angle
        {
            get {
              // A float with no range check here; any value, including a negative one, is passed
              // to SetProperty unchanged.
              return (float)GetProperty("Angle", typeof(float)); 
            }
            set {
              this.SetProperty<float>("Angle", value); 
            }
        }

        /// <summary>
        /// PreventFontShrink
        /// </summary>
        public bool PreventFontShrink
        {
            // The four Prevent flags are independent bools, each under its own child name.
            get {
              return (bool)GetProperty("PreventFontShrink", typeof(bool)); 
            }
            set {
              this.SetProperty<bool>("PreventFontShrink", value); 
            }
        }

        /// <summary>
        /// PreventFontGrow
        /// </summary>
        public bool PreventFontGrow
        {
            get {
              return (bool)GetProperty("PreventFontGrow", typeof(bool)); 
            }
            set {
              this.SetProperty<bool>("PreventFontGrow", value); 
            }
        }

        /// <summary>
        /// PreventLabelOffset
        /// </summary>
        public bool PreventLabelOffset
        {
            get {
              return (bool)GetProperty("PreventLabelOffset", typeof(bool)); 
            }
            set {
              this.SetProperty<bool>("PreventLabelOffset", value); 
            }
        }

        /// <summary>
        /// PreventWordWrap
        /// </summary>
        public bool PreventWordWrap
        {
            get {
              return (bool)GetProperty("PreventWordWrap", typeof(bool)); 
            }
            set {
              this.SetProperty<bool>("PreventWordWrap", value); 
            }
        }

        public ChartAxis.AllowLabelRotationEnum AllowLabelRotation
        {
            get {
              // AllowLabelRotationEnum has Rotate90 at 0 and None at 3, so a default value means
              // Rotate90, not no rotation.
              return (ChartAxis.AllowLabelRotationEnum)GetProperty("AllowLabelRotation", typeof(ChartAxis.AllowLabelRotationEnum)); 
            }
            set {
              this.SetProperty<ChartAxis.AllowLabelRotationEnum>("AllowLabelRotation", value); 
            }
        }

        public bool IncludeZero
        {
            get {
              // A plain bool on the axis; ChartAxisScaleBreak keeps a separate three-state
              // IncludeZero, and setting one does not touch the other.
              return (bool)GetProperty("IncludeZero", typeof(bool)); 
            }
            set {
              this.SetProperty<bool>("IncludeZero", value); 
            }
        }

        public bool LabelsAutoFitDisabled
        {
            get {
              return (bool)GetProperty("LabelsAutoFitDisabled", typeof(bool)); 
            }
            set {
              this.SetProperty<bool>("LabelsAutoFitDisabled", value); 
            }
        }

		/// <summary>
		/// Read through GetPropertyRDLSize, whose result is returned without a cast, unlike the
		/// other getters; the typeof argument is still passed.
		/// </summary>
		public RDLSize MinFontSize {
			get { 
			  return GetPropertyRDLSize("MinFontSize", typeof(RDLSize)); 
			}
			set {
			  SetProperty("MinFontSize", value);
			}
		}
		
		/// <summary>
		/// Nothing here checks MinFontSize against MaxFontSize; the two are stored independently.
		/// </summary>
		public RDLSize MaxFontSize {
			get { 
			  return GetPropertyRDLSize("MaxFontSize", typeof(RDLSize)); 
			}
			set {
			  SetProperty("MaxFontSize", value);
			}
		}
		
        /// <summary>
        /// OffsetLabels
        /// </summary>
        public bool OffsetLabels
        {
            get {
              return (bool)GetProperty("OffsetLabels", typeof(bool)); 
            }
            set {
              this.SetProperty<bool>("OffsetLabels", value); 
            }
        }

        /// <summary>
        /// HideEndLabels
        /// </summary>
        public bool HideEndLabels
        {
            get {
              return (bool)GetProperty("HideEndLabels", typeof(bool)); 
            }
            set {
              this.SetProperty<bool>("HideEndLabels", value); 
            }
        }

        public ChartAxisScaleBreak ChartAxisScaleBreak
        {
            get {
              // May yield null; GetChartAxisScaleBreak below creates the child on demand.
              return (ChartAxisScaleBreak)GetProperty("ChartAxisScaleBreak", typeof(ChartAxisScaleBreak)); 
            }
            set {
              this.SetProperty<ChartAxisScaleBreak>("ChartAxisScaleBreak", value); 
            }
        }

		/// <summary>
		/// ChartAxisScaleBreak.Create, further down, gives an empty scale break element, so a newly
		/// created break has every property unset until the caller sets Enabled and the rest.
		/// </summary>
		public ChartAxisScaleBreak GetChartAxisScaleBreak() {
			ChartAxisScaleBreak _x = (ChartAxisScaleBreak) GetProperty("ChartAxisScaleBreak", typeof(ChartAxisScaleBreak)); 
			if (_x != null) return _x;
			if (_x == null) {
			_x = (ChartAxisScaleBreak) ChartAxisScaleBreak.Create();
			this.SetProperty<ChartAxisScaleBreak>("ChartAxisScaleBreak", _x); 
			} 
			return _x;
		}
        public CustomProperties CustomProperties
        {
            get {
              return (CustomProperties)GetProperty("CustomProperties", typeof(CustomProperties)); 
            }
            set {
              this.SetProperty<CustomProperties>("CustomProperties", value); 
            }
        }

		/// <summary>
		/// Read-or-create for the custom property list; the new list is stored before it is
		/// returned, so entries the caller adds belong to this axis.
		/// </summary>
		public CustomProperties GetCustomProperties() {
			CustomProperties _x = (CustomProperties) GetProperty("CustomProperties", typeof(CustomProperties)); 
			if (_x != null) return _x;
			if (_x == null) {
			_x = (CustomProperties) CustomProperties.Create();
			this.SetProperty<CustomProperties>("CustomProperties", _x); 
			} 
			return _x;
		}

        /// <summary>
        /// Service property
        /// </summary>
		public static readonly XName XmlName = nsRDL + "ChartAxis";

        public enum AllowLabelRotationEnum
        {
            Rotate90 = 0,
            Rotate30 = 1,
            Rotate45 = 2,
            None = 3,
        }

        public enum ArrowsEnum
        {
            None = 0,
            Triangle = 1,
            SharpTriangle = 2,
            Lines = 3,
        }

        /// <summary>
        /// IntervalOffsetTypeEnum and IntervalTypeEnum have the same members and numbers, so a
        /// value can be cast between them without changing its meaning.
        /// </summary>
        public enum IntervalOffsetTypeEnum
        {
            Auto = 0,
            Number = 1,
            Years = 2,
            Months = 3,
            Weeks = 4,
            Days = 5,
            Hours = 6,
            Minutes = 7,
            Seconds = 8,
            Milliseconds = 9,
        }

        public enum IntervalTypeEnum
        {
            Auto = 0,
            Number = 1,
            Years = 2,
            Months = 3,
            Weeks = 4,
            Days = 5,
            Hours = 6,
            Minutes = 7,
            Seconds = 8,
            Milliseconds = 9,
        }

        /// <summary>
        /// Default at 0 shifts every unit up by one compared with the interval enums above; Days is
        /// 6 here but 5 there.
        /// </summary>
        public enum LabelIntervalOffsetTypeEnum
        {
            Default = 0,
            Auto = 1,
            Number = 2,
            Years = 3,
            Months = 4,
            Weeks = 5,
            Days = 6,
            Hours = 7,
            Minutes = 8,
            Seconds = 9,
            Milliseconds = 10,
        }

        public enum LabelIntervalTypeEnum
        {
            Default = 0,
            Auto = 1,
            Number = 2,
            Years = 3,
            Months = 4,
            Weeks = 5,
            Days = 6,
            Hours = 7,
            Minutes = 8,
            Seconds = 9,
            Milliseconds = 10,
        }

        public enum LocationEnum
        {
            Default = 0,
            Opposite = 1,
        }

        public enum MarginEnum
        {
            Auto = 0,
            True = 1,
            False = 2,
        }

        /// <summary>
        /// Auto at 0 makes Auto the default value, as in MarginEnum.
        /// </summary>
        public enum VisibleEnum
        {
            Auto = 0,
            True = 1,
            False = 2,
        }

    }

	/// <summary>
	/// The title of one axis: caption text, position, style and text orientation.
	/// ChartAxis.GetChartAxisTitle creates one on demand through Create and the implicit operator
	/// below.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))] 
    public class ChartAxisTitle : ReportBase
    {
        /// <summary>
        /// Konstruktor erstellt aus einer vorhandenen XML Struktur
        /// </summary>
        public ChartAxisTitle(XElement ele)
            : base(ele){ }

        /// <summary>
        /// Same conversion path as ChartAxis: ReportFactory.Create with the target type, then a
        /// cast that throws if the factory returns another type.
        /// </summary>
        public static implicit operator ChartAxisTitle(XElement x)
        {
            return (ChartAxisTitle) ReportFactory.Create(x, typeof(ChartAxisTitle));
        }

        /// <summary>
        /// The x argument must not be null, because XEle is read on it directly.
        /// </summary>
        public static implicit operator XElement(ChartAxisTitle x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Create new XML structure
        /// </summary>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }
		public string Caption { 
			get { 
				// The cast to string accepts null, so a title without a caption yields null rather
				// than throwing.
				return (string) GetProperty("Caption", typeof(string));
			}
			set { 
				SetProperty("Caption", value);
			}
		}

        public ChartAxisTitle.PositionEnum Position
        {
            get {
              // Center is 0, so a default value means a centred title.
              return (ChartAxisTitle.PositionEnum)GetProperty("Position", typeof(ChartAxisTitle.PositionEnum)); 
            }
            set {
              this.SetProperty<ChartAxisTitle.PositionEnum>("Position", value); 
            }
        }

        public Style Style
        {
            get {
              return (Style)GetProperty("Style", typeof(Style)); 
            }
            set {
              this.SetProperty<Style>("Style", value); 
            }
        }

		/// <summary>
		/// Read-or-create for the title's own style, separate from the style of the axis that owns
		/// it.
		/// </summary>
		public Style GetStyle() {
			Style _x = (Style) GetProperty("Style", typeof(Style)); 
			if (_x != null) return _x;
			if (_x == null) {
			_x = (Style) Style.Create();
			this.SetProperty<Style>("Style", _x); 
			} 
			return _x;
		}
        public ChartAxisTitle.TextOrientationEnum TextOrientation
        {
            get {
              // This TextOrientationEnum is a nested type of ChartAxisTitle; ChartStripLine has
              // its own enum with the same members, and the two are different types that need a
              // cast between them.
              return (ChartAxisTitle.TextOrientationEnum)GetProperty("TextOrientation", typeof(ChartAxisTitle.TextOrientationEnum)); 
            }
            set {
              this.SetProperty<ChartAxisTitle.TextOrientationEnum>("TextOrientation", value); 
            }
        }

        /// <summary>
        /// Service property
        /// </summary>
		public static readonly XName XmlName = nsRDL + "ChartAxisTitle";

        public enum PositionEnum
        {
            Center = 0,
            Near = 1,
            Far = 2,
        }

        public enum TextOrientationEnum
        {
            Auto = 0,
            Horizontal = 1,
            Rotated90 = 2,
            Rotated270 = 3,
            Stacked = 4,
        }

    }

	/// <summary>
	/// Settings for a break in the axis scale, reached through ChartAxis.GetChartAxisScaleBreak.
	/// Enabled, the line type, thresholds, spacing, zero handling and style are each stored under
	/// their own child name.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))] 
    public class ChartAxisScaleBreak : ReportBase
    {
        /// <summary>
        /// Konstruktor erstellt aus einer vorhandenen XML Struktur
        /// </summary>
        public ChartAxisScaleBreak(XElement ele)
            : base(ele){ }

        public static implicit operator ChartAxisScaleBreak(XElement x)
        {
            return (ChartAxisScaleBreak) ReportFactory.Create(x, typeof(ChartAxisScaleBreak));
        }

        public static implicit operator XElement(ChartAxisScaleBreak x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Create new XML structure
        /// </summary>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }
        public bool Enabled
        {
            get {
              // A newly created scale break element carries no Enabled child until this setter is
              // used.
              return (bool)GetProperty("Enabled", typeof(bool)); 
            }
            set {
              this.SetProperty<bool>("Enabled", value); 
            }
        }

        public ChartAxisScaleBreak.BreakLineTypeEnum BreakLineType
        {
            get {
              // Ragged is 0 and None is 3, so a default value means a ragged break line, not no
              // line.
              return (ChartAxisScaleBreak.BreakLineTypeEnum)GetProperty("BreakLineType", typeof(ChartAxisScaleBreak.BreakLineTypeEnum)); 
            }
            set {
              this.SetProperty<ChartAxisScaleBreak.BreakLineTypeEnum>("BreakLineType", value); 
            }
        }

        /// <summary>
        /// CollapsibleSpaceThreshold
        /// </summary>
        public int CollapsibleSpaceThreshold
        {
            get {
              // The unboxing cast needs a boxed int; a boxed long or float throws
              // InvalidCastException.
              return (int)GetProperty("CollapsibleSpaceThreshold", typeof(int)); 
            }
            set {
              this.SetProperty<int>("CollapsibleSpaceThreshold", value); 
            }
        }

        /// <summary>
        /// MaxNumberOfBreaks
        /// </summary>
        public int MaxNumberOfBreaks
        {
            get {
              // No range check here; zero or negative counts are passed to SetProperty unchanged.
              return (int)GetProperty("MaxNumberOfBreaks", typeof(int)); 
            }
            set {
              this.SetProperty<int>("MaxNumberOfBreaks", value); 
            }
        }

        public float Spacing
        {
            get {
              return (float)GetProperty("Spacing", typeof(float)); 
            }
            set {
              this.SetProperty<float>("Spacing", value); 
            }
        }

        public ChartAxisScaleBreak.IncludeZeroEnum IncludeZero
        {
            get {
              // Three states, Auto 0, True 1, False 2, unlike the plain bool IncludeZero on
              // ChartAxis.
              return (ChartAxisScaleBreak.IncludeZeroEnum)GetProperty("IncludeZero", typeof(ChartAxisScaleBreak.IncludeZeroEnum)); 
            }
            set {
              this.SetProperty<ChartAxisScaleBreak.IncludeZeroEnum>("IncludeZero", value); 
            }
        }

        public Style Style
        {
            get {
              return (Style)GetProperty("Style", typeof(Style)); 
            }
            set {
              this.SetProperty<Style>("Style", value); 
            }
        }

		/// <summary>
		/// Read-or-create for the scale break's style, independent of the axis style.
		/// </summary>
		public Style GetStyle() {
			Style _x = (Style) GetProperty("Style", typeof(Style)); 
			if (_x != null) return _x;
			if (_x == null) {
			_x = (Style) Style.Create();
			this.SetProperty<Style>("Style", _x); 
			} 
			return _x;
		}

        /// <summary>
        /// Service property
        /// </summary>
		public static readonly XName XmlName = nsRDL + "ChartAxisScaleBreak";

        public enum BreakLineTypeEnum
        {
            Ragged = 0,
            Straight = 1,
            Wave = 2,
            None = 3,
        }

        public enum IncludeZeroEnum
        {
            Auto = 0,
            True = 1,
            False = 2,
        }

    }

	/// <summary>
	/// A collection element whose type parameter ties it to ChartStripLine items. It adds no
	/// properties of its own, only the conversions, Create and XmlName.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))] 
    public class ChartStripLines : ReportCollection<ChartStripLine>
    {
        /// <summary>
        /// Konstruktor erstellt aus einer vorhandenen XML Struktur
        /// </summary>
        public ChartStripLines(XElement ele)
            : base(ele){ }

        public static implicit operator ChartStripLines(XElement x)
        {
            return (ChartStripLines) ReportFactory.Create(x, typeof(ChartStripLines));
        }

        public static implicit operator XElement(ChartStripLines x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Create new XML structure
        /// </summary>
        public static XElement Create()
        {
            // The new element has no items; ChartAxis.GetChartStripLines stores it so items can be
            // added later.
            return new XElement(XmlName);
        }

        /// <summary>
        /// Service property
        /// </summary>
		public static readonly XName XmlName = nsRDL + "ChartStripLines";

    }

	/// <summary>
	/// One strip line on an axis: style, title text, action, tooltip, and its position and width,
	/// each given as a float with its own unit enum.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))] 
    public class ChartStripLine : ReportBase
    {
        /// <summary>
        /// Konstruktor erstellt aus einer vorhandenen XML Struktur
        /// </summary>
        public ChartStripLine(XElement ele)
            : base(ele){ }

        public static implicit operator ChartStripLine(XElement x)
        {
            return (ChartStripLine) ReportFactory.Create(x, typeof(ChartStripLine));
        }

        public static implicit operator XElement(ChartStripLine x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Create new XML structure
        /// </summary>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }
        public Style Style
        {
            get {
              return (Style)GetProperty("Style", typeof(Style)); 
            }
            set {
              this.SetProperty<Style>("Style", value); 
            }
        }

		/// <summary>
		/// Read-or-create for the strip line's style, in the same order as the other Get methods.
		/// </summary>
		public Style GetStyle() {
			Style _x = (Style) GetProperty("Style", typeof(Style)); 
			if (_x != null) return _x;
			if (_x == null) {
			_x = (Style) Style.Create();
			this.SetProperty<Style>("Style", _x); 
			} 
			return _x;
		}
		public string Title { 
			get { 
				// Reference cast, so a missing title comes back as null rather than throwing.
				return (string) GetProperty("Title", typeof(string));
			}
			set { 
				SetProperty("Title", value);
			}
		}

        public ChartStripLine.TextOrientationEnum TextOrientation
        {
            get {
              return (ChartStripLine.TextOrientationEnum)GetProperty("TextOrientation", typeof(ChartStripLine.TextOrientationEnum)); 
            }
            set {
              this.SetProperty<ChartStripLine.TextOrientationEnum>("TextOrientation", value); 
            }
        }

        public ActionInfo ActionInfo
        {
            get {
              return (ActionInfo)GetProperty("ActionInfo", typeof(ActionInfo)); 
            }
            set {
              this.SetProperty<ActionInfo>("ActionInfo", value); 
            }
        }

		/// <summary>
		/// Read-or-create: stores an empty ActionInfo from ActionInfo.Create when none exists and
		/// returns it.
		/// </summary>
		public ActionInfo GetActionInfo() {
			ActionInfo _x = (ActionInfo) GetProperty("ActionInfo", typeof(ActionInfo)); 
			if (_x != null) return _x;
			if (_x == null) {
			_x = (ActionInfo) ActionInfo.Create();
			this.SetProperty<ActionInfo>("ActionInfo", _x); 
			} 
			return _x;
		}
		public string ToolTip { 
			get { 
				// Like Title, a string read through a cast that accepts null.
				return (string) GetProperty("ToolTip", typeof(string));
			}
			set { 
				SetProperty("ToolTip", value);
			}
		}

        public float Interval
        {
            get {
              // Interval, IntervalOffset and StripWidth are each read together with their own unit
              // enum; for example StripWidth 2 with StripWidthType Days (5) names a strip two days
              // wide.
              return (float)GetProperty("Interval", typeof(float)); 
            }
            set {
              this.SetProperty<float>("Interval", value); 
            }
        }

        public ChartStripLine.IntervalTypeEnum IntervalType
        {
            get {
              return (ChartStripLine.IntervalTypeEnum)GetProperty("IntervalType", typeof(ChartStripLine.IntervalTypeEnum)); 
            }
            set {
              this.SetProperty<ChartStripLine.IntervalTypeEnum>("IntervalType", value); 
            }
        }

        /// <summary>
        /// IntervalOffset
        /// </summary>
        public float IntervalOffset
        {
            get {
              return (float)GetProperty("IntervalOffset", typeof(float)); 
            }
            set {
              this.SetProperty<float>("IntervalOffset", value); 
            }
        }

        public ChartStripLine.IntervalOffsetTypeEnum IntervalOffsetType
        {
            get {
              return (ChartStripLine.IntervalOffsetTypeEnum)GetProperty("IntervalOffsetType", typeof(ChartStripLine.IntervalOffsetTypeEnum)); 
            }
            set {
              this.SetProperty<ChartStripLine.IntervalOffsetTypeEnum>("IntervalOffsetType", value); 
            }
        }

        public float StripWidth
        {
            get {
              // The unboxing cast needs a boxed float, as with Interval.
              return (float)GetProperty("StripWidth", typeof(float)); 
            }
            set {
              this.SetProperty<float>("StripWidth", value); 
            }
        }

        public ChartStripLine.StripWidthTypeEnum StripWidthType
        {
            get {
              return (ChartStripLine.StripWidthTypeEnum)GetProperty("StripWidthType", typeof(ChartStripLine.StripWidthTypeEnum)); 
            }
            set {
              this.SetProperty<ChartStripLine.StripWidthTypeEnum>("StripWidthType", value); 
            }
        }

        /// <summary>
        /// Service property
        /// </summary>
		public static readonly XName XmlName = nsRDL + "ChartStripLine";

        public enum IntervalOffsetTypeEnum
        {
            Auto = 0,
            Number = 1,
            Years = 2,
            Months = 3,
            Weeks = 4,
            Days = 5,
            Hours = 6,
            Minutes = 7,
            Seconds = 8,
            Milliseconds = 9,
        }

        public enum IntervalTypeEnum
        {
            Auto = 0,
            Number = 1,
            Years = 2,
            Months = 3,
            Weeks = 4,
            Days = 5,
            Hours = 6,
            Minutes = 7,
            Seconds = 8,
            Milliseconds = 9,
        }

        /// <summary>
        /// StripWidthTypeEnum uses the same numbers as the interval enums, Auto 0 to Milliseconds
        /// 9, with no Default member.
        /// </summary>
        public enum StripWidthTypeEnum
        {
            Auto = 0,
            Number = 1,
            Years = 2,
            Months = 3,
            Weeks = 4,
            Days = 5,
            Hours = 6,
            Minutes = 7,
            Seconds = 8,
            Milliseconds = 9,
        }

        public enum TextOrientationEnum
        {
            Auto = 0,
            Horizontal = 1,
            Rotated90 = 2,
            Rotated270 = 3,
            Stacked = 4,
        }

    }

	/// <summary>
	/// The data part of a chart, holding a collection of series and a collection of derived series.
	/// Each can be read as possibly null through its property or created on demand through its Get
	/// method.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))] 
    public class ChartData : ReportBase
    {
        /// <summary>
        /// Konstruktor erstellt aus einer vorhandenen XML Struktur
        /// </summary>
        public ChartData(XElement ele)
            : base(ele){ }

        public static implicit operator ChartData(XElement x)
        {
            return (ChartData) ReportFactory.Create(x, typeof(ChartData));
        }

        public static implicit operator XElement(ChartData x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Create new XML structure
        /// </summary>
        public static XElement Create()
        {
            return new XElement(XmlName);
        }
        public ChartSeriesCollection ChartSeriesCollection
        {
            get {
              // May yield null; GetChartSeriesCollection ensures one exists.
              return (ChartSeriesCollection)GetProperty("ChartSeriesCollection", typeof(ChartSeriesCollection)); 
            }
            set {
              this.SetProperty<ChartSeriesCollection>("ChartSeriesCollection", value); 
            }
        }

		/// <summary>
		/// Read-or-create: creates and stores an empty series collection when none exists, so the
		/// caller can add series to the returned object.
		/// </summary>
		public ChartSeriesCollection GetChartSeriesCollection() {
			ChartSeriesCollection _x = (ChartSeriesCollection) GetProperty("ChartSeriesCollection", typeof(ChartSeriesCollection)); 
			if (_x != null) return _x;
			if (_x == null) {
			_x = (ChartSeriesCollection) ChartSeriesCollection.Create();
			this.SetProperty<ChartSeriesCollection>("ChartSeriesCollection", _x); 
			} 
			return _x;
		}
        public ChartDerivedSeriesCollection ChartDerivedSeriesCollection
        {
            get {
              // Derived series are a separate child from ChartSeriesCollection; creating one
              // collection leaves the other unset.
              return (ChartDerivedSeriesCollection)GetProperty("ChartDerivedSeriesCollection", typeof(ChartDerivedSeriesCollection)); 
            }
            set {
              this.SetProperty<ChartDerivedSeriesCollection>("ChartDerivedSeriesCollection", value); 
            }
        }

		/// <summary>
		/// Same read-or-create steps for the derived series; the new collection is stored before it
		/// is returned.
		/// </summary>
		public ChartDerivedSeriesCollection GetChartDerivedSeriesCollection() {
			ChartDerivedSeriesCollection _x = (ChartDerivedSeriesCollection) GetProperty("ChartDerivedSeriesCollection", typeof(ChartDerivedSeriesCollection)); 
			if (_x != null) return _x;
			if (_x == null) {
			_x = (ChartDerivedSeriesCollection) ChartDerivedSeriesCollection.Create();
			this.SetProperty<ChartDerivedSeriesCollection>("ChartDerivedSeriesCollection", _x); 
			} 
			return _x;
		}

        /// <summary>
        /// Service property
        /// </summary>
		public static readonly XName XmlName = nsRDL + "ChartData";

    }
}

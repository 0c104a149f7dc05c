using System;
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	// #####################################################################################################
	// GaugeScale
	// #####################################################################################################
	[ TypeConverterAttribute( typeof( ExpandableObjectConverter ) ) ]
	public class GaugeScale : ReportBase
	{
		/// <summary>
		/// Wraps an existing element; the wrapper reads and writes child elements of ele, so
		/// changes show up directly in the document that owns ele.
		/// </summary>
		public GaugeScale( XElement ele )
			: base( ele )
		{
		}

		// GaugeScale = GaugeScale
		public static implicit operator GaugeScale( XElement x )
		{
			// Construction goes through ReportFactory rather than the constructor, so this
			// conversion also covers the casts used in the Get helpers below, which turn a fresh
			// XElement from Create() into a wrapper.
			return (GaugeScale)ReportFactory.Create( x, typeof( GaugeScale ) );
		}

		/// <summary>
		/// A null wrapper throws NullReferenceException here, because x.XEle is read without a
		/// check.
		/// </summary>
		public static implicit operator XElement( GaugeScale x )
		{
			return x.XEle;
		}
		/// <summary>
		/// Hides ReportBase.XmlName. Because the field is static, code that reads XmlName through
		/// the base type still gets the base name, not this one.
		/// </summary>
		public static readonly new XName XmlName = ReportBase.nsRDL + "GaugeScale";

		/// <summary>
		/// Returns an empty element in the RDL namespace that is not attached to any parent; it
		/// only joins a document once it is passed to SetProperty or added by the caller.
		/// </summary>
		public static XElement Create()
		{
			return new XElement( XmlName );
		}

		/// <summary>
		/// The getter only reads. Use GetGaugePointers when a collection must exist before items
		/// are added.
		/// </summary>
		public GaugePointers GaugePointers
		{
			get { return (GaugePointers)GetProperty( "GaugePointers", typeof( GaugePointers ) ); }
			set { SetProperty<GaugePointers>( "GaugePointers", value ); }
		}

		/// <summary>
		/// Returns the existing GaugePointers child, or creates an empty one, stores it with
		/// SetProperty and returns it. Unlike the property getter, this call changes the document
		/// on first use, so calling it only to inspect the scale leaves an empty element behind.
		/// </summary>
		public GaugePointers GetGaugePointers()
		{
			GaugePointers obj0 = (GaugePointers)GetProperty( "GaugePointers", typeof( GaugePointers ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				// Create() yields an XElement, and the cast converts it through the implicit
				// operator above. The new element must be stored before it is returned so that
				// later calls find it instead of creating a second one.
				obj0 = (GaugePointers)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.GaugePointers.Create();
				SetProperty<GaugePointers>( "GaugePointers", obj0 );
			}
			return obj0;
		}

		public ScaleRanges ScaleRanges
		{
			get { return (ScaleRanges)GetProperty( "ScaleRanges", typeof( ScaleRanges ) ); }
			set { SetProperty<ScaleRanges>( "ScaleRanges", value ); }
		}

		/// <summary>
		/// Same get-or-create rule as GetGaugePointers: the first call adds an empty ScaleRanges
		/// child.
		/// </summary>
		public ScaleRanges GetScaleRanges()
		{
			ScaleRanges obj0 = (ScaleRanges)GetProperty( "ScaleRanges", typeof( ScaleRanges ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				obj0 = (ScaleRanges)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.ScaleRanges.Create();
				SetProperty<ScaleRanges>( "ScaleRanges", obj0 );
			}
			return obj0;
		}

		public Style Style
		{
			get { return (Style)GetProperty( "Style", typeof( Style ) ); }
			set { SetProperty<Style>( "Style", value ); }
		}

		/// <summary>
		/// The first call adds an empty Style child, which stays in the saved definition even if
		/// nothing is set on it.
		/// </summary>
		public Style GetStyle()
		{
			Style obj0 = (Style)GetProperty( "Style", typeof( Style ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				obj0 = (Style)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Style.Create();
				SetProperty<Style>( "Style", obj0 );
			}
			return obj0;
		}
		/// <summary>
		/// Custom labels positioned along the gauge scale.
		/// </summary>
		public CustomLabels CustomLabels
		{
			get { return (CustomLabels)GetProperty( "CustomLabels", typeof( CustomLabels ) ); }
			set { SetProperty<CustomLabels>( "CustomLabels", value ); }
		}

		/// <summary>
		/// The first call adds an empty CustomLabels child.
		/// </summary>
		public CustomLabels GetCustomLabels()
		{
			CustomLabels obj0 = (CustomLabels)GetProperty( "CustomLabels", typeof( CustomLabels ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				obj0 = (CustomLabels)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.CustomLabels.Create();
				SetProperty<CustomLabels>( "CustomLabels", obj0 );
			}
			return obj0;
		}
		/// <summary>
		/// Specifies the interval between the top scale item and next item.
		/// </summary>
		public Single Interval
		{
			// The result is unboxed to Single. If GetProperty returns null for an element that is
			// absent, this cast throws NullReferenceException instead of returning 0. The same
			// holds for every Single, Boolean and enum getter in this file.
			get { return (Single)GetProperty( "Interval", typeof( Single ) ); }
			set { SetProperty<Single>( "Interval", value ); }

		}
		/// <summary>
		/// Specifies the offset of the first scale item from the minimum value of the scale.
		/// </summary>
		public Single IntervalOffset
		{
			get { return (Single)GetProperty( "IntervalOffset", typeof( Single ) ); }
			set { SetProperty<Single>( "IntervalOffset", value ); }

		}
		/// <summary>
		/// Indicates whether scale items are positioned logarithmically along the gauge scale.
		/// </summary>
		public Boolean Logarithmic
		{
			get { return (Boolean)GetProperty( "Logarithmic", typeof( Boolean ) ); }
			set { SetProperty<Boolean>( "Logarithmic", value ); }

		}
		/// <summary>
		/// Setting to use for the logarithmic base.
		/// </summary>
		public Single LogarithmicBase
		{
			get { return (Single)GetProperty( "LogarithmicBase", typeof( Single ) ); }
			set { SetProperty<Single>( "LogarithmicBase", value ); }

		}
		/// <summary>
		/// Maximum value of the scale (represented by an element).
		/// </summary>
		public MaximumValue MaximumValue
		{
			get { return (MaximumValue)GetProperty( "MaximumValue", typeof( MaximumValue ) ); }
			set { SetProperty<MaximumValue>( "MaximumValue", value ); }
		}

		/// <summary>
		/// MaximumValue is stored as a child element rather than a plain number, so the bound is
		/// set on the returned object. The first call adds an empty element.
		/// </summary>
		public MaximumValue GetMaximumValue()
		{
			MaximumValue obj0 = (MaximumValue)GetProperty( "MaximumValue", typeof( MaximumValue ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				obj0 = (MaximumValue)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.MaximumValue.Create();
				SetProperty<MaximumValue>( "MaximumValue", obj0 );
			}
			return obj0;
		}
		/// <summary>
		/// Minimum value of the scale (represented by an element).
		/// </summary>
		public MinimumValue MinimumValue
		{
			get { return (MinimumValue)GetProperty( "MinimumValue", typeof( MinimumValue ) ); }
			set { SetProperty<MinimumValue>( "MinimumValue", value ); }
		}

		/// <summary>
		/// The first call adds an empty MinimumValue element.
		/// </summary>
		public MinimumValue GetMinimumValue()
		{
			MinimumValue obj0 = (MinimumValue)GetProperty( "MinimumValue", typeof( MinimumValue ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				obj0 = (MinimumValue)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.MinimumValue.Create();
				SetProperty<MinimumValue>( "MinimumValue", obj0 );
			}
			return obj0;
		}
		/// <summary>
		/// Specifies a multiplier to change the unit of measure for the scale.
		/// </summary>
		public Single Multiplier
		{
			get { return (Single)GetProperty( "Multiplier", typeof( Single ) ); }
			set { SetProperty<Single>( "Multiplier", value ); }

		}
		/// <summary>
		/// Indicates whether the scale is revered.
		/// </summary>
		public Boolean Reversed
		{
			get { return (Boolean)GetProperty( "Reversed", typeof( Boolean ) ); }
			set { SetProperty<Boolean>( "Reversed", value ); }

		}
		/// <summary>
		/// The display for major tick marks on the scale.
		/// </summary>
		public GaugeMajorTickMarks GaugeMajorTickMarks
		{
			get { return (GaugeMajorTickMarks)GetProperty( "GaugeMajorTickMarks", typeof( GaugeMajorTickMarks ) ); }
			set { SetProperty<GaugeMajorTickMarks>( "GaugeMajorTickMarks", value ); }
		}

		/// <summary>
		/// The first call adds an empty GaugeMajorTickMarks child.
		/// </summary>
		public GaugeMajorTickMarks GetGaugeMajorTickMarks()
		{
			GaugeMajorTickMarks obj0 = (GaugeMajorTickMarks)GetProperty( "GaugeMajorTickMarks", typeof( GaugeMajorTickMarks ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				obj0 = (GaugeMajorTickMarks)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.GaugeMajorTickMarks.Create();
				SetProperty<GaugeMajorTickMarks>( "GaugeMajorTickMarks", obj0 );
			}
			return obj0;
		}
		/// <summary>
		/// The display for minor tick marks on the scale.
		/// </summary>
		public GaugeMinorTickMarks GaugeMinorTickMarks
		{
			get { return (GaugeMinorTickMarks)GetProperty( "GaugeMinorTickMarks", typeof( GaugeMinorTickMarks ) ); }
			set { SetProperty<GaugeMinorTickMarks>( "GaugeMinorTickMarks", value ); }
		}

		/// <summary>
		/// The first call adds an empty GaugeMinorTickMarks child.
		/// </summary>
		public GaugeMinorTickMarks GetGaugeMinorTickMarks()
		{
			GaugeMinorTickMarks obj0 = (GaugeMinorTickMarks)GetProperty( "GaugeMinorTickMarks", typeof( GaugeMinorTickMarks ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				obj0 = (GaugeMinorTickMarks)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.GaugeMinorTickMarks.Create();
				SetProperty<GaugeMinorTickMarks>( "GaugeMinorTickMarks", obj0 );
			}
			return obj0;
		}
		/// <summary>
		/// The display for the maximum sentinel element on the scale.
		/// </summary>
		public MaximumPin MaximumPin
		{
			get { return (MaximumPin)GetProperty( "MaximumPin", typeof( MaximumPin ) ); }
			set { SetProperty<MaximumPin>( "MaximumPin", value ); }
		}

		/// <summary>
		/// The first call adds an empty MaximumPin child.
		/// </summary>
		public MaximumPin GetMaximumPin()
		{
			MaximumPin obj0 = (MaximumPin)GetProperty( "MaximumPin", typeof( MaximumPin ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				obj0 = (MaximumPin)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.MaximumPin.Create();
				SetProperty<MaximumPin>( "MaximumPin", obj0 );
			}
			return obj0;
		}
		/// <summary>
		/// The display for the minimum sentinel element on the scale.
		/// </summary>
		public MinimumPin MinimumPin
		{
			get { return (MinimumPin)GetProperty( "MinimumPin", typeof( MinimumPin ) ); }
			set { SetProperty<MinimumPin>( "MinimumPin", value ); }
		}

		/// <summary>
		/// The first call adds an empty MinimumPin child.
		/// </summary>
		public MinimumPin GetMinimumPin()
		{
			MinimumPin obj0 = (MinimumPin)GetProperty( "MinimumPin", typeof( MinimumPin ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				obj0 = (MinimumPin)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.MinimumPin.Create();
				SetProperty<MinimumPin>( "MinimumPin", obj0 );
			}
			return obj0;
		}
		/// <summary>
		/// The display for labels that mark scale items on the scale.
		/// </summary>
		public ScaleLabels ScaleLabels
		{
			get { return (ScaleLabels)GetProperty( "ScaleLabels", typeof( ScaleLabels ) ); }
			set { SetProperty<ScaleLabels>( "ScaleLabels", value ); }
		}

		/// <summary>
		/// The first call adds an empty ScaleLabels child.
		/// </summary>
		public ScaleLabels GetScaleLabels()
		{
			ScaleLabels obj0 = (ScaleLabels)GetProperty( "ScaleLabels", typeof( ScaleLabels ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				obj0 = (ScaleLabels)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.ScaleLabels.Create();
				SetProperty<ScaleLabels>( "ScaleLabels", obj0 );
			}
			return obj0;
		}
		/// <summary>
		/// TickMarksOnTop
		///The value placed in a XmlElement TickMarksOnTop. 
		///</summary>
		public Boolean TickMarksOnTop
		{
			get { return (Boolean)GetProperty( "TickMarksOnTop", typeof( Boolean ) ); }
			set { SetProperty<Boolean>( "TickMarksOnTop", value ); }

		}
		/// <summary>
		/// ToolTip
		///A Formula.Text for the gauge scale. The ToolTip is displayed when the report is rendered or published
		///to HTML.
		///</summary>
		public String ToolTip
		{
			get { return (String)GetProperty( "ToolTip", typeof( String ) ); }
			// Uses the non-generic SetProperty overload, unlike the typed setters around it.
			set { SetProperty( "ToolTip", value ); }

		}
		/// <summary>
		/// ActionInfo
		///A Action.Information used for the gauge scale. 
		///</summary>
		public ActionInfo ActionInfo
		{
			get { return (ActionInfo)GetProperty( "ActionInfo", typeof( ActionInfo ) ); }
			set { SetProperty<ActionInfo>( "ActionInfo", value ); }
		}

		/// <summary>
		/// The first call adds an empty ActionInfo child.
		/// </summary>
		public ActionInfo GetActionInfo()
		{
			ActionInfo obj0 = (ActionInfo)GetProperty( "ActionInfo", typeof( ActionInfo ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				obj0 = (ActionInfo)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.ActionInfo.Create();
				SetProperty<ActionInfo>( "ActionInfo", obj0 );
			}
			return obj0;
		}
		/// <summary>
		/// Hidden
		///The value placed in a XmlElement Hidden. 
		///</summary>
		public Boolean Hidden
		{
			get { return (Boolean)GetProperty( "Hidden", typeof( Boolean ) ); }
			set { SetProperty<Boolean>( "Hidden", value ); }

		}

		/// <summary>
		/// Width
		///A Attribute.Length for the gauge scale.  This applies to Radial scales only. 
		///</summary>
		public Single Width
		{
			get { return (Single)GetProperty( "Width", typeof( Single ) ); }
			set { SetProperty<Single>( "Width", value ); }

		}
	}
	// #####################################################################################################
	// LinearScale
	// #####################################################################################################
	[ TypeConverterAttribute( typeof( ExpandableObjectConverter ) ) ]
	public class LinearScale : GaugeScale
	{
		/// <summary>
		/// Inherits every GaugeScale property. Only the element name differs, together with the
		/// three linear-only values below.
		/// </summary>
		public LinearScale( XElement ele )
			: base( ele )
		{
		}

		// LinearScale = LinearScale
		public static implicit operator LinearScale( XElement x )
		{
			return (LinearScale)ReportFactory.Create( x, typeof( LinearScale ) );
		}

		public static implicit operator XElement( LinearScale x )
		{
			return x.XEle;
		}
		/// <summary>
		/// Hides GaugeScale.XmlName, so Create() here builds a LinearScale element, not a
		/// GaugeScale element.
		/// </summary>
		public static readonly new XName XmlName = ReportBase.nsRDL + "LinearScale";

		public static XElement Create()
		{
			return new XElement( XmlName );
		}
		/// <summary>
		/// StartMargin
		///The value placed in a XmlElement StartMargin. 
		///</summary>
		public Single StartMargin
		{
			get { return (Single)GetProperty( "StartMargin", typeof( Single ) ); }
			set { SetProperty<Single>( "StartMargin", value ); }

		}

		/// <summary>
		/// EndMargin
		///The value placed in a XmlElement EndMargin. 
		///</summary>
		public Single EndMargin
		{
			get { return (Single)GetProperty( "EndMargin", typeof( Single ) ); }
			set { SetProperty<Single>( "EndMargin", value ); }

		}

		/// <summary>
		/// Position
		///The value placed in a XmlElement Position. 
		///</summary>
		public Single Position
		{
			get { return (Single)GetProperty( "Position", typeof( Single ) ); }
			set { SetProperty<Single>( "Position", value ); }

		}
	}
	// #####################################################################################################
	// RadialScale
	// #####################################################################################################
	[ TypeConverterAttribute( typeof( ExpandableObjectConverter ) ) ]
	public class RadialScale : GaugeScale
	{
		/// <summary>
		/// Inherits every GaugeScale property and adds the radial geometry values.
		/// </summary>
		public RadialScale( XElement ele )
			: base( ele )
		{
		}

		// RadialScale = RadialScale
		public static implicit operator RadialScale( XElement x )
		{
			return (RadialScale)ReportFactory.Create( x, typeof( RadialScale ) );
		}

		public static implicit operator XElement( RadialScale x )
		{
			return x.XEle;
		}
		/// <summary>
		/// Hides GaugeScale.XmlName, so Create() here builds a RadialScale element.
		/// </summary>
		public static readonly new XName XmlName = ReportBase.nsRDL + "RadialScale";

		public static XElement Create()
		{
			return new XElement( XmlName );
		}
		/// <summary>
		/// Radius
		///Specifies the distance from the center of the gauge to the center of the scale.
		///</summary>
		public Single Radius
		{
			get { return (Single)GetProperty( "Radius", typeof( Single ) ); }
			set { SetProperty<Single>( "Radius", value ); }

		}
		/// <summary>
		/// StartAngle
		///Specifies the angle the scale starts at.
		///</summary>
		public Single StartAngle
		{
			get { return (Single)GetProperty( "StartAngle", typeof( Single ) ); }
			set { SetProperty<Single>( "StartAngle", value ); }

		}
		/// <summary>
		/// SweepAngle
		///Specifies the sweep of the radial gauge scale, in degrees.
		///</summary>
		public Single SweepAngle
		{
			get { return (Single)GetProperty( "SweepAngle", typeof( Single ) ); }
			set { SetProperty<Single>( "SweepAngle", value ); }

		}
	}
	// #####################################################################################################
	// GaugePointers
	// #####################################################################################################
	[ TypeConverterAttribute( typeof( ExpandableObjectConverter ) ) ]
	public class GaugePointers : ReportCollection<GaugePointer>
	{
		/// <summary>
		/// A typed collection whose items are GaugePointer wrappers over the child elements of ele.
		/// </summary>
		public GaugePointers( XElement ele )
			: base( ele )
		{
		}

		// GaugePointers = GaugePointers
		public static implicit operator GaugePointers( XElement x )
		{
			return (GaugePointers)ReportFactory.Create( x, typeof( GaugePointers ) );
		}

		public static implicit operator XElement( GaugePointers x )
		{
			return x.XEle;
		}
		/// <summary>
		/// Used by GaugeScale.GetGaugePointers through Create() to build the collection element
		/// when it is missing.
		/// </summary>
		public static readonly new XName XmlName = ReportBase.nsRDL + "GaugePointers";

		public static XElement Create()
		{
			return new XElement( XmlName );
		}
	}
	// #####################################################################################################
	// GaugePointer
	// #####################################################################################################
	[ TypeConverterAttribute( typeof( ExpandableObjectConverter ) ) ]
	public class GaugePointer : ReportBase
	{
		public GaugePointer( XElement ele )
			: base( ele )
		{
		}

		// GaugePointer = GaugePointer
		public static implicit operator GaugePointer( XElement x )
		{
			return (GaugePointer)ReportFactory.Create( x, typeof( GaugePointer ) );
		}

		public static implicit operator XElement( GaugePointer x )
		{
			return x.XEle;
		}
		public static readonly new XName XmlName = ReportBase.nsRDL + "GaugePointer";

		public static XElement Create()
		{
			return new XElement( XmlName );
		}

		public Style Style
		{
			get { return (Style)GetProperty( "Style", typeof( Style ) ); }
			set { SetProperty<Style>( "Style", value ); }
		}

		/// <summary>
		/// Adds an empty Style child on the first call, as on GaugeScale.
		/// </summary>
		public Style GetStyle()
		{
			Style obj0 = (Style)GetProperty( "Style", typeof( Style ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				obj0 = (Style)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Style.Create();
				SetProperty<Style>( "Style", obj0 );
			}
			return obj0;
		}
		/// <summary>
		/// The value corresponding to the gauge pointer.
		/// </summary>
		public GaugeInputValue GaugeInputValue
		{
			get { return (GaugeInputValue)GetProperty( "GaugeInputValue", typeof( GaugeInputValue ) ); }
			set { SetProperty<GaugeInputValue>( "GaugeInputValue", value ); }
		}

		/// <summary>
		/// The first call adds an empty GaugeInputValue child. The pointer value is stored as an
		/// element, so it is set on the returned object.
		/// </summary>
		public GaugeInputValue GetGaugeInputValue()
		{
			GaugeInputValue obj0 = (GaugeInputValue)GetProperty( "GaugeInputValue", typeof( GaugeInputValue ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				obj0 = (GaugeInputValue)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.GaugeInputValue.Create();
				SetProperty<GaugeInputValue>( "GaugeInputValue", obj0 );
			}
			return obj0;
		}
		/// <summary>
		/// Indicates whether the gauge pointer starts drawing from the start of the gauge scale or from
		///zero on the scale.
		///</summary>
		public GaugePointer.BarStartEnum BarStart
		{
			get { return (GaugePointer.BarStartEnum)GetProperty( "BarStart", typeof( GaugePointer.BarStartEnum ) ); }
			set { SetProperty<GaugePointer.BarStartEnum>( "BarStart", value ); }

		}
		/// <summary>
		/// Specifies the distance between the gauge pointer and the scale.
		///</summary>
		public Single DistanceFromScale
		{
			get { return (Single)GetProperty( "DistanceFromScale", typeof( Single ) ); }
			set { SetProperty<Single>( "DistanceFromScale", value ); }

		}
		/// <summary>
		/// The Image definition used to draw an image gauge pointer.
		///</summary>
		public PointerImage PointerImage
		{
			get { return (PointerImage)GetProperty( "PointerImage", typeof( PointerImage ) ); }
			set { SetProperty<PointerImage>( "PointerImage", value ); }
		}

		/// <summary>
		/// The first call adds an empty PointerImage child.
		/// </summary>
		public PointerImage GetPointerImage()
		{
			PointerImage obj0 = (PointerImage)GetProperty( "PointerImage", typeof( PointerImage ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				obj0 = (PointerImage)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.PointerImage.Create();
				SetProperty<PointerImage>( "PointerImage", obj0 );
			}
			return obj0;
		}
		/// <summary>
		/// Length of the marker for a marker gauge pointer.
		///</summary>
		public Single MarkerLength
		{
			get { return (Single)GetProperty( "MarkerLength", typeof( Single ) ); }
			set { SetProperty<Single>( "MarkerLength", value ); }

		}
		/// <summary>
		/// The shape to use for a marker in the gauge.
		///</summary>
		public GaugePointer.MarkerStyleEnum MarkerStyle
		{
			get { return (GaugePointer.MarkerStyleEnum)GetProperty( "MarkerStyle", typeof( GaugePointer.MarkerStyleEnum ) ); }
			set { SetProperty<GaugePointer.MarkerStyleEnum>( "MarkerStyle", value ); }

		}
		/// <summary>
		/// Indicates whether the gauge pointer is aligned with the scale, inside it, or outside it.
		///</summary>
		public GaugePointer.PlacementEnum Placement
		{
			get { return (GaugePointer.PlacementEnum)GetProperty( "Placement", typeof( GaugePointer.PlacementEnum ) ); }
			set { SetProperty<GaugePointer.PlacementEnum>( "Placement", value ); }

		}
		/// <summary>
		/// Indicates whether a gauge pointer snaps to scale items.
		///</summary>
		public Boolean SnappingEnabled
		{
			get { return (Boolean)GetProperty( "SnappingEnabled", typeof( Boolean ) ); }
			set { SetProperty<Boolean>( "SnappingEnabled", value ); }

		}
		/// <summary>
		/// Specifies the snapping interval when snapping for the gauge pointer is enabled.
		///</summary>
		public Single SnappingInterval
		{
			get { return (Single)GetProperty( "SnappingInterval", typeof( Single ) ); }
			set { SetProperty<Single>( "SnappingInterval", value ); }

		}
		/// <summary>
		/// A Formula.Text for the gauge pointer. The ToolTip is displayed when the report is rendered or
		///published to HTML.
		///</summary>
		public String ToolTip
		{
			get { return (String)GetProperty( "ToolTip", typeof( String ) ); }
			set { SetProperty( "ToolTip", value ); }

		}
		/// <summary>
		/// A Action.Information for the gauge pointer. 
		///</summary>
		public ActionInfo ActionInfo
		{
			get { return (ActionInfo)GetProperty( "ActionInfo", typeof( ActionInfo ) ); }
			set { SetProperty<ActionInfo>( "ActionInfo", value ); }
		}

		/// <summary>
		/// The first call adds an empty ActionInfo child.
		/// </summary>
		public ActionInfo GetActionInfo()
		{
			ActionInfo obj0 = (ActionInfo)GetProperty( "ActionInfo", typeof( ActionInfo ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				obj0 = (ActionInfo)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.ActionInfo.Create();
				SetProperty<ActionInfo>( "ActionInfo", obj0 );
			}
			return obj0;
		}
		/// <summary>
		/// Whether the GaugePointer is hidden.
		///</summary>
		public Boolean Hidden
		{
			get { return (Boolean)GetProperty( "Hidden", typeof( Boolean ) ); }
			set { SetProperty<Boolean>( "Hidden", value ); }

		}

		/// <summary>
		/// The width of the arrow or marker pointers.
		/// </summary>
		public Single Width
		{
			get { return (Single)GetProperty( "Width", typeof( Single ) ); }
			set { SetProperty<Single>( "Width", value ); }

		}
		/// <summary>
		/// Values read and written through BarStart. Renaming or reordering members can change what
		/// is stored or read back, depending on how SetProperty and GetProperty convert enums.
		/// </summary>
		public enum BarStartEnum
		{ // subType
			ScaleStart,
			Zero
		}

		/// <summary>
		/// Values read and written through MarkerStyle. The same caution about renaming or
		/// reordering applies.
		/// </summary>
		public enum MarkerStyleEnum
		{ // subType
			Triangle,
			Rectangle,
			Circle,
			Diamond,
			Trapezoid,
			Star,
			Wedge,
			Pentagon,
			None
		}

		/// <summary>
		/// Same member set as ScaleRange.PlacementEnum, but a separate type, so the two cannot be
		/// assigned to each other without a cast.
		/// </summary>
		public enum PlacementEnum
		{ // subType
			Inside,
			Outside,
			Cross
		}
	}
	// #####################################################################################################
	// LinearPointer
	// #####################################################################################################
	[ TypeConverterAttribute( typeof( ExpandableObjectConverter ) ) ]
	public class LinearPointer : GaugePointer
	{
		/// <summary>
		/// Inherits every GaugePointer property and adds Type and Thermometer.
		/// </summary>
		public LinearPointer( XElement ele )
			: base( ele )
		{
		}

		// LinearPointer = LinearPointer
		public static implicit operator LinearPointer( XElement x )
		{
			return (LinearPointer)ReportFactory.Create( x, typeof( LinearPointer ) );
		}

		public static implicit operator XElement( LinearPointer x )
		{
			return x.XEle;
		}
		/// <summary>
		/// Hides GaugePointer.XmlName, so Create() here builds a LinearPointer element.
		/// </summary>
		public static readonly new XName XmlName = ReportBase.nsRDL + "LinearPointer";

		public static XElement Create()
		{
			return new XElement( XmlName );
		}
		/// <summary>
		/// The type of linear gauge pointer.
		/// </summary>
		public LinearPointer.TypeEnum Type
		{
			get { return (LinearPointer.TypeEnum)GetProperty( "Type", typeof( LinearPointer.TypeEnum ) ); }
			set { SetProperty<LinearPointer.TypeEnum>( "Type", value ); }

		}
		/// <summary>
		/// Thermometer
		///The Thermometer definition for a thermometer pointer.
		///</summary>
		public Thermometer Thermometer
		{
			get { return (Thermometer)GetProperty( "Thermometer", typeof( Thermometer ) ); }
			set { SetProperty<Thermometer>( "Thermometer", value ); }
		}

		/// <summary>
		/// The first call adds an empty Thermometer child, even when Type is not Thermometer.
		/// </summary>
		public Thermometer GetThermometer()
		{
			Thermometer obj0 = (Thermometer)GetProperty( "Thermometer", typeof( Thermometer ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				obj0 = (Thermometer)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Thermometer.Create();
				SetProperty<Thermometer>( "Thermometer", obj0 );
			}
			return obj0;
		}
		/// <summary>
		/// Hides nothing in the base class but shares its name with RadialPointer.TypeEnum; the two
		/// are distinct types with different members.
		/// </summary>
		public enum TypeEnum
		{ // subType
			Marker,
			Bar,
			Thermometer
		}
	}
	// #####################################################################################################
	// RadialPointer
	// #####################################################################################################
	[ TypeConverterAttribute( typeof( ExpandableObjectConverter ) ) ]
	public class RadialPointer : GaugePointer
	{
		/// <summary>
		/// Inherits every GaugePointer property and adds Type, PointerCap and NeedleStyle.
		/// </summary>
		public RadialPointer( XElement ele )
			: base( ele )
		{
		}

		// RadialPointer = RadialPointer
		public static implicit operator RadialPointer( XElement x )
		{
			return (RadialPointer)ReportFactory.Create( x, typeof( RadialPointer ) );
		}

		public static implicit operator XElement( RadialPointer x )
		{
			return x.XEle;
		}
		/// <summary>
		/// Hides GaugePointer.XmlName, so Create() here builds a RadialPointer element.
		/// </summary>
		public static readonly new XName XmlName = ReportBase.nsRDL + "RadialPointer";

		public static XElement Create()
		{
			return new XElement( XmlName );
		}
		/// <summary>
		/// The type of radial gauge pointer.
		/// </summary>
		public RadialPointer.TypeEnum Type
		{
			get { return (RadialPointer.TypeEnum)GetProperty( "Type", typeof( RadialPointer.TypeEnum ) ); }
			set { SetProperty<RadialPointer.TypeEnum>( "Type", value ); }

		}
		/// <summary>
		/// PointerCap
		///A PointerCap.Cap definition for the radial pointer.
		///</summary>
		public PointerCap PointerCap
		{
			get { return (PointerCap)GetProperty( "PointerCap", typeof( PointerCap ) ); }
			set { SetProperty<PointerCap>( "PointerCap", value ); }
		}

		/// <summary>
		/// The first call adds an empty PointerCap child.
		/// </summary>
		public PointerCap GetPointerCap()
		{
			PointerCap obj0 = (PointerCap)GetProperty( "PointerCap", typeof( PointerCap ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				obj0 = (PointerCap)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.PointerCap.Create();
				SetProperty<PointerCap>( "PointerCap", obj0 );
			}
			return obj0;
		}
		/// <summary>
		/// The style of the needle for a needle gauge pointer.
		/// </summary>
		public RadialPointer.NeedleStyleEnum NeedleStyle
		{
			get { return (RadialPointer.NeedleStyleEnum)GetProperty( "NeedleStyle", typeof( RadialPointer.NeedleStyleEnum ) ); }
			set { SetProperty<RadialPointer.NeedleStyleEnum>( "NeedleStyle", value ); }

		}
		public enum NeedleStyleEnum
		{ // subType
			Triangular,
			Rectangular,
			TaperedWithTail,
			Tapered,
			ArrowWithTail,
			Arrow,
			StealthArrowWithTail,
			StealthArrow,
			TaperedWithStealthArrow,
			StealthArrowWithWideTail,
			TaperedWithRoundedPoint
		}

		public enum TypeEnum
		{ // subType
			Needle,
			Marker,
			Bar
		}
	}
	// #####################################################################################################
	// ScaleRanges
	// #####################################################################################################
	[ TypeConverterAttribute( typeof( ExpandableObjectConverter ) ) ]
	public class ScaleRanges : ReportCollection<ScaleRange>
	{
		/// <summary>
		/// A typed collection whose items are ScaleRange wrappers.
		/// </summary>
		public ScaleRanges( XElement ele )
			: base( ele )
		{
		}

		// ScaleRanges = ScaleRanges
		public static implicit operator ScaleRanges( XElement x )
		{
			return (ScaleRanges)ReportFactory.Create( x, typeof( ScaleRanges ) );
		}

		public static implicit operator XElement( ScaleRanges x )
		{
			return x.XEle;
		}
		/// <summary>
		/// Used by GaugeScale.GetScaleRanges through Create() when the element is missing.
		/// </summary>
		public static readonly new XName XmlName = ReportBase.nsRDL + "ScaleRanges";

		public static XElement Create()
		{
			return new XElement( XmlName );
		}
	}
	// #####################################################################################################
	// ScaleRange
	// #####################################################################################################
	[ TypeConverterAttribute( typeof( ExpandableObjectConverter ) ) ]
	public class ScaleRange : ReportBase
	{
		public ScaleRange( XElement ele )
			: base( ele )
		{
		}

		// ScaleRange = ScaleRange
		public static implicit operator ScaleRange( XElement x )
		{
			return (ScaleRange)ReportFactory.Create( x, typeof( ScaleRange ) );
		}

		public static implicit operator XElement( ScaleRange x )
		{
			return x.XEle;
		}
		public static readonly new XName XmlName = ReportBase.nsRDL + "ScaleRange";

		public static XElement Create()
		{
			return new XElement( XmlName );
		}

		public Style Style
		{
			get { return (Style)GetProperty( "Style", typeof( Style ) ); }
			set { SetProperty<Style>( "Style", value ); }
		}

		/// <summary>
		/// The first call adds an empty Style child.
		/// </summary>
		public Style GetStyle()
		{
			Style obj0 = (Style)GetProperty( "Style", typeof( Style ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				obj0 = (Style)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Style.Create();
				SetProperty<Style>( "Style", obj0 );
			}
			return obj0;
		}
		/// <summary>
		/// The gradient to use for the background on the scale range.
		/// </summary>
		public ScaleRange.BackgroundGradientTypeEnum BackgroundGradientType
		{
			get { return (ScaleRange.BackgroundGradientTypeEnum)GetProperty( "BackgroundGradientType", typeof( ScaleRange.BackgroundGradientTypeEnum ) ); }
			set { SetProperty<ScaleRange.BackgroundGradientTypeEnum>( "BackgroundGradientType", value ); }

		}
		/// <summary>
		/// Specifies the distance between the scale range and the scale.
		/// </summary>
		public Single DistanceFromScale
		{
			get { return (Single)GetProperty( "DistanceFromScale", typeof( Single ) ); }
			set { SetProperty<Single>( "DistanceFromScale", value ); }

		}
		/// <summary>
		/// The start of the range of values.
		/// </summary>
		public StartValue StartValue
		{
			get { return (StartValue)GetProperty( "StartValue", typeof( StartValue ) ); }
			set { SetProperty<StartValue>( "StartValue", value ); }
		}

		/// <summary>
		/// StartValue is an element, not a number. The first call adds it empty.
		/// </summary>
		public StartValue GetStartValue()
		{
			StartValue obj0 = (StartValue)GetProperty( "StartValue", typeof( StartValue ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				obj0 = (StartValue)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.StartValue.Create();
				SetProperty<StartValue>( "StartValue", obj0 );
			}
			return obj0;
		}
		/// <summary>
		/// The end of the range of values.
		/// </summary>
		public EndValue EndValue
		{
			get { return (EndValue)GetProperty( "EndValue", typeof( EndValue ) ); }
			set { SetProperty<EndValue>( "EndValue", value ); }
		}

		/// <summary>
		/// The first call adds an empty EndValue element.
		/// </summary>
		public EndValue GetEndValue()
		{
			EndValue obj0 = (EndValue)GetProperty( "EndValue", typeof( EndValue ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				obj0 = (EndValue)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.EndValue.Create();
				SetProperty<EndValue>( "EndValue", obj0 );
			}
			return obj0;
		}
		/// <summary>
		/// The width of the scale range at the start value.
		/// </summary>
		public Single StartWidth
		{
			get { return (Single)GetProperty( "StartWidth", typeof( Single ) ); }
			set { SetProperty<Single>( "StartWidth", value ); }

		}
		/// <summary>
		/// The width of the scale range at the end value.
		/// </summary>
		public Single EndWidth
		{
			get { return (Single)GetProperty( "EndWidth", typeof( Single ) ); }
			set { SetProperty<Single>( "EndWidth", value ); }

		}
		/// <summary>
		/// The color to use for the bar gauge pointer when inside the scale range.
		/// </summary>
		public RDLColor InRangeBarPointerColor
		{
			get { return (RDLColor)GetProperty( "InRangeBarPointerColor", typeof( RDLColor ) ); }
			// RDLColor values go through the non-generic SetProperty overload.
			set { SetProperty( "InRangeBarPointerColor", value ); }

		}
		/// <summary>
		/// The color to use for labels when pointer is inside the scale range.
		/// </summary>
		public RDLColor InRangeLabelColor
		{
			get { return (RDLColor)GetProperty( "InRangeLabelColor", typeof( RDLColor ) ); }
			set { SetProperty( "InRangeLabelColor", value ); }

		}
		/// <summary>
		/// The color to use for tick marks when the pointer is inside the scale range.
		/// </summary>
		public RDLColor InRangeTickMarksColor
		{
			get { return (RDLColor)GetProperty( "InRangeTickMarksColor", typeof( RDLColor ) ); }
			set { SetProperty( "InRangeTickMarksColor", value ); }

		}
		/// <summary>
		/// Specifies placement the scale range in relation to the scale.
		/// </summary>
		public ScaleRange.PlacementEnum Placement
		{
			get { return (ScaleRange.PlacementEnum)GetProperty( "Placement", typeof( ScaleRange.PlacementEnum ) ); }
			set { SetProperty<ScaleRange.PlacementEnum>( "Placement", value ); }

		}
		/// <summary>
		/// A Formula.Text for the  scale range. The ToolTip is displayed when the report is rendered or published
		///to HTML.
		///</summary>
		public String ToolTip
		{
			get { return (String)GetProperty( "ToolTip", typeof( String ) ); }
			set { SetProperty( "ToolTip", value ); }

		}
		/// <summary>
		/// A Action.Information for the  scale range. 
		///</summary>
		public ActionInfo ActionInfo
		{
			get { return (ActionInfo)GetProperty( "ActionInfo", typeof( ActionInfo ) ); }
			set { SetProperty<ActionInfo>( "ActionInfo", value ); }
		}

		/// <summary>
		/// The first call adds an empty ActionInfo child.
		/// </summary>
		public ActionInfo GetActionInfo()
		{
			ActionInfo obj0 = (ActionInfo)GetProperty( "ActionInfo", typeof( ActionInfo ) );
			if ( obj0 != null )
				return obj0;

			if ( obj0 == null )
			{
				obj0 = (ActionInfo)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.ActionInfo.Create();
				SetProperty<ActionInfo>( "ActionInfo", obj0 );
			}
			return obj0;
		}
		/// <summary>
		/// Whether the scale range is hidden.
		///</summary>
		public Boolean Hidden
		{
			get { return (Boolean)GetProperty( "Hidden", typeof( Boolean ) ); }
			set { SetProperty<Boolean>( "Hidden", value ); }

		}
		public enum BackgroundGradientTypeEnum
		{ // subType
			StartToEnd,
			LeftRight,
			TopBottom,
			Center,
			DiagonalLeft,
			DiagonalRight,
			HorizontalCenter,
			VerticalCenter,
			None
		}

		/// <summary>
		/// Separate from GaugePointer.PlacementEnum even though the members match.
		/// </summary>
		public enum PlacementEnum
		{ // subType
			Inside,
			Outside,
			Cross
		}
	}
	// #####################################################################################################
	// GaugeLabels
	// #####################################################################################################
	[ TypeConverterAttribute( typeof( ExpandableObjectConverter ) ) ]
	public class GaugeLabels : ReportCollection<GaugeLabel>
	{
		/// <summary>
		/// A typed collection whose items are GaugeLabel wrappers. No helper in this file creates
		/// it on demand.
		/// </summary>
		public GaugeLabels( XElement ele )
			: base( ele )
		{
		}

		// GaugeLabels = GaugeLabels
		public static implicit operator GaugeLabels( XElement x )
		{
			return (GaugeLabels)ReportFactory.Create( x, typeof( GaugeLabels ) );
		}

		public static implicit operator XElement( GaugeLabels x )
		{
			return x.XEle;
		}
		public static readonly new XName XmlName = ReportBase.nsRDL + "GaugeLabels";

		public static XElement Create()
		{
			return new XElement( XmlName );
		}
	}
}

/*
 * Models the parts of an RDL map control as typed wrappers over XElement, arranged in two small
 * hierarchies. One is a sub-item base that the dockable items, the distance scale and the viewport
 * extend. The other is a view base that the custom and data-bound views extend, alongside
 * stand-alone limit and element-view types. Each class converts implicitly to and from XElement,
 * with the inbound direction going through ReportFactory, and a static Create builds an empty
 * element named by its XmlName. Properties keep no fields of their own: every getter and setter
 * goes through the base class's GetProperty and SetProperty, keyed by the property name, and the
 * Get methods build a missing child on demand.
 */
using System.ComponentModel;
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// Shared base for the map's placed parts; subclasses inherit all of these properties and
	/// supply their own XmlName, Create and conversions.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MapSubItem : ReportBase
	{
		public static readonly XName XmlName = nsRDL + "MapSubItem";

		public MapSubItem(XElement ele) : base(ele)
		{
		}

		/// <summary>
		/// The factory decides which instance is produced, and the explicit cast throws
		/// InvalidCastException if it returns something that is not a MapSubItem.
		/// </summary>
		public static implicit operator MapSubItem(XElement x)
		{
			return (MapSubItem)ReportFactory.Create(x, typeof(MapSubItem));
		}

		public static implicit operator XElement(MapSubItem x)
		{
			return x.XEle;
		}

		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		#region Properties

		public Style Style
		{
			get { return (Style)GetProperty(nameof(Style), typeof(Style)); }
			set { SetProperty(nameof(Style), value); }
		}

		/// <summary>
		/// Returns the existing Style child if the lookup finds one. Otherwise it builds an empty
		/// element with Style.Create, converts it, passes it to SetProperty and returns that
		/// object, so callers can set style values without checking for null first.
		/// </summary>
		public Style GetStyle()
		{
			Style currentValue = (Style)GetProperty(nameof(Style), typeof(Style));
			if (currentValue != null)
				return currentValue;

			if (currentValue == null)
			{
				// Style names the type here, not the property, so this calls the static Create of
				// the Style type.
				currentValue = (Style)Style.Create();
				SetProperty(nameof(Style), currentValue);
			}

			return currentValue;
		}

		public MapLocation MapLocation
		{
			get { return (MapLocation)GetProperty(nameof(MapLocation), typeof(MapLocation)); }
			set { SetProperty(nameof(MapLocation), value); }
		}

		public MapLocation GetMapLocation()
		{
			MapLocation currentValue = (MapLocation)GetProperty(nameof(MapLocation), typeof(MapLocation));
			if (currentValue != null)
				return currentValue;

			if (currentValue == null)
			{
				currentValue = (MapLocation)MapLocation.Create();
				SetProperty(nameof(MapLocation), currentValue);
			}

			return currentValue;
		}

		public MapSize MapSize
		{
			get { return (MapSize)GetProperty(nameof(MapSize), typeof(MapSize)); }
			set { SetProperty(nameof(MapSize), value); }
		}

		public MapSize GetMapSize()
		{
			MapSize currentValue = (MapSize)GetProperty(nameof(MapSize), typeof(MapSize));
			if (currentValue != null)
				return currentValue;

			if (currentValue == null)
			{
				currentValue = (MapSize)MapSize.Create();
				SetProperty(nameof(MapSize), currentValue);
			}

			return currentValue;
		}

		/// <summary>
		/// The four margins are read through GetPropertyRDLSize instead of a cast on GetProperty,
		/// so turning the stored value into an RDLSize is left to that base helper.
		/// </summary>
		public RDLSize LeftMargin
		{
			get { return GetPropertyRDLSize(nameof(LeftMargin), typeof(RDLSize)); }
			set { SetProperty(nameof(LeftMargin), value); }
		}

		public RDLSize RightMargin
		{
			get { return GetPropertyRDLSize(nameof(RightMargin), typeof(RDLSize)); }
			set { SetProperty(nameof(RightMargin), value); }
		}

		public RDLSize TopMargin
		{
			get { return GetPropertyRDLSize(nameof(TopMargin), typeof(RDLSize)); }
			set { SetProperty(nameof(TopMargin), value); }
		}

		public RDLSize BottomMargin
		{
			get { return GetPropertyRDLSize(nameof(BottomMargin), typeof(RDLSize)); }
			set { SetProperty(nameof(BottomMargin), value); }
		}

		/// <summary>
		/// The cast unboxes, so GetProperty must return a boxed int here; a null result throws
		/// NullReferenceException instead of giving 0.
		/// </summary>
		public int ZIndex
		{
			get { return (int)GetProperty(nameof(ZIndex), typeof(int)); }
			set { SetProperty(nameof(ZIndex), value); }
		}

		#endregion
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MapDockableSubItem : MapSubItem
	{
		/// <summary>
		/// Each subclass redeclares XmlName and Create, which hides the base members; calling
		/// MapSubItem.Create() still yields a MapSubItem element, not one of the subclass elements.
		/// </summary>
		public static readonly XName XmlName = nsRDL + "MapDockableSubItem";

		public MapDockableSubItem(XElement ele) : base(ele)
		{
		}

		public static implicit operator MapDockableSubItem(XElement x)
		{
			return (MapDockableSubItem)ReportFactory.Create(x, typeof(MapDockableSubItem));
		}

		public static implicit operator XElement(MapDockableSubItem x)
		{
			return x.XEle;
		}

		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		#region Properties

		/// <summary>
		/// Unboxing cast: GetProperty must return a boxed value of this enum type, and a null
		/// result throws.
		/// </summary>
		public PositionEnum Position
		{
			get { return (PositionEnum)GetProperty(nameof(Position), typeof(PositionEnum)); }
			set { SetProperty(nameof(Position), value); }
		}

		/// <summary>
		/// These bool getters unbox as well, so they need a boxed bool from GetProperty; a null
		/// result throws rather than reading as false.
		/// </summary>
		public bool DockOutsideViewport
		{
			get { return (bool)GetProperty(nameof(DockOutsideViewport), typeof(bool)); }
			set { SetProperty(nameof(DockOutsideViewport), value); }
		}

		public bool Hidden
		{
			get { return (bool)GetProperty(nameof(Hidden), typeof(bool)); }
			set { SetProperty(nameof(Hidden), value); }
		}

		public ActionInfo ActionInfo
		{
			get { return (ActionInfo)GetProperty(nameof(ActionInfo), typeof(ActionInfo)); }
			set { SetProperty(nameof(ActionInfo), value); }
		}

		/// <summary>
		/// Same create-on-miss pattern as GetStyle, here for the action child.
		/// </summary>
		public ActionInfo GetActionInfo()
		{
			ActionInfo currentValue = (ActionInfo)GetProperty(nameof(ActionInfo), typeof(ActionInfo));
			if (currentValue != null)
				return currentValue;

			if (currentValue == null)
			{
				currentValue = (ActionInfo)ActionInfo.Create();
				SetProperty(nameof(ActionInfo), currentValue);
			}

			return currentValue;
		}

		/// <summary>
		/// This is a reference cast, so a null from GetProperty comes through as a null ToolTip
		/// without an error.
		/// </summary>
		public string ToolTip
		{
			get { return (string)GetProperty(nameof(ToolTip), typeof(string)); }
			set { SetProperty(nameof(ToolTip), value); }
		}

		#endregion

		#region Enums

		/// <summary>
		/// Members take the values 0 to 11 in declaration order, so TopCenter is 0 and
		/// default(PositionEnum) is TopCenter; inserting or moving a member renumbers every member
		/// after it.
		/// </summary>
		public enum PositionEnum
		{
			TopCenter,
			TopLeft,
			TopRight,
			LeftTop,
			LeftCenter,
			LeftBottom,
			RightTop,
			RightCenter,
			RightBottom,
			BottomRight,
			BottomCenter,
			BottomLeft,
		}

		#endregion
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MapViewport : MapSubItem
	{
		public static readonly XName XmlName = nsRDL + "MapViewport";

		public MapViewport(XElement ele) : base(ele)
		{
		}

		public static implicit operator MapViewport(XElement x)
		{
			return (MapViewport)ReportFactory.Create(x, typeof(MapViewport));
		}

		public static implicit operator XElement(MapViewport x)
		{
			return x.XEle;
		}

		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		#region Properties

		public MapCoordinateSystemEnum MapCoordinateSystem
		{
			get { return (MapCoordinateSystemEnum)GetProperty(nameof(MapCoordinateSystem), typeof(MapCoordinateSystemEnum)); }
			set { SetProperty(nameof(MapCoordinateSystem), value); }
		}

		public MapProjectionEnum MapProjection
		{
			get { return (MapProjectionEnum)GetProperty(nameof(MapProjection), typeof(MapProjectionEnum)); }
			set { SetProperty(nameof(MapProjection), value); }
		}

		/// <summary>
		/// The float getters here and below unbox. GetProperty must return a boxed float, because a
		/// boxed double throws InvalidCastException and a null throws NullReferenceException.
		/// </summary>
		public float ProjectionCenterX
		{
			get { return (float)GetProperty(nameof(ProjectionCenterX), typeof(float)); }
			set { SetProperty(nameof(ProjectionCenterX), value); }
		}

		public float ProjectionCenterY
		{
			get { return (float)GetProperty(nameof(ProjectionCenterY), typeof(float)); }
			set { SetProperty(nameof(ProjectionCenterY), value); }
		}

		public MapLimits MapLimits
		{
			get { return (MapLimits)GetProperty(nameof(MapLimits), typeof(MapLimits)); }
			set { SetProperty(nameof(MapLimits), value); }
		}

		public MapLimits GetMapLimits()
		{
			MapLimits currentValue = (MapLimits)GetProperty(nameof(MapLimits), typeof(MapLimits));
			if (currentValue != null)
				return currentValue;

			if (currentValue == null)
			{
				// The cast runs MapLimits' own implicit operator. The new, empty MapLimits element
				// therefore passes through ReportFactory.Create with typeof(MapLimits) before it
				// is handed to SetProperty and returned.
				currentValue = (MapLimits)MapLimits.Create();
				SetProperty(nameof(MapLimits), currentValue);
			}

			return currentValue;
		}

		public float MaximumZoom
		{
			get { return (float)GetProperty(nameof(MaximumZoom), typeof(float)); }
			set { SetProperty(nameof(MaximumZoom), value); }
		}

		public float MinimumZoom
		{
			get { return (float)GetProperty(nameof(MinimumZoom), typeof(float)); }
			set { SetProperty(nameof(MinimumZoom), value); }
		}

		public MapView MapView
		{
			get { return (MapView)GetProperty(nameof(MapView), typeof(MapView)); }
			set { SetProperty(nameof(MapView), value); }
		}

		/// <summary>
		/// On a miss this creates an element named MapView, never a MapCustomView or a
		/// MapDataBoundView; to use one of those, build it and assign it through the MapView
		/// setter.
		/// </summary>
		public MapView GetMapView()
		{
			MapView currentValue = (MapView)GetProperty(nameof(MapView), typeof(MapView));
			if (currentValue != null)
				return currentValue;

			if (currentValue == null)
			{
				currentValue = (MapView)MapView.Create();
				SetProperty(nameof(MapView), currentValue);
			}

			return currentValue;
		}

		public RDLSize ContentMargin
		{
			get { return GetPropertyRDLSize(nameof(ContentMargin), typeof(RDLSize)); }
			set { SetProperty(nameof(ContentMargin), value); }
		}

		public MapMeridians MapMeridians
		{
			get { return (MapMeridians)GetProperty(nameof(MapMeridians), typeof(MapMeridians)); }
			set { SetProperty(nameof(MapMeridians), value); }
		}

		public MapMeridians GetMapMeridians()
		{
			MapMeridians currentValue = (MapMeridians)GetProperty(nameof(MapMeridians), typeof(MapMeridians));
			if (currentValue != null)
				return currentValue;

			if (currentValue == null)
			{
				currentValue = (MapMeridians)MapMeridians.Create();
				SetProperty(nameof(MapMeridians), currentValue);
			}

			return currentValue;
		}

		public MapParallels MapParallels
		{
			get { return (MapParallels)GetProperty(nameof(MapParallels), typeof(MapParallels)); }
			set { SetProperty(nameof(MapParallels), value); }
		}

		public MapParallels GetMapParallels()
		{
			MapParallels currentValue = (MapParallels)GetProperty(nameof(MapParallels), typeof(MapParallels));
			if (currentValue != null)
				return currentValue;

			if (currentValue == null)
			{
				currentValue = (MapParallels)MapParallels.Create();
				SetProperty(nameof(MapParallels), currentValue);
			}

			return currentValue;
		}

		public bool GridUnderContent
		{
			get { return (bool)GetProperty(nameof(GridUnderContent), typeof(bool)); }
			set { SetProperty(nameof(GridUnderContent), value); }
		}

		public float SimplificationResolution
		{
			get { return (float)GetProperty(nameof(SimplificationResolution), typeof(float)); }
			set { SetProperty(nameof(SimplificationResolution), value); }
		}

		#endregion

		#region Enums

		/// <summary>
		/// Planar is 0 and Geographic is 1 by declaration order, which makes Planar the default
		/// value of this enum.
		/// </summary>
		public enum MapCoordinateSystemEnum
		{
			Planar,
			Geographic,
		}

		/// <summary>
		/// Values run from 0 to 8 in declaration order; Equirectangular is 0 and is therefore
		/// default(MapProjectionEnum).
		/// </summary>
		public enum MapProjectionEnum
		{
			Equirectangular,
			Mercator,
			Robinson,
			Fahey,
			Eckert1,
			Eckert3,
			HammerAitoff,
			Wagner3,
			Bonne,
		}

		#endregion
	}

	/// <summary>
	/// Each bound is a separate property with its own GetProperty and SetProperty call, so setting
	/// MinimumX leaves the other three bounds as they were.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MapLimits : ReportBase
	{
		public static readonly XName XmlName = nsRDL + "MapLimits";

		public MapLimits(XElement ele) : base(ele)
		{
		}

		public static implicit operator MapLimits(XElement x)
		{
			return (MapLimits)ReportFactory.Create(x, typeof(MapLimits));
		}

		public static implicit operator XElement(MapLimits x)
		{
			return x.XEle;
		}

		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		#region Properties

		public float MinimumX
		{
			get { return (float)GetProperty(nameof(MinimumX), typeof(float)); }
			set { SetProperty(nameof(MinimumX), value); }
		}

		public float MinimumY
		{
			get { return (float)GetProperty(nameof(MinimumY), typeof(float)); }
			set { SetProperty(nameof(MinimumY), value); }
		}

		public float MaximumX
		{
			get { return (float)GetProperty(nameof(MaximumX), typeof(float)); }
			set { SetProperty(nameof(MaximumX), value); }
		}

		public float MaximumY
		{
			get { return (float)GetProperty(nameof(MaximumY), typeof(float)); }
			set { SetProperty(nameof(MaximumY), value); }
		}

		#endregion
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MapView : ReportBase
	{
		public static readonly XName XmlName = nsRDL + "MapView";

		public MapView(XElement ele) : base(ele)
		{
		}

		public static implicit operator MapView(XElement x)
		{
			return (MapView)ReportFactory.Create(x, typeof(MapView));
		}

		public static implicit operator XElement(MapView x)
		{
			return x.XEle;
		}

		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		#region Properties

		public float Zoom
		{
			get { return (float)GetProperty(nameof(Zoom), typeof(float)); }
			set { SetProperty(nameof(Zoom), value); }
		}

		#endregion
	}

	/// <summary>
	/// Adds a center point to the Zoom it inherits from MapView.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MapCustomView : MapView
	{
		public static readonly XName XmlName = nsRDL + "MapCustomView";

		public MapCustomView(XElement ele) : base(ele)
		{
		}

		public static implicit operator MapCustomView(XElement x)
		{
			return (MapCustomView)ReportFactory.Create(x, typeof(MapCustomView));
		}

		public static implicit operator XElement(MapCustomView x)
		{
			return x.XEle;
		}

		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		#region Properties

		public float CenterX
		{
			get { return (float)GetProperty(nameof(CenterX), typeof(float)); }
			set { SetProperty(nameof(CenterX), value); }
		}

		public float CenterY
		{
			get { return (float)GetProperty(nameof(CenterY), typeof(float)); }
			set { SetProperty(nameof(CenterY), value); }
		}

		#endregion
	}

	/// <summary>
	/// Derives from ReportBase, not MapView, so it has no Zoom and cannot be assigned to the
	/// MapView property of MapViewport.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MapElementView : ReportBase
	{
		public static readonly XName XmlName = nsRDL + "MapElementView";

		public MapElementView(XElement ele) : base(ele)
		{
		}

		public static implicit operator MapElementView(XElement x)
		{
			return (MapElementView)ReportFactory.Create(x, typeof(MapElementView));
		}

		public static implicit operator XElement(MapElementView x)
		{
			return x.XEle;
		}

		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		#region Properties

		public string LayerName
		{
			get { return (string)GetProperty(nameof(LayerName), typeof(string)); }
			set { SetProperty(nameof(LayerName), value); }
		}

		public MapBindingFieldPairs MapBindingFieldPairs
		{
			get { return (MapBindingFieldPairs)GetProperty(nameof(MapBindingFieldPairs), typeof(MapBindingFieldPairs)); }
			set { SetProperty(nameof(MapBindingFieldPairs), value); }
		}

		public MapBindingFieldPairs GetMapBindingFieldPairs()
		{
			MapBindingFieldPairs currentValue = (MapBindingFieldPairs)GetProperty(nameof(MapBindingFieldPairs), typeof(MapBindingFieldPairs));
			if (currentValue != null)
				return currentValue;

			if (currentValue == null)
			{
				currentValue = (MapBindingFieldPairs)MapBindingFieldPairs.Create();
				SetProperty(nameof(MapBindingFieldPairs), currentValue);
			}

			return currentValue;
		}

		#endregion
	}

	/// <summary>
	/// Adds no properties; it differs from MapView only in its element name and in the type its
	/// conversions request from ReportFactory.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MapDataBoundView : MapView
	{
		public static readonly XName XmlName = nsRDL + "MapDataBoundView";

		public MapDataBoundView(XElement ele) : base(ele)
		{
		}

		public static implicit operator MapDataBoundView(XElement x)
		{
			return (MapDataBoundView)ReportFactory.Create(x, typeof(MapDataBoundView));
		}

		public static implicit operator XElement(MapDataBoundView x)
		{
			return x.XEle;
		}

		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

	/// <summary>
	/// Inherits position, docking, visibility, action and tooltip from MapDockableSubItem, and
	/// style, location, size, margins and z-order from MapSubItem; it adds only the two scale
	/// colors.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MapDistanceScale : MapDockableSubItem
	{
		public static readonly XName XmlName = nsRDL + "MapDistanceScale";

		public MapDistanceScale(XElement ele) : base(ele)
		{
		}

		public static implicit operator MapDistanceScale(XElement x)
		{
			return (MapDistanceScale)ReportFactory.Create(x, typeof(MapDistanceScale));
		}

		public static implicit operator XElement(MapDistanceScale x)
		{
			return x.XEle;
		}

		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		#region Properties

		/// <summary>
		/// RDLColor is read with a plain cast on GetProperty, unlike the margins, which go through
		/// the RDLSize helper.
		/// </summary>
		public RDLColor ScaleColor
		{
			get { return (RDLColor)GetProperty(nameof(ScaleColor), typeof(RDLColor)); }
			set { SetProperty(nameof(ScaleColor), value); }
		}

		public RDLColor ScaleBorderColor
		{
			get { return (RDLColor)GetProperty(nameof(ScaleBorderColor), typeof(RDLColor)); }
			set { SetProperty(nameof(ScaleBorderColor), value); }
		}

		#endregion
	}
}

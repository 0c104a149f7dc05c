using System;
using System.ComponentModel;
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// Wrapper over a MapPolygonLayer element. Each child is reachable two ways: the property
	/// returns null when the child is missing, and the Get method creates it.
	/// </summary>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class MapPolygonLayer : MapVectorLayer
	{
		/// <summary>
		/// Hides the base XmlName so Create and the factory use the element name of this layer
		/// type.
		/// </summary>
		public new static readonly XName XmlName = ReportBase.nsRDL + "MapPolygonLayer";

		public MapPolygonLayer( XElement ele ) : base( ele )
		{
		}

		/// <summary>
		/// Convert an XML fragment to a matching .NET object. Called for implicit casts to a .NET object.
		/// </summary>
		/// <param name="x"> An XML node fragment matching the schema element, type, etc.</param>
		/// <returns>A .NET object matching the .NET type.</returns>
		public static implicit operator MapPolygonLayer( XElement x )
		{
			// Goes through ReportFactory rather than the constructor, so every cast from an
			// XElement builds the wrapper the same way.
			return (MapPolygonLayer)ReportFactory.Create( x, typeof( MapPolygonLayer ) );
		}

		/// <summary>
		/// Allows implicit cast to an XElement for the object.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static implicit operator XElement( MapPolygonLayer x )
		{
			// Returns the wrapped element itself, so changes to the result show up in the wrapper.
			return x.XEle;
		}

		/// <summary>
		/// Create a MapPolygonLayer object from nothing. Usually used for auto code gen and doesn't make much sense for this class.
		/// </summary>
		/// <returns></returns>
		public static XElement Create()
		{
			// Returns a bare element with no children; properties on a wrapper of it return null
			// until set.
			return new XElement( XmlName );
		}

		public MapPolygonTemplate MapPolygonTemplate
		{
			get
			{
				return (MapPolygonTemplate)GetProperty( "MapPolygonTemplate", typeof( MapPolygonTemplate ) );
			}

			set
			{
				SetProperty<MapPolygonTemplate>( "MapPolygonTemplate", value );
			}
		}

		/// <summary>
		/// Returns the MapPolygonTemplate child, adding an empty one first if the layer has none.
		/// Unlike the property getter, which returns null for a missing child, this call always
		/// changes the document when the child is absent.
		/// </summary>
		public MapPolygonTemplate GetMapPolygonTemplate()
		{
			MapPolygonTemplate oRes = (MapPolygonTemplate)GetProperty( "MapPolygonTemplate", typeof( MapPolygonTemplate ) );
			if( oRes != null )
				return oRes;

			if( oRes == null )
			{
				// Inside this class the name MapPolygonTemplate denotes both the property and the
				// type; C# resolves the static Create call to the type, and the cast turns the new
				// XElement into a wrapper through the type's implicit operator.
				oRes = (MapPolygonTemplate)MapPolygonTemplate.Create();
				// The new element is stored before it is returned, so edits made on the returned
				// wrapper land in this layer's XML.
				SetProperty<MapPolygonTemplate>( "MapPolygonTemplate", oRes );
			}
			return oRes;
		}

		public MapPolygonRules MapPolygonRules
		{
			get
			{
				return (MapPolygonRules)GetProperty( "MapPolygonRules", typeof( MapPolygonRules ) );
			}

			set
			{
				SetProperty<MapPolygonRules>( "MapPolygonRules", value );
			}
		}

		/// <summary>
		/// Returns the MapPolygonRules child, adding an empty one when it is missing, so callers
		/// can edit rules without a null check.
		/// </summary>
		public MapPolygonRules GetMapPolygonRules()
		{
			MapPolygonRules oRes = (MapPolygonRules)GetProperty( "MapPolygonRules", typeof( MapPolygonRules ) );
			if( oRes != null )
				return oRes;

			if( oRes == null )
			{
				// The name resolves to the MapPolygonRules type here, not the property, so this
				// calls the static Create and never reads the current child.
				oRes = (MapPolygonRules)MapPolygonRules.Create();
				SetProperty<MapPolygonRules>( "MapPolygonRules", oRes );
			}
			return oRes;
		}

		public MapCenterPointTemplate MapCenterPointTemplate
		{
			get
			{
				return (MapCenterPointTemplate)GetProperty( "MapCenterPointTemplate", typeof( MapCenterPointTemplate ) );
			}

			set
			{
				SetProperty<MapCenterPointTemplate>( "MapCenterPointTemplate", value );
			}
		}

		/// <summary>
		/// Returns the MapCenterPointTemplate child, creating and attaching an empty one when it is
		/// missing.
		/// </summary>
		public MapCenterPointTemplate GetMapCenterPointTemplate()
		{
			MapCenterPointTemplate oRes = (MapCenterPointTemplate)GetProperty( "MapCenterPointTemplate", typeof( MapCenterPointTemplate ) );
			if( oRes != null )
				return oRes;

			if( oRes == null )
			{
				oRes = (MapCenterPointTemplate)MapCenterPointTemplate.Create();
				SetProperty<MapCenterPointTemplate>( "MapCenterPointTemplate", oRes );
			}
			return oRes;
		}


		public MapCenterPointRules MapCenterPointRules
		{
			get
			{
				return (MapCenterPointRules)GetProperty( "MapCenterPointRules", typeof( MapCenterPointRules ) );
			}

			set
			{
				SetProperty<MapCenterPointRules>( "MapCenterPointRules", value );
			}
		}

		/// <summary>
		/// Returns the MapCenterPointRules child, creating and attaching an empty one when it is
		/// missing.
		/// </summary>
		public MapCenterPointRules GetMapCenterPointRules()
		{
			MapCenterPointRules oRes = (MapCenterPointRules)GetProperty( "MapCenterPointRules", typeof( MapCenterPointRules ) );
			if( oRes != null )
				return oRes;

			if( oRes == null )
			{
				oRes = (MapCenterPointRules)MapCenterPointRules.Create();
				SetProperty<MapCenterPointRules>( "MapCenterPointRules", oRes );
			}
			return oRes;
		}

		public MapPolygons MapPolygons
		{
			get
			{
				return (MapPolygons)GetProperty( "MapPolygons", typeof( MapPolygons ) );
			}

			set
			{
				SetProperty<MapPolygons>( "MapPolygons", value );
			}
		}

		/// <summary>
		/// Returns the MapPolygons collection, creating and attaching an empty one when it is
		/// missing, so polygons can be added to a layer that had none.
		/// </summary>
		public MapPolygons GetMapPolygons()
		{
			MapPolygons oRes = (MapPolygons)GetProperty( "MapPolygons", typeof( MapPolygons ) );
			if( oRes != null )
				return oRes;

			if( oRes == null )
			{
				oRes = (MapPolygons)MapPolygons.Create();
				SetProperty<MapPolygons>( "MapPolygons", oRes );
			}
			return oRes;
		}


	}
	/// <summary>
	/// Wrapper over a MapPointLayer element, with the same null-returning properties and creating
	/// Get methods as the polygon layer.
	/// </summary>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class MapPointLayer : MapVectorLayer
	{
		public new static readonly XName XmlName = ReportBase.nsRDL + "MapPointLayer";

		public MapPointLayer( XElement ele ) : base( ele )
		{
		}

		/// <summary>
		/// Convert an XML fragment to a matching .NET object. Called for implicit casts to a .NET object.
		/// </summary>
		/// <param name="x"> An XML node fragment matching the schema element, type, etc.</param>
		/// <returns>A .NET object matching the .NET type.</returns>
		public static implicit operator MapPointLayer( XElement x )
		{
			return (MapPointLayer)ReportFactory.Create( x, typeof( MapPointLayer ) );
		}

		/// <summary>
		/// Allows implicit cast to an XElement for the object.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static implicit operator XElement( MapPointLayer x )
		{
			return x.XEle;
		}

		/// <summary>
		/// Create a MapPointLayer object from nothing. Usually used for auto code gen and doesn't make much sense for this class.
		/// </summary>
		/// <returns></returns>
		public static XElement Create()
		{
			return new XElement( XmlName );
		}

		public MapPointTemplate MapPointTemplate
		{
			get
			{
				return (MapPointTemplate)GetProperty( "MapPointTemplate", typeof( MapPointTemplate ) );
			}

			set
			{
				SetProperty<MapPointTemplate>( "MapPointTemplate", value );
			}
		}

		/// <summary>
		/// Returns the MapPointTemplate child, creating and attaching an empty one when it is
		/// missing.
		/// </summary>
		public MapPointTemplate GetMapPointTemplate()
		{
			MapPointTemplate oRes = (MapPointTemplate)GetProperty( "MapPointTemplate", typeof( MapPointTemplate ) );
			if( oRes != null )
				return oRes;

			if( oRes == null )
			{
				oRes = (MapPointTemplate)MapPointTemplate.Create();
				SetProperty<MapPointTemplate>( "MapPointTemplate", oRes );
			}
			return oRes;
		}

		public MapPointRules MapPointRules
		{
			get
			{
				return (MapPointRules)GetProperty( "MapPointRules", typeof( MapPointRules ) );
			}

			set
			{
				SetProperty<MapPointRules>( "MapPointRules", value );
			}
		}

		/// <summary>
		/// Returns the MapPointRules child, creating and attaching an empty one when it is missing.
		/// </summary>
		public MapPointRules GetMapPointRules()
		{
			MapPointRules oRes = (MapPointRules)GetProperty( "MapPointRules", typeof( MapPointRules ) );
			if( oRes != null )
				return oRes;

			if( oRes == null )
			{
				oRes = (MapPointRules)MapPointRules.Create();
				SetProperty<MapPointRules>( "MapPointRules", oRes );
			}
			return oRes;
		}

		public MapPoints MapPoints
		{
			get
			{
				return (MapPoints)GetProperty( "MapPoints", typeof( MapPoints ) );
			}

			set
			{
				SetProperty<MapPoints>( "MapPoints", value );
			}
		}

		/// <summary>
		/// Returns the MapPoints collection, creating and attaching an empty one when it is
		/// missing.
		/// </summary>
		public MapPoints GetMapPoints()
		{
			MapPoints oRes = (MapPoints)GetProperty( "MapPoints", typeof( MapPoints ) );
			if( oRes != null )
				return oRes;

			if( oRes == null )
			{
				oRes = (MapPoints)MapPoints.Create();
				SetProperty<MapPoints>( "MapPoints", oRes );
			}
			return oRes;
		}


	}
	/// <summary>
	/// Wrapper over a MapLineLayer element, with the same null-returning properties and creating
	/// Get methods as the polygon layer.
	/// </summary>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class MapLineLayer : MapVectorLayer
	{
		public new static readonly XName XmlName = ReportBase.nsRDL + "MapLineLayer";

		public MapLineLayer( XElement ele ) : base( ele )
		{
		}

		/// <summary>
		/// Convert an XML fragment to a matching .NET object. Called for implicit casts to a .NET object.
		/// </summary>
		/// <param name="x"> An XML node fragment matching the schema element, type, etc.</param>
		/// <returns>A .NET object matching the .NET type.</returns>
		public static implicit operator MapLineLayer( XElement x )
		{
			return (MapLineLayer)ReportFactory.Create( x, typeof( MapLineLayer ) );
		}

		/// <summary>
		/// Allows implicit cast to an XElement for the object.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static implicit operator XElement( MapLineLayer x )
		{
			return x.XEle;
		}

		/// <summary>
		/// Create a MapLineLayer object from nothing. Usually used for auto code gen and doesn't make much sense for this class.
		/// </summary>
		/// <returns></returns>
		public static XElement Create()
		{
			return new XElement( XmlName );
		}

		public MapLineTemplate MapLineTemplate
		{
			get
			{
				return (MapLineTemplate)GetProperty( "MapLineTemplate", typeof( MapLineTemplate ) );
			}

			set
			{
				SetProperty<MapLineTemplate>( "MapLineTemplate", value );
			}
		}

		/// <summary>
		/// Returns the MapLineTemplate child, creating and attaching an empty one when it is
		/// missing.
		/// </summary>
		public MapLineTemplate GetMapLineTemplate()
		{
			MapLineTemplate oRes = (MapLineTemplate)GetProperty( "MapLineTemplate", typeof( MapLineTemplate ) );
			if( oRes != null )
				return oRes;

			if( oRes == null )
			{
				oRes = (MapLineTemplate)MapLineTemplate.Create();
				SetProperty<MapLineTemplate>( "MapLineTemplate", oRes );
			}
			return oRes;
		}

		public MapLineRules MapLineRules
		{
			get
			{
				return (MapLineRules)GetProperty( "MapLineRules", typeof( MapLineRules ) );
			}

			set
			{
				SetProperty<MapLineRules>( "MapLineRules", value );
			}
		}

		/// <summary>
		/// Returns the MapLineRules child, creating and attaching an empty one when it is missing.
		/// </summary>
		public MapLineRules GetMapLineRules()
		{
			MapLineRules oRes = (MapLineRules)GetProperty( "MapLineRules", typeof( MapLineRules ) );
			if( oRes != null )
				return oRes;

			if( oRes == null )
			{
				oRes = (MapLineRules)MapLineRules.Create();
				SetProperty<MapLineRules>( "MapLineRules", oRes );
			}
			return oRes;
		}

		public MapLines MapLines
		{
			get
			{
				return (MapLines)GetProperty( "MapLines", typeof( MapLines ) );
			}

			set
			{
				SetProperty<MapLines>( "MapLines", value );
			}
		}

		/// <summary>
		/// Returns the MapLines collection, creating and attaching an empty one when it is missing.
		/// </summary>
		public MapLines GetMapLines()
		{
			MapLines oRes = (MapLines)GetProperty( "MapLines", typeof( MapLines ) );
			if( oRes != null )
				return oRes;

			if( oRes == null )
			{
				oRes = (MapLines)MapLines.Create();
				SetProperty<MapLines>( "MapLines", oRes );
			}
			return oRes;
		}


	}
	/// <summary>
	/// Base wrapper for the spatial data sources of a layer; shapefile, data set and region sources
	/// derive from it.
	/// </summary>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class MapSpatialData : ReportBase
	{
		public new static readonly XName XmlName = ReportBase.nsRDL + "MapSpatialData";

		public MapSpatialData( XElement ele ) : base( ele )
		{
		}

		/// <summary>
		/// Convert an XML fragment to a matching .NET object. Called for implicit casts to a .NET object.
		/// </summary>
		/// <param name="x"> An XML node fragment matching the schema element, type, etc.</param>
		/// <returns>A .NET object matching the .NET type.</returns>
		public static implicit operator MapSpatialData( XElement x )
		{
			return (MapSpatialData)ReportFactory.Create( x, typeof( MapSpatialData ) );
		}

		/// <summary>
		/// Allows implicit cast to an XElement for the object.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static implicit operator XElement( MapSpatialData x )
		{
			return x.XEle;
		}

		/// <summary>
		/// Create a MapSpatialData object from nothing. Usually used for auto code gen and doesn't make much sense for this class.
		/// </summary>
		/// <returns></returns>
		public static XElement Create()
		{
			return new XElement( XmlName );
		}


	}
	/// <summary>
	/// Spatial source read from a shapefile named by Source, with an optional list of field names.
	/// </summary>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class MapShapefile : MapSpatialData
	{
		public new static readonly XName XmlName = ReportBase.nsRDL + "MapShapefile";

		public MapShapefile( XElement ele ) : base( ele )
		{
		}

		/// <summary>
		/// Convert an XML fragment to a matching .NET object. Called for implicit casts to a .NET object.
		/// </summary>
		/// <param name="x"> An XML node fragment matching the schema element, type, etc.</param>
		/// <returns>A .NET object matching the .NET type.</returns>
		public static implicit operator MapShapefile( XElement x )
		{
			return (MapShapefile)ReportFactory.Create( x, typeof( MapShapefile ) );
		}

		/// <summary>
		/// Allows implicit cast to an XElement for the object.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static implicit operator XElement( MapShapefile x )
		{
			return x.XEle;
		}

		/// <summary>
		/// Create a MapShapefile object from nothing. Usually used for auto code gen and doesn't make much sense for this class.
		/// </summary>
		/// <returns></returns>
		public static XElement Create()
		{
			return new XElement( XmlName );
		}

		public string Source
		{
			get
			{
				return (string)GetProperty( "Source", typeof( string ) );
			}

			set
			{
				SetProperty( "Source", value );
			}
		}

		public MapFieldNames MapFieldNames
		{
			get
			{
				return (MapFieldNames)GetProperty( "MapFieldNames", typeof( MapFieldNames ) );
			}

			set
			{
				SetProperty<MapFieldNames>( "MapFieldNames", value );
			}
		}

		/// <summary>
		/// Returns the MapFieldNames list of this shapefile, creating and attaching an empty one
		/// when it is missing.
		/// </summary>
		public MapFieldNames GetMapFieldNames()
		{
			MapFieldNames oRes = (MapFieldNames)GetProperty( "MapFieldNames", typeof( MapFieldNames ) );
			if( oRes != null )
				return oRes;

			if( oRes == null )
			{
				oRes = (MapFieldNames)MapFieldNames.Create();
				SetProperty<MapFieldNames>( "MapFieldNames", oRes );
			}
			return oRes;
		}


	}
	/// <summary>
	/// Spatial source taken from a report data set: DataSetName names the set and SpatialField
	/// names the column holding the shapes.
	/// </summary>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class MapSpatialDataSet : MapSpatialData
	{
		public new static readonly XName XmlName = ReportBase.nsRDL + "MapSpatialDataSet";

		public MapSpatialDataSet( XElement ele ) : base( ele )
		{
		}

		/// <summary>
		/// Convert an XML fragment to a matching .NET object. Called for implicit casts to a .NET object.
		/// </summary>
		/// <param name="x"> An XML node fragment matching the schema element, type, etc.</param>
		/// <returns>A .NET object matching the .NET type.</returns>
		public static implicit operator MapSpatialDataSet( XElement x )
		{
			return (MapSpatialDataSet)ReportFactory.Create( x, typeof( MapSpatialDataSet ) );
		}

		/// <summary>
		/// Allows implicit cast to an XElement for the object.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static implicit operator XElement( MapSpatialDataSet x )
		{
			return x.XEle;
		}

		/// <summary>
		/// Create a MapSpatialDataSet object from nothing. Usually used for auto code gen and doesn't make much sense for this class.
		/// </summary>
		/// <returns></returns>
		public static XElement Create()
		{
			return new XElement( XmlName );
		}

		public string DataSetName
		{
			get
			{
				return (string)GetProperty( "DataSetName", typeof( string ) );
			}

			set
			{
				SetProperty( "DataSetName", value );
			}
		}

		public string SpatialField
		{
			get
			{
				return (string)GetProperty( "SpatialField", typeof( string ) );
			}

			set
			{
				SetProperty( "SpatialField", value );
			}
		}

		public MapFieldNames MapFieldNames
		{
			get
			{
				return (MapFieldNames)GetProperty( "MapFieldNames", typeof( MapFieldNames ) );
			}

			set
			{
				SetProperty<MapFieldNames>( "MapFieldNames", value );
			}
		}

		/// <summary>
		/// Returns the MapFieldNames list of this data set source, creating and attaching an empty
		/// one when it is missing.
		/// </summary>
		public MapFieldNames GetMapFieldNames()
		{
			MapFieldNames oRes = (MapFieldNames)GetProperty( "MapFieldNames", typeof( MapFieldNames ) );
			if( oRes != null )
				return oRes;

			if( oRes == null )
			{
				oRes = (MapFieldNames)MapFieldNames.Create();
				SetProperty<MapFieldNames>( "MapFieldNames", oRes );
			}
			return oRes;
		}


	}
	/// <summary>
	/// Spatial source that takes its vector data from a data region.
	/// </summary>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class MapSpatialDataRegion : MapSpatialData
	{
		public new static readonly XName XmlName = ReportBase.nsRDL + "MapSpatialDataRegion";

		public MapSpatialDataRegion( XElement ele ) : base( ele )
		{
		}

		/// <summary>
		/// Convert an XML fragment to a matching .NET object. Called for implicit casts to a .NET object.
		/// </summary>
		/// <param name="x"> An XML node fragment matching the schema element, type, etc.</param>
		/// <returns>A .NET object matching the .NET type.</returns>
		public static implicit operator MapSpatialDataRegion( XElement x )
		{
			return (MapSpatialDataRegion)ReportFactory.Create( x, typeof( MapSpatialDataRegion ) );
		}

		/// <summary>
		/// Allows implicit cast to an XElement for the object.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static implicit operator XElement( MapSpatialDataRegion x )
		{
			return x.XEle;
		}

		/// <summary>
		/// Create a MapSpatialDataRegion object from nothing. Usually used for auto code gen and doesn't make much sense for this class.
		/// </summary>
		/// <returns></returns>
		public static XElement Create()
		{
			return new XElement( XmlName );
		}

		/// <summary>
		/// Typed as object here, while MapSpatialElement exposes a VectorData of type string; the
		/// value is passed to GetProperty and SetProperty as object.
		/// </summary>
		public object VectorData
		{
			get
			{
				return (object)GetProperty( "VectorData", typeof( object ) );
			}

			set
			{
				SetProperty<object>( "VectorData", value );
			}
		}


	}
	/// <summary>
	/// Base for a single polygon, point or line, holding its vector data and its field values.
	/// </summary>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class MapSpatialElement : ReportBase
	{
		public new static readonly XName XmlName = ReportBase.nsRDL + "MapSpatialElement";

		public MapSpatialElement( XElement ele ) : base( ele )
		{
		}

		/// <summary>
		/// Convert an XML fragment to a matching .NET object. Called for implicit casts to a .NET object.
		/// </summary>
		/// <param name="x"> An XML node fragment matching the schema element, type, etc.</param>
		/// <returns>A .NET object matching the .NET type.</returns>
		public static implicit operator MapSpatialElement( XElement x )
		{
			return (MapSpatialElement)ReportFactory.Create( x, typeof( MapSpatialElement ) );
		}

		/// <summary>
		/// Allows implicit cast to an XElement for the object.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static implicit operator XElement( MapSpatialElement x )
		{
			return x.XEle;
		}

		/// <summary>
		/// Create a MapSpatialElement object from nothing. Usually used for auto code gen and doesn't make much sense for this class.
		/// </summary>
		/// <returns></returns>
		public static XElement Create()
		{
			return new XElement( XmlName );
		}

		/// <summary>
		/// Vector data of a single spatial element, kept as the text of its VectorData child.
		/// </summary>
		public string VectorData
		{
			get
			{
				return (string)GetProperty( "VectorData", typeof( string ) );
			}

			set
			{
				SetProperty( "VectorData", value );
			}
		}

		public MapFields MapFields
		{
			get
			{
				return (MapFields)GetProperty( "MapFields", typeof( MapFields ) );
			}

			set
			{
				SetProperty<MapFields>( "MapFields", value );
			}
		}

		/// <summary>
		/// Returns the MapFields collection of this element, creating and attaching an empty one
		/// when it is missing.
		/// </summary>
		public MapFields GetMapFields()
		{
			MapFields oRes = (MapFields)GetProperty( "MapFields", typeof( MapFields ) );
			if( oRes != null )
				return oRes;

			if( oRes == null )
			{
				oRes = (MapFields)MapFields.Create();
				SetProperty<MapFields>( "MapFields", oRes );
			}
			return oRes;
		}


	}
	/// <summary>
	/// Collection of MapPolygon children; element handling comes from ReportCollection.
	/// </summary>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class MapPolygons : ReportCollection<MapPolygon>
	{
		public new static readonly XName XmlName = ReportBase.nsRDL + "MapPolygons";

		public MapPolygons( XElement ele ) : base( ele )
		{
		}

		/// <summary>
		/// Convert an XML fragment to a matching .NET object. Called for implicit casts to a .NET object.
		/// </summary>
		/// <param name="x"> An XML node fragment matching the schema element, type, etc.</param>
		/// <returns>A .NET object matching the .NET type.</returns>
		public static implicit operator MapPolygons( XElement x )
		{
			return (MapPolygons)ReportFactory.Create( x, typeof( MapPolygons ) );
		}

		/// <summary>
		/// Allows implicit cast to an XElement for the object.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static implicit operator XElement( MapPolygons x )
		{
			return x.XEle;
		}

		/// <summary>
		/// Create a MapPolygons object from nothing. Usually used for auto code gen and doesn't make much sense for this class.
		/// </summary>
		/// <returns></returns>
		public static XElement Create()
		{
			return new XElement( XmlName );
		}


	}
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class MapPolygon : MapSpatialElement
	{
		public new static readonly XName XmlName = ReportBase.nsRDL + "MapPolygon";

		public MapPolygon( XElement ele ) : base( ele )
		{
		}

		/// <summary>
		/// Convert an XML fragment to a matching .NET object. Called for implicit casts to a .NET object.
		/// </summary>
		/// <param name="x"> An XML node fragment matching the schema element, type, etc.</param>
		/// <returns>A .NET object matching the .NET type.</returns>
		public static implicit operator MapPolygon( XElement x )
		{
			return (MapPolygon)ReportFactory.Create( x, typeof( MapPolygon ) );
		}

		/// <summary>
		/// Allows implicit cast to an XElement for the object.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static implicit operator XElement( MapPolygon x )
		{
			return x.XEle;
		}

		/// <summary>
		/// Create a MapPolygon object from nothing. Usually used for auto code gen and doesn't make much sense for this class.
		/// </summary>
		/// <returns></returns>
		public static XElement Create()
		{
			return new XElement( XmlName );
		}

		/// <summary>
		/// Read and written as the text of the UseCustomPolygonTemplate child; the getter unboxes
		/// whatever GetProperty returns for typeof(bool).
		/// </summary>
		public bool UseCustomPolygonTemplate
		{
			get
			{
				return (bool)GetProperty( "UseCustomPolygonTemplate", typeof( bool ) );
			}

			set
			{
				SetProperty<bool>( "UseCustomPolygonTemplate", value );
			}
		}

		public MapPolygonTemplate MapPolygonTemplate
		{
			get
			{
				return (MapPolygonTemplate)GetProperty( "MapPolygonTemplate", typeof( MapPolygonTemplate ) );
			}

			set
			{
				SetProperty<MapPolygonTemplate>( "MapPolygonTemplate", value );
			}
		}

		/// <summary>
		/// Returns this polygon's own MapPolygonTemplate, creating and attaching an empty one when
		/// it is missing. Creating it does not set UseCustomPolygonTemplate.
		/// </summary>
		public MapPolygonTemplate GetMapPolygonTemplate()
		{
			MapPolygonTemplate oRes = (MapPolygonTemplate)GetProperty( "MapPolygonTemplate", typeof( MapPolygonTemplate ) );
			if( oRes != null )
				return oRes;

			if( oRes == null )
			{
				oRes = (MapPolygonTemplate)MapPolygonTemplate.Create();
				SetProperty<MapPolygonTemplate>( "MapPolygonTemplate", oRes );
			}
			return oRes;
		}

		public bool UseCustomCenterPointTemplate
		{
			get
			{
				return (bool)GetProperty( "UseCustomCenterPointTemplate", typeof( bool ) );
			}

			set
			{
				SetProperty<bool>( "UseCustomCenterPointTemplate", value );
			}
		}

		public MapCenterPointTemplate MapCenterPointTemplate
		{
			get
			{
				return (MapCenterPointTemplate)GetProperty( "MapCenterPointTemplate", typeof( MapCenterPointTemplate ) );
			}

			set
			{
				SetProperty<MapCenterPointTemplate>( "MapCenterPointTemplate", value );
			}
		}

		/// <summary>
		/// Returns this polygon's own MapCenterPointTemplate, creating and attaching an empty one
		/// when it is missing. Creating it does not set UseCustomCenterPointTemplate.
		/// </summary>
		public MapCenterPointTemplate GetMapCenterPointTemplate()
		{
			MapCenterPointTemplate oRes = (MapCenterPointTemplate)GetProperty( "MapCenterPointTemplate", typeof( MapCenterPointTemplate ) );
			if( oRes != null )
				return oRes;

			if( oRes == null )
			{
				oRes = (MapCenterPointTemplate)MapCenterPointTemplate.Create();
				SetProperty<MapCenterPointTemplate>( "MapCenterPointTemplate", oRes );
			}
			return oRes;
		}


	}
	/// <summary>
	/// Collection of MapPoint children; element handling comes from ReportCollection.
	/// </summary>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class MapPoints : ReportCollection<MapPoint>
	{
		public new static readonly XName XmlName = ReportBase.nsRDL + "MapPoints";

		public MapPoints( XElement ele ) : base( ele )
		{
		}

		/// <summary>
		/// Convert an XML fragment to a matching .NET object. Called for implicit casts to a .NET object.
		/// </summary>
		/// <param name="x"> An XML node fragment matching the schema element, type, etc.</param>
		/// <returns>A .NET object matching the .NET type.</returns>
		public static implicit operator MapPoints( XElement x )
		{
			return (MapPoints)ReportFactory.Create( x, typeof( MapPoints ) );
		}

		/// <summary>
		/// Allows implicit cast to an XElement for the object.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static implicit operator XElement( MapPoints x )
		{
			return x.XEle;
		}

		/// <summary>
		/// Create a MapPoints object from nothing. Usually used for auto code gen and doesn't make much sense for this class.
		/// </summary>
		/// <returns></returns>
		public static XElement Create()
		{
			return new XElement( XmlName );
		}


	}
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class MapPoint : MapSpatialElement
	{
		public new static readonly XName XmlName = ReportBase.nsRDL + "MapPoint";

		public MapPoint( XElement ele ) : base( ele )
		{
		}

		/// <summary>
		/// Convert an XML fragment to a matching .NET object. Called for implicit casts to a .NET object.
		/// </summary>
		/// <param name="x"> An XML node fragment matching the schema element, type, etc.</param>
		/// <returns>A .NET object matching the .NET type.</returns>
		public static implicit operator MapPoint( XElement x )
		{
			return (MapPoint)ReportFactory.Create( x, typeof( MapPoint ) );
		}

		/// <summary>
		/// Allows implicit cast to an XElement for the object.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static implicit operator XElement( MapPoint x )
		{
			return x.XEle;
		}

		/// <summary>
		/// Create a MapPoint object from nothing. Usually used for auto code gen and doesn't make much sense for this class.
		/// </summary>
		/// <returns></returns>
		public static XElement Create()
		{
			return new XElement( XmlName );
		}

		/// <summary>
		/// Read and written as the text of the UseCustomPointTemplate child; the getter unboxes
		/// whatever GetProperty returns for typeof(bool).
		/// </summary>
		public bool UseCustomPointTemplate
		{
			get
			{
				return (bool)GetProperty( "UseCustomPointTemplate", typeof( bool ) );
			}

			set
			{
				SetProperty<bool>( "UseCustomPointTemplate", value );
			}
		}

		public MapPointTemplate MapPointTemplate
		{
			get
			{
				return (MapPointTemplate)GetProperty( "MapPointTemplate", typeof( MapPointTemplate ) );
			}

			set
			{
				SetProperty<MapPointTemplate>( "MapPointTemplate", value );
			}
		}

		/// <summary>
		/// Returns this point's own MapPointTemplate, creating and attaching an empty one when it
		/// is missing. Creating it does not set UseCustomPointTemplate.
		/// </summary>
		public MapPointTemplate GetMapPointTemplate()
		{
			MapPointTemplate oRes = (MapPointTemplate)GetProperty( "MapPointTemplate", typeof( MapPointTemplate ) );
			if( oRes != null )
				return oRes;

			if( oRes == null )
			{
				oRes = (MapPointTemplate)MapPointTemplate.Create();
				SetProperty<MapPointTemplate>( "MapPointTemplate", oRes );
			}
			return oRes;
		}


	}
	/// <summary>
	/// Collection of MapLine children; element handling comes from ReportCollection.
	/// </summary>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class MapLines : ReportCollection<MapLine>
	{
		public new static readonly XName XmlName = ReportBase.nsRDL + "MapLines";

		public MapLines( XElement ele ) : base( ele )
		{
		}

		/// <summary>
		/// Convert an XML fragment to a matching .NET object. Called for implicit casts to a .NET object.
		/// </summary>
		/// <param name="x"> An XML node fragment matching the schema element, type, etc.</param>
		/// <returns>A .NET object matching the .NET type.</returns>
		public static implicit operator MapLines( XElement x )
		{
			return (MapLines)ReportFactory.Create( x, typeof( MapLines ) );
		}

		/// <summary>
		/// Allows implicit cast to an XElement for the object.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static implicit operator XElement( MapLines x )
		{
			return x.XEle;
		}

		/// <summary>
		/// Create a MapLines object from nothing. Usually used for auto code gen and doesn't make much sense for this class.
		/// </summary>
		/// <returns></returns>
		public static XElement Create()
		{
			return new XElement( XmlName );
		}


	}
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class MapLine : MapSpatialElement
	{
		public new static readonly XName XmlName = ReportBase.nsRDL + "MapLine";

		public MapLine( XElement ele ) : base( ele )
		{
		}

		/// <summary>
		/// Convert an XML fragment to a matching .NET object. Called for implicit casts to a .NET object.
		/// </summary>
		/// <param name="x"> An XML node fragment matching the schema element, type, etc.</param>
		/// <returns>A .NET object matching the .NET type.</returns>
		public static implicit operator MapLine( XElement x )
		{
			return (MapLine)ReportFactory.Create( x, typeof( MapLine ) );
		}

		/// <summary>
		/// Allows implicit cast to an XElement for the object.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static implicit operator XElement( MapLine x )
		{
			return x.XEle;
		}

		/// <summary>
		/// Create a MapLine object from nothing. Usually used for auto code gen and doesn't make much sense for this class.
		/// </summary>
		/// <returns></returns>
		public static XElement Create()
		{
			return new XElement( XmlName );
		}

		/// <summary>
		/// Read and written as the text of the UseCustomLineTemplate child; the getter unboxes
		/// whatever GetProperty returns for typeof(bool).
		/// </summary>
		public bool UseCustomLineTemplate
		{
			get
			{
				return (bool)GetProperty( "UseCustomLineTemplate", typeof( bool ) );
			}

			set
			{
				SetProperty<bool>( "UseCustomLineTemplate", value );
			}
		}

		public MapLineTemplate MapLineTemplate
		{
			get
			{
				return (MapLineTemplate)GetProperty( "MapLineTemplate", typeof( MapLineTemplate ) );
			}

			set
			{
				SetProperty<MapLineTemplate>( "MapLineTemplate", value );
			}
		}

		/// <summary>
		/// Returns this line's own MapLineTemplate, creating and attaching an empty one when it is
		/// missing. Creating it does not set UseCustomLineTemplate.
		/// </summary>
		public MapLineTemplate GetMapLineTemplate()
		{
			MapLineTemplate oRes = (MapLineTemplate)GetProperty( "MapLineTemplate", typeof( MapLineTemplate ) );
			if( oRes != null )
				return oRes;

			if( oRes == null )
			{
				oRes = (MapLineTemplate)MapLineTemplate.Create();
				SetProperty<MapLineTemplate>( "MapLineTemplate", oRes );
			}
			return oRes;
		}


	}
	/// <summary>
	/// List of plain string field names, held as a ReportSimpleCollection of strings rather than
	/// wrapped elements.
	/// </summary>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class MapFieldNames : ReportSimpleCollection<string>
	{
		public new static readonly XName XmlName = ReportBase.nsRDL + "MapFieldNames";

		public MapFieldNames( XElement ele ) : base( ele )
		{
		}

		/// <summary>
		/// Convert an XML fragment to a matching .NET object. Called for implicit casts to a .NET object.
		/// </summary>
		/// <param name="x"> An XML node fragment matching the schema element, type, etc.</param>
		/// <returns>A .NET object matching the .NET type.</returns>
		public static implicit operator MapFieldNames( XElement x )
		{
			return (MapFieldNames)ReportFactory.Create( x, typeof( MapFieldNames ) );
		}

		/// <summary>
		/// Allows implicit cast to an XElement for the object.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static implicit operator XElement( MapFieldNames x )
		{
			return x.XEle;
		}

		/// <summary>
		/// Create a MapFieldNames object from nothing. Usually used for auto code gen and doesn't make much sense for this class.
		/// </summary>
		/// <returns></returns>
		public static XElement Create()
		{
			return new XElement( XmlName );
		}


	}
	/// <summary>
	/// Collection of MapFieldDefinition children.
	/// </summary>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class MapFieldDefinitions : ReportCollection<MapFieldDefinition>
	{
		public new static readonly XName XmlName = ReportBase.nsRDL + "MapFieldDefinitions";

		public MapFieldDefinitions( XElement ele ) : base( ele )
		{
		}

		/// <summary>
		/// Convert an XML fragment to a matching .NET object. Called for implicit casts to a .NET object.
		/// </summary>
		/// <param name="x"> An XML node fragment matching the schema element, type, etc.</param>
		/// <returns>A .NET object matching the .NET type.</returns>
		public static implicit operator MapFieldDefinitions( XElement x )
		{
			return (MapFieldDefinitions)ReportFactory.Create( x, typeof( MapFieldDefinitions ) );
		}

		/// <summary>
		/// Allows implicit cast to an XElement for the object.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static implicit operator XElement( MapFieldDefinitions x )
		{
			return x.XEle;
		}

		/// <summary>
		/// Create a MapFieldDefinitions object from nothing. Usually used for auto code gen and doesn't make much sense for this class.
		/// </summary>
		/// <returns></returns>
		public static XElement Create()
		{
			return new XElement( XmlName );
		}


	}
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class MapFieldDefinition : ReportBase
	{
		public new static readonly XName XmlName = ReportBase.nsRDL + "MapFieldDefinition";

		/// <summary>
		/// Names of the field data types; the DataType property reads and writes these names as
		/// element text.
		/// </summary>
		public enum DataTypeEnum
		{
			Boolean,
			DateTime,
			Integer,
			Float,
			String
		}

		public MapFieldDefinition( XElement ele ) : base( ele )
		{
		}

		/// <summary>
		/// Convert an XML fragment to a matching .NET object. Called for implicit casts to a .NET object.
		/// </summary>
		/// <param name="x"> An XML node fragment matching the schema element, type, etc.</param>
		/// <returns>A .NET object matching the .NET type.</returns>
		public static implicit operator MapFieldDefinition( XElement x )
		{
			return (MapFieldDefinition)ReportFactory.Create( x, typeof( MapFieldDefinition ) );
		}

		/// <summary>
		/// Allows implicit cast to an XElement for the object.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static implicit operator XElement( MapFieldDefinition x )
		{
			return x.XEle;
		}

		/// <summary>
		/// Create a MapFieldDefinition object from nothing. Usually used for auto code gen and doesn't make much sense for this class.
		/// </summary>
		/// <returns></returns>
		public static XElement Create()
		{
			return new XElement( XmlName );
		}

		/// <summary>
		/// Cast from the GetProperty result for the enum type; the stored text has to be one of the
		/// DataTypeEnum names.
		/// </summary>
		public MapFieldDefinition.DataTypeEnum DataType
		{
			get
			{
				return (MapFieldDefinition.DataTypeEnum) GetProperty( "DataType", typeof( MapFieldDefinition.DataTypeEnum ) );
			}

			set
			{
				SetProperty<MapFieldDefinition.DataTypeEnum>( "DataType", value );
			}
		}


	}
	/// <summary>
	/// Collection of MapField children, the field values of one spatial element.
	/// </summary>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class MapFields : ReportCollection<MapField>
	{
		public new static readonly XName XmlName = ReportBase.nsRDL + "MapFields";

		public MapFields( XElement ele ) : base( ele )
		{
		}

		/// <summary>
		/// Convert an XML fragment to a matching .NET object. Called for implicit casts to a .NET object.
		/// </summary>
		/// <param name="x"> An XML node fragment matching the schema element, type, etc.</param>
		/// <returns>A .NET object matching the .NET type.</returns>
		public static implicit operator MapFields( XElement x )
		{
			return (MapFields)ReportFactory.Create( x, typeof( MapFields ) );
		}

		/// <summary>
		/// Allows implicit cast to an XElement for the object.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static implicit operator XElement( MapFields x )
		{
			return x.XEle;
		}

		/// <summary>
		/// Create a MapFields object from nothing. Usually used for auto code gen and doesn't make much sense for this class.
		/// </summary>
		/// <returns></returns>
		public static XElement Create()
		{
			return new XElement( XmlName );
		}


	}
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class MapField : ReportBase
	{
		public new static readonly XName XmlName = ReportBase.nsRDL + "MapField";

		public MapField( XElement ele ) : base( ele )
		{
		}

		/// <summary>
		/// Convert an XML fragment to a matching .NET object. Called for implicit casts to a .NET object.
		/// </summary>
		/// <param name="x"> An XML node fragment matching the schema element, type, etc.</param>
		/// <returns>A .NET object matching the .NET type.</returns>
		public static implicit operator MapField( XElement x )
		{
			return (MapField)ReportFactory.Create( x, typeof( MapField ) );
		}

		/// <summary>
		/// Allows implicit cast to an XElement for the object.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static implicit operator XElement( MapField x )
		{
			return x.XEle;
		}

		/// <summary>
		/// Create a MapField object from nothing. Usually used for auto code gen and doesn't make much sense for this class.
		/// </summary>
		/// <returns></returns>
		public static XElement Create()
		{
			return new XElement( XmlName );
		}

		/// <summary>
		/// Field value kept as text; any typing is given by the matching
		/// MapFieldDefinition.DataType.
		/// </summary>
		public string Value
		{
			get
			{
				return (string)GetProperty( "Value", typeof( string ) );
			}

			set
			{
				SetProperty( "Value", value );
			}
		}


	}
	/// <summary>
	/// Collection of MapDataRegion children.
	/// </summary>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class MapDataRegions : ReportCollection<MapDataRegion>
	{
		public new static readonly XName XmlName = ReportBase.nsRDL + "MapDataRegions";

		public MapDataRegions( XElement ele ) : base( ele )
		{
		}

		/// <summary>
		/// Convert an XML fragment to a matching .NET object. Called for implicit casts to a .NET object.
		/// </summary>
		/// <param name="x"> An XML node fragment matching the schema element, type, etc.</param>
		/// <returns>A .NET object matching the .NET type.</returns>
		public static implicit operator MapDataRegions( XElement x )
		{
			return (MapDataRegions)ReportFactory.Create( x, typeof( MapDataRegions ) );
		}

		/// <summary>
		/// Allows implicit cast to an XElement for the object.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static implicit operator XElement( MapDataRegions x )
		{
			return x.XEle;
		}

		/// <summary>
		/// Create a MapDataRegions object from nothing. Usually used for auto code gen and doesn't make much sense for this class.
		/// </summary>
		/// <returns></returns>
		public static XElement Create()
		{
			return new XElement( XmlName );
		}


	}
}

/*
 * Specialises MapLayer for vector layers. It names its data region and holds binding field pairs,
 * field definitions and spatial data as lazily created children, plus data element settings. All
 * properties use the inherited GetProperty and SetProperty by child name, so the element stays the
 * only store. XmlName and Create hide MapLayer's, giving new elements the MapVectorLayer name, and
 * both conversions keep pointing at the same element.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MapVectorLayer : MapLayer
    {
        #region Constructor

        public MapVectorLayer(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapVectorLayer(XElement x)
        {
            // Passing typeof(MapVectorLayer) asks the factory for this subtype. The cast throws
            // InvalidCastException if it returns a plain MapLayer or any other type.
            return (MapVectorLayer)ReportFactory.Create(x, typeof(MapVectorLayer));
        }

        public static implicit operator XElement(MapVectorLayer x)
        {
            return x.XEle;
        }
        #endregion

        #region static functions

        /// <summary>
        /// Hides MapLayer.XmlName. Create inside this class binds to this field, so
        /// MapVectorLayer.Create and MapLayer.Create yield differently named elements.
        /// </summary>
        public static new readonly XName XmlName = ReportBase.nsRDL + "MapVectorLayer";

        public static new XElement Create()
        {
            return new XElement(XmlName);
        }

        #endregion

        #region MapDataRegionName

        /// <summary>
        /// Reference cast, so a null from GetProperty comes back as null. No lookup against the
        /// map's data regions happens in this class.
        /// </summary>
        public string MapDataRegionName
        {
            get { return (string)GetProperty("MapDataRegionName", typeof(string)); }
            set { SetProperty("MapDataRegionName", value); }
        }
        #endregion

        #region MapBindingFieldPairs
        /// <summary>
        /// MapBindingFieldPairs statement properties
        /// </summary>
        public MapBindingFieldPairs MapBindingFieldPairs
        {
            get { return (MapBindingFieldPairs)GetProperty("MapBindingFieldPairs", typeof(MapBindingFieldPairs)); }
            set { SetProperty("MapBindingFieldPairs", value); }
        }

        /// <summary>
        /// Returns the MapBindingFieldPairs child, or creates, stores and returns an empty one, so
        /// repeated calls reuse the stored child.
        /// </summary>
        public MapBindingFieldPairs GetMapBindingFieldPairs()
        {
            MapBindingFieldPairs val = (MapBindingFieldPairs)GetProperty("MapBindingFieldPairs", typeof(MapBindingFieldPairs));
            if (val != null)
                return val;
            else
            {
                val = MapBindingFieldPairs.Create();
                SetProperty("MapBindingFieldPairs", val);
            }
            return val;
        }
        #endregion MapBindingFieldPairs

        #region MapFieldDefinitions
        /// <summary>
        /// MapFieldDefinitions statement properties
        /// </summary>
        public MapFieldDefinitions MapFieldDefinitions
        {
            get { return (MapFieldDefinitions)GetProperty("MapFieldDefinitions", typeof(MapFieldDefinitions)); }
            set { SetProperty("MapFieldDefinitions", value); }
        }

        /// <summary>
        /// Use this instead of the MapFieldDefinitions getter before adding definitions, since the
        /// getter's result may be null, as this method's check shows.
        /// </summary>
        public MapFieldDefinitions GetMapFieldDefinitions()
        {
            MapFieldDefinitions val = (MapFieldDefinitions)GetProperty("MapFieldDefinitions", typeof(MapFieldDefinitions));
            if (val != null)
                return val;
            else
            {
                val = MapFieldDefinitions.Create();
                SetProperty("MapFieldDefinitions", val);
            }
            return val;
        }
        #endregion MapFieldDefinitions

        #region MapSpatialData
        /// <summary>
        /// MapSpatialData statement properties
        /// </summary>
        public MapSpatialData MapSpatialData
        {
            get { return (MapSpatialData)GetProperty("MapSpatialData", typeof(MapSpatialData)); }
            set { SetProperty("MapSpatialData", value); }
        }

        /// <summary>
        /// Create-on-read like the other Get methods. The empty MapSpatialData is attached with
        /// SetProperty before it is returned.
        /// </summary>
        public MapSpatialData GetMapSpatialData()
        {
            MapSpatialData val = (MapSpatialData)GetProperty("MapSpatialData", typeof(MapSpatialData));
            if (val != null)
                return val;
            else
            {
                val = MapSpatialData.Create();
                SetProperty("MapSpatialData", val);
            }
            return val;
        }
        #endregion MapSpatialData

        #region DataElementName

        public string DataElementName
        {
            get { return (string)GetProperty("DataElementName", typeof(string)); }
            set { SetProperty("DataElementName", value); }
        }
        #endregion

        #region DataElementOutput
        /// <summary>
        /// Output is member 0 and so the enum type's default. NoOutput is 1.
        /// </summary>
        public enum DataElementOutputEnum
        {
            Output,
            NoOutput
        }

        public DataElementOutputEnum DataElementOutput
        {
            get { return (DataElementOutputEnum)GetProperty("DataElementOutput", typeof(DataElementOutputEnum)); }
            set { SetProperty("DataElementOutput", value); }
        }
        #endregion
    }
}

/*
 * Base wrapper for map layer elements. Visibility mode, zoom bounds and transparency are read and
 * written as child elements through GetProperty and SetProperty. MapTileLayer and MapVectorLayer
 * derive from it and hide its XmlName and Create with their own, and MapLayers holds items typed
 * as MapLayer.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MapLayer : ReportBase
    {
        #region Constructor

        public MapLayer(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapLayer(XElement x)
        {
            return (MapLayer)ReportFactory.Create(x, typeof(MapLayer));
        }

        public static implicit operator XElement(MapLayer x)
        {
            return x.XEle;
        }
        #endregion

        #region static functions

        /// <summary>
        /// MapTileLayer and MapVectorLayer redeclare this with new. Static members bind to the type
        /// named in the code, so MapLayer.Create always builds a MapLayer element.
        /// </summary>
        public static readonly XName XmlName = ReportBase.nsRDL + "MapLayer";

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        #endregion

        #region VisibilityMode
        public enum VisibilityModeEnum
        {
            Visible,
            Hidden,
            ZoomBased
        }

        public VisibilityModeEnum VisibilityMode
        {
            get { return (VisibilityModeEnum)GetProperty("VisibilityMode", typeof(VisibilityModeEnum)); }
            set { SetProperty("VisibilityMode", value); }
        }
        #endregion

        #region MinimumZoom

        /// <summary>
        /// Unboxing cast: it succeeds only when GetProperty returns a boxed float, not a double or
        /// a string.
        /// </summary>
        public float MinimumZoom
        {
            get { return (float)GetProperty("MinimumZoom", typeof(float)); }
            set { SetProperty("MinimumZoom", value); }
        }
        #endregion

        #region MaximumZoom

        public float MaximumZoom
        {
            get { return (float)GetProperty("MaximumZoom", typeof(float)); }
            set { SetProperty("MaximumZoom", value); }
        }
        #endregion

        #region Transparency

        public float Transparency
        {
            get { return (float)GetProperty("Transparency", typeof(float)); }
            set { SetProperty("Transparency", value); }
        }
        #endregion
    }
}

/*
 * Wraps a single MapTile element with two string children, the tile data and its MIME type, read
 * and written by name through GetProperty and SetProperty. MapTiles collects these objects.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MapTile : ReportBase
    {
        #region Constructor

        public MapTile(XElement ele)
            : base(ele)
        {
        }

        /// <summary>
        /// Throws InvalidCastException if ReportFactory returns an object that is not a MapTile.
        /// </summary>
        public static implicit operator MapTile(XElement x)
        {
            return (MapTile)ReportFactory.Create(x, typeof(MapTile));
        }

        public static implicit operator XElement(MapTile x)
        {
            return x.XEle;
        }
        #endregion

        #region static functions

        public static readonly XName XmlName = ReportBase.nsRDL + "MapTile";

        public static XElement Create()
        {
            return new XElement(XmlName);
        }

        #endregion

        #region TileData

        /// <summary>
        /// The (string) cast is a reference cast, so a null from GetProperty is returned as null
        /// rather than throwing.
        /// </summary>
        public string TileData
        {
            get { return (string)GetProperty("TileData", typeof(string)); }
            set { SetProperty("TileData", value); }
        }
        #endregion

        #region MIMEType

        public string MIMEType
        {
            get { return (string)GetProperty("MIMEType", typeof(string)); }
            set { SetProperty("MIMEType", value); }
        }
        #endregion
    }
}

/*
 * Wraps an RDL MapBucket element that holds one bucket's StartValue and EndValue. MapBuckets
 * gathers these buckets, and MapAppearanceRule.GetMapBuckets creates that collection on demand.
 * Both bounds are read with GetProperty and written with SetProperty by child element name.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapBucket : ReportBase
    {
        public MapBucket(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapBucket(XElement x)
        {
            return (MapBucket)ReportFactory.Create(x, typeof(MapBucket));
        }

        public static implicit operator XElement(MapBucket x)
        {
            return x.XEle;
        }

        new public static XElement Create()
        {
            return new XElement(XmlName);
        }

        // XmlName
        public static readonly XName XmlName = nsRDL + "MapBucket";

        // [StartValue], [EndValue]

        #region StartValue

        /// <summary>
        /// Specifies the start value for the bucket.
        /// </summary>
        public object StartValue
        {
            // Both bounds are untyped objects with no cast, so a bucket can hold numbers, strings
            // or expressions. Nothing here checks that StartValue lies below EndValue.
            get { return GetProperty("StartValue", typeof(object)); }
            set { this.SetProperty("StartValue", value); }
        }

        #endregion

        #region EndValue

        /// <summary>
        /// Specifies the end value for the bucket.
        /// </summary>
        public object EndValue
        {
            get { return GetProperty("EndValue", typeof(object)); }
            set { this.SetProperty("EndValue", value); }
        }

        #endregion

    }
}

/*
 * Wraps a MapDataRegion element that ties a map to a data set: DataSetName names the set, Filters
 * narrows it and MapMember holds the grouping rules. Filters and MapMember each have a plain
 * property and a Get method. The property returns whatever GetProperty yields, possibly null. The
 * Get method first creates and stores an empty child when none is found.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapDataRegion : ReportBase
    {
        public MapDataRegion(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapDataRegion(XElement x)
        {
            return (MapDataRegion)ReportFactory.Create(x, typeof(MapDataRegion));
        }

        public static implicit operator XElement(MapDataRegion x)
        {
            return x.XEle;
        }

        new public static XElement Create()
        {
            return new XElement(XmlName);
        }

        // XmlName
        public static readonly XName XmlName = nsRDL + "MapDataRegion";

        // DataSetName, [Filters], MapMember

        #region DataSetName

        /// <summary>
        /// The name of the data set that is shown in the <see cref="MapDataRegion"/> element.
        /// </summary>
        public string DataSetName
        {
            // Only a name string is stored, and nothing here checks that a data set of that name
            // exists.
            get { return (string)GetProperty("DataSetName", typeof(string)); }
            set { this.SetProperty("DataSetName", value); }
        }

        #endregion

        #region Filters

        /// <summary>
        /// [rdl-2016] A set of filters to apply to the data set returned for the report.
        /// </summary>
        public Filters Filters
        {
            get { return (Filters)GetProperty("Filters", typeof(Filters)); }
            set { this.SetProperty("Filters", value); }
        }

        public Filters GetFilters()
        {
            Filters filters = (Filters)GetProperty("Filters", typeof(Filters));
            if (filters != null) return filters;
            if (filters == null)
            {
                // Filters.Create binds to the static method of the Filters type, not to this
                // property, because C# lets a member named after its type refer to either. The
                // empty element is then cast to Filters and stored.
                filters = (Filters)Filters.Create();
                SetProperty("Filters", filters);
            }
            return filters;
        }

        #endregion

        #region MapMember

        /// <summary>
        /// Required. Rules for the map layout.
        /// </summary>
        public MapMember MapMember
        {
            get { return (MapMember)GetProperty("MapMember", typeof(MapMember)); }
            set { this.SetProperty("MapMember", value); }
        }
        public MapMember GetMapMember()
        {
            MapMember member = (MapMember)GetProperty("MapMember", typeof(MapMember));
            if (member != null) return member;
            if (member == null)
            {
                // A MapMember made here is an empty element with no Group, although Group is
                // marked required. MapMember.GetGroup fills it in when called.
                member = (MapMember)MapMember.Create();
                SetProperty("MapMember", member);
            }
            return member;
        }

        #endregion

    }
}

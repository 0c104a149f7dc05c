using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    /// <summary>
    /// Base for colour, size and marker rules; holds the value binding, the distribution and the
    /// legend settings they share.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapAppearanceRule : ReportBase
    {
        public MapAppearanceRule(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapAppearanceRule(XElement x)
        {
            return (MapAppearanceRule)ReportFactory.Create(x, typeof(MapAppearanceRule));
        }

        public static implicit operator XElement(MapAppearanceRule x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Creates an element named MapAppearanceRule; the subclasses hide this with their own
        /// element names.
        /// </summary>
        new public static XElement Create()
        {
            return new XElement(XmlName);
        }

        // -- DistributionType ---

        public enum DistributionTypeEnum
        {
            /// <summary>
            /// With Custom, the groups are expected to come from MapBuckets rather than from
            /// BucketCount.
            /// </summary>
            Optimal, EqualInterval, EqualDistribution, Custom
        }

        // ---- DataElementOutput ---

        public enum DataElementOutputEnum
        {
            /// <summary>
            /// Declared separately from MapSpatialElementTemplate.DataElementOutputEnum; the two
            /// types cannot be assigned to each other.
            /// </summary>
            Output, NoOutput
        }

        // XmlName
        public static readonly XName XmlName = nsRDL + "MapAppearanceRule";

        // [DataValue], [DistributionType], [BucketCount], [StartValue], [EndValue], [MapBuckets], [LegendName], [LegendText], [DataElementName], [DataElementOutput]

        #region DataValue

        /// <summary>
        /// Name of the bind expression to use as the value for computations to determine color groupings.
        /// </summary>
        public object DataValue
        {
            // Value used to sort data elements into groups; held as object so it can carry an
            // expression.
            get { return (object)GetProperty("DataValue", typeof(object)); }
            set { this.SetProperty("DataValue", value); }
        }

        #endregion

        #region DistributionType

        /// <summary>
        /// Specifies the type of distribution method for how to group the data elements.
        /// </summary>
        public DistributionTypeEnum DistributionType
        {
            get { return (DistributionTypeEnum)GetProperty("DistributionType", typeof(DistributionTypeEnum)); }
            set { this.SetProperty("DistributionType", value); }
        }

        #endregion

        #region BucketCount

        /// <summary>
        /// Specifies the number of result groupings when rule is used in conjunction with the distribution types of equal distribution or equal interval.
        /// </summary>
        public int BucketCount
        {
            // Number of groups for EqualInterval or EqualDistribution; a count of 4 splits the
            // range into four buckets.
            get { return (int)GetProperty("BucketCount", typeof(int)); }
            set { this.SetProperty("BucketCount", value); }
        }

        #endregion

        #region StartValue

        /// <summary>
        /// Specifies the value to start the distribution with.
        /// </summary>
        public object StartValue
        {
            // StartValue and EndValue are typed as object, so numbers and expressions are stored
            // as given.
            get { return GetProperty("StartValue", typeof(object)); }
            set { this.SetProperty("StartValue", value); }
        }

        #endregion

        #region EndValue

        /// <summary>
        /// Specifies the value to end the distribution with.
        /// </summary>
        public object EndValue
        {
            get { return GetProperty("EndValue", typeof(object)); }
            set { this.SetProperty("EndValue", value); }
        }

        #endregion

        #region MapBuckets

        /// <summary>
        /// Explicit bucket ranges, used with the Custom distribution type.
        /// </summary>
        public MapBuckets MapBuckets
        {
            get { return (MapBuckets)GetProperty("MapBuckets", typeof(MapBuckets)); }
            set { this.SetProperty("MapBuckets", value); }
        }

        /// <summary>
        /// Returns MapBuckets, creating and attaching an empty collection if it is missing.
        /// </summary>
        public MapBuckets GetMapBuckets()
        {
            MapBuckets buckets = (MapBuckets)GetProperty("MapBuckets", typeof(MapBuckets));
            if (buckets != null) return buckets;
            if (buckets == null)
            {
                buckets = (MapBuckets)MapBuckets.Create();
                SetProperty("MapBuckets", buckets);
            }
            return buckets;
        }

        #endregion

        #region LegendName

        /// <summary>
        /// The name of the <see cref="MapLegend"/> to associate this rule with.
        /// </summary>
        public string LegendName
        {
            // Must match the name of a MapLegend for the rule to be shown in that legend.
            get { return (string)GetProperty("LegendName", typeof(string)); }
            set { this.SetProperty("LegendName", value); }
        }

        #endregion

        #region LegendText

        /// <summary>
        /// The text that is displayed at this point within the legend.
        /// </summary>
        public string LegendText
        {
            get { return (string)GetProperty("LegendText", typeof(string)); }
            set { this.SetProperty("LegendText", value); }
        }

        #endregion

        #region DataElementName

        /// <summary>
        /// When the report containing this rule is rendered to XML, indicates the name of the element to output this as.
        /// </summary>
        public string DataElementName
        {
            get { return (string)GetProperty("DataElementName", typeof(string)); }
            set { this.SetProperty("DataElementName", value); }
        }

        #endregion

        #region DataElementOutput

        /// <summary>
        /// When the report containing this rule is rendered to XML, indicates whether it should be output to the data file.
        /// </summary>
        public DataElementOutputEnum DataElementOutput
        {
            // Applies only to XML rendering of the report, as stated above.
            get { return (DataElementOutputEnum)GetProperty("DataElementOutput", typeof(DataElementOutputEnum)); }
            set { this.SetProperty("DataElementOutput", value); }
        }

        #endregion

    }
}

using System.Collections.ObjectModel;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.FilterModel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// A comparison of a saved filter: the field, the way it is compared and the converted value.
    /// </summary>
    public class FilterFieldComparison
    {
        /// <summary>Gets or sets the compared field.</summary>
        public IFilterField FilterField { get; set; }

        /// <summary>Gets or sets the SQL comparison.</summary>
        public CompareType CompareType { get; set; }

        /// <summary>Gets or sets the value compared with (unset for unary comparisons).</summary>
        public object Value { get; set; }
    }

    /// <summary>
    /// The comparisons of a saved filter, in the order of the filter.
    /// </summary>
    public class FilterFieldComparisonCollection : Collection<FilterFieldComparison>
    {
    }
}

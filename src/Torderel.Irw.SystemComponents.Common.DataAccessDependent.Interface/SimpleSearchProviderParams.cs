using System.Collections.Generic;
using Torderel.Framework.FilterModel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// The parameters of a quick search: the text searched in the listed columns of a type.
    /// </summary>
    public class SimpleSearchProviderParams
    {
        /// <summary>Gets or sets the searched text.</summary>
        public string FilterText { get; set; }

        /// <summary>Gets or sets the keys of the columns searched (a row matches when any matches).</summary>
        public IEnumerable<string> ColumnKeys { get; set; }

        /// <summary>Gets or sets the type the columns belong to.</summary>
        public string TypeName { get; set; }

        /// <summary>Gets or sets the operator used when the column's format names none.</summary>
        public CompareOperator CompareOperator { get; set; }
    }
}

/*
 * Describes what a read selects: either a filter with optional field numbers, or a complete select
 * statement, never both. Each setter checks the current value of the other side through Guard. To
 * switch from a filter to a statement, Filter and SelectFields are set to null first, otherwise
 * the Statement setter fails.
 */
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    [Serializable]
    public class SqlParam : Kernel.ServiceParametersBase
    {
        private IFilter filter;
        private Collection<int> selectFields;
        private ISelectStatement statement;

        public SqlParam()
        {
            // New instances mark the original statement as not to be changed until a caller turns
            // this off.
            OriginalStatementMustnotbeChanged = true;
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public IFilter Filter
        {
            get
            {
                return filter;
            }
            set
            {
                // Allowed only while no statement is set; assigning null is accepted under the
                // same condition.
                Guard.ArgumentMatchesCondition(statement == null, "Only Filter OR Statement can be set, but not both!");
                filter = value;
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public Collection<int> SelectFields
        {
            get
            {
                return selectFields;
            }
            set
            {
                // Needs no filter to be set first, so it can be assigned before or after Filter,
                // but only while Statement is null.
                Guard.ArgumentMatchesCondition(statement == null, "SelectFields can only be used with Filters");
                selectFields = value;
            }
        }

        public ISelectStatement Statement
        {
            get
            {
                return statement;
            }
            set
            {
                Guard.ArgumentMatchesCondition(filter == null, "Only Filter OR Statement can be set, but not both!");
                // Both checks run before assignment, so a rejected call leaves the statement
                // unchanged.
                Guard.ArgumentMatchesCondition(selectFields == null, "SelectFields can only be used with Filters");
                statement = value;
            }
        }

        public bool OriginalStatementMustnotbeChanged { get; set; }
    }
}

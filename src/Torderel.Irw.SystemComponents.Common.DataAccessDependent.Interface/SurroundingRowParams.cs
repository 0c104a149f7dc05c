using System;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// Provides a set of values for the call of the method ISmartListService.GetSurroundingRows
    /// </summary>
    [Serializable] // 160094
    public class SurroundingRowParams : ServiceParametersBase
    {
        /// <summary>
        /// The current statement, which describes the current basiclist.
        /// </summary>
        private IExtendedSelectStatement statement;

        /// <summary>
        /// The current filter, which describes the current basiclist.
        /// </summary>
        private IFilter filter;

        /// <summary>
        /// Gets or sets the current statement, which describes the current basiclist.
        /// </summary>
        /// <value>
        /// The current statement, which describes the current basiclist.
        /// </value>  
        public IExtendedSelectStatement Statement
        {
            get { return this.statement; }
            set
            {
                // Assigning null is ignored, so once Statement or Filter is set it cannot be
                // cleared through the setter.
                if (value != null)
                {
                    // Statement and Filter are mutually exclusive; setting one when the other is
                    // already present throws.
                    Guard.ArgumentMatchesCondition(this.filter == null, @"You can either use Statement or Filter, but not both!");
                    statement = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the current filter, which describes the current basiclist.
        /// </summary>
        /// <value>
        /// The current filter, which describes the current basiclist.
        /// </value>  
        public IFilter Filter
        {
            get { return this.filter; }
            set
            {
                if (value != null)
                {
                    // Mirrors the Statement setter: a Filter is refused once a Statement exists.
                    Guard.ArgumentMatchesCondition(this.statement == null, @"You can either use Statement or Filter, but not both!");
                    filter = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the DataObject where the current vlist is centered.
        /// </summary>
        /// <value>
        /// The DataObject where the current vlist is centered.
        /// </value>  
        private IBaseObject startingRow;
        /// <summary>
        /// Getter and setter for StartingRow
        /// </summary>
        public IBaseObject StartingRow
        {
            get { return this.startingRow; }
            set { this.startingRow = value; }
        }

        /// <summary>
        /// private variable to save countRowToRead
        /// </summary>
        private int? countRowsToRead;
        /// <summary>
        /// Gets or sets the count of DataObjects that should be contained in the new data portion.
        /// </summary>
        /// <value>
        /// The count of DataObjects that should be contained in the new data portion.
        /// </value>  
        public int? CountRowsToRead
        {
            get { return this.countRowsToRead; }
            set { this.countRowsToRead = value; }
        }
    }
}

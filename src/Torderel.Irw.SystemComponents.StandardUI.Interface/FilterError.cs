namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    using System;
    using System.Collections.Generic;
    using Torderel.Framework.FilterModel;
    using Torderel.Framework.Messages;

    /// <summary>
    /// The fault of one filter condition found when the filter editor checks its rows: the field of
    /// the row, the input that is wrong and the message to show for it.
    /// </summary>
    public class FilterError
    {
        /// <summary>
        /// Gets or sets the field of the faulty condition.
        /// </summary>
        public IFilterField FilterCondition { get; set; }

        /// <summary>
        /// Gets or sets the name of the faulty input (for example "Von").
        /// </summary>
        public string FilterParam { get; set; }

        /// <summary>
        /// Gets or sets the message that tells the user of the fault, or null.
        /// </summary>
        public IMessageObject MessageObject { get; set; }
    }

    /// <summary>
    /// Thrown when the current filter is asked for while at least one condition is faulty; the
    /// filter dialog then shows the faults and stays open.
    /// </summary>
    [Serializable]
    public class FilterErrorException : Exception
    {
        /// <summary>
        /// Initializes a new instance for the given faults.
        /// </summary>
        public FilterErrorException(IList<FilterError> errorFilterFields)
            : base("The filter has faulty conditions.")
        {
            this.ErrorFilterFields = errorFilterFields;
        }

        /// <summary>
        /// Gets the faults of the conditions.
        /// </summary>
        public IList<FilterError> ErrorFilterFields { get; private set; }
    }
}

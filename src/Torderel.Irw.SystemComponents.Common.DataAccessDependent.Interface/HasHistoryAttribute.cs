using System;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// Marks a data object property whose changes are kept in the history. The value can be
    /// changed at run time through <see cref="HistoryHelper.SetHistoryValue"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class HasHistoryAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HasHistoryAttribute"/> class.
        /// </summary>
        /// <param name="hasHistory">Whether the property has a history.</param>
        public HasHistoryAttribute(bool hasHistory)
        {
            this.HasHistory = hasHistory;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the property has a history.
        /// </summary>
        public bool HasHistory { get; set; }
    }

    /// <summary>
    /// Marks a data object property that has an extended history.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class HasExtendedHistoryAttribute : HasHistoryAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HasExtendedHistoryAttribute"/> class.
        /// </summary>
        /// <param name="hasHistory">Whether the property has an extended history.</param>
        public HasExtendedHistoryAttribute(bool hasHistory)
            : base(hasHistory)
        {
        }
    }
}

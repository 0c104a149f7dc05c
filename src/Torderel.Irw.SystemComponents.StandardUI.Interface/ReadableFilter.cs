using System;
using System.Collections.Generic;
using Torderel.Framework.FilterModel;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// A filter as a flat list of entries (field, operator, from, to), as the filter dialog shows it.
    /// </summary>
    [Serializable]
    public class ReadableFilter
    {
        /// <summary>Initializes an empty filter.</summary>
        public ReadableFilter()
        {
            Entries = new List<ReadableFilterEntry>();
        }

        /// <summary>The name.</summary>
        public string Name { get; set; }

        /// <summary>A comment.</summary>
        public string Comment { get; set; }

        /// <summary>The context.</summary>
        [NonSerialized]
        private IFilterContext context;

        /// <summary>The context.</summary>
        public IFilterContext Context
        {
            get { return context; }
            set { context = value; }
        }

        /// <summary>Whether the filter may be changed (the Editable of the filter).</summary>
        public bool Additional { get; set; }

        /// <summary>The entries.</summary>
        public IList<ReadableFilterEntry> Entries { get; set; }
    }

    /// <summary>
    /// One entry of a readable filter.
    /// </summary>
    [Serializable]
    public class ReadableFilterEntry
    {
        /// <summary>The field.</summary>
        public IFilterField Field { get; set; }

        /// <summary>The operator.</summary>
        public IOperator Operator { get; set; }

        /// <summary>The value, or the lower bound of a range.</summary>
        public object SearchFrom { get; set; }

        /// <summary>The upper bound of a range, or null.</summary>
        public object SearchTo { get; set; }

        /// <summary>The field name as shown.</summary>
        public string DisplaySearchKey { get; set; }

        /// <summary>The field name that identifier nodes use.</summary>
        public string InternalSearchKey { get; set; }
    }
}

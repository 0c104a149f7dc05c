/*
 * Holds the result of an index search: a value of 0 or more is a found position, and two negative
 * values mark where the search failed.
 */
using System;

namespace Torderel.Irw.SystemComponents.Common.Business
{
    internal class IndexOfResult
    {
        private Int32 index;

        private IndexOfResult() {}

        public IndexOfResult(Int32 index) : this()
        {
            this.Index = index;
        }

        /// <summary>
        /// -1 marks an index that was not found in the read portion.
        /// </summary>
        public static Int32 IndexNotFoundInReadPortion { get { return -1; } }

        public static Int32 IndexNotFoundInUnreadPortion { get { return -2; } }

        public Int32 Index { get { return this.index; } set { this.index = value; }  }
        public Boolean IndexFound { get { return this.Index >= 0; } }
        /// <summary>
        /// True only when Index is -2; it is false for -1 and for every found index.
        /// </summary>
        public Boolean IndexIsInUnreadPortion { get { return this.Index == IndexNotFoundInUnreadPortion; } }
    }
}

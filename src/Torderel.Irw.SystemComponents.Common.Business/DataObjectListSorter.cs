using System.Linq;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;

namespace Torderel.Irw.SystemComponents.Common.Business
{
    /// <summary>
    /// Sorts the objects of a list in place by sort fields; objects that compare equal keep their order.
    /// </summary>
    internal static class DataObjectListSorter
    {
        /// <summary>Sorts the list by the sort fields (nothing to do without fields).</summary>
        public static void SortList(IBaseList list, SortField[] sortFields)
        {
            if (list == null || sortFields == null || sortFields.Length == 0)
            {
                return;
            }

            IBaseObject[] items = Enumerable.Range(0, list.Count).Select(i => list[i]).ToArray();
            IBaseObject[] sorted = items.OrderBy(item => item, new SortFieldComparer(sortFields)).ToArray();
            for (int i = 0; i < sorted.Length; i++)
            {
                if (!ReferenceEquals(items[i], sorted[i]))
                {
                    ((System.Collections.IList)list)[i] = sorted[i];
                }
            }
        }

        private sealed class SortFieldComparer : System.Collections.Generic.IComparer<IBaseObject>
        {
            private readonly SortField[] sortFields;

            public SortFieldComparer(SortField[] sortFields)
            {
                this.sortFields = sortFields;
            }

            public int Compare(IBaseObject x, IBaseObject y)
            {
                return MappedObjectListHelper.Compare(this.sortFields, x, y);
            }
        }
    }
}

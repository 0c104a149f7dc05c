/*
 * Searches the work-item tree below a parent for the first work item implementing
 * IIrwDruckWorkitem and returns it, or null if none is found.
 */
using System;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    public class IrwDruckWorkitemFinder
    {
        /// <summary>
        /// The parent itself is never tested: the direct children of each level are checked first,
        /// then the search descends child by child.
        /// </summary>
        public static IIrwDruckWorkitem GetIIrwDruckWorkitem(WorkItem parent)
        {
            var pfunc = new Predicate<WorkItem>(w => w is IIrwDruckWorkitem);

            // Workitem gleich testen
            IIrwDruckWorkitem iirwdw = parent.WorkItems.Find(pfunc) as IIrwDruckWorkitem;
            if (iirwdw != null) return iirwdw;

            // rein rekursive Suche nach Workitems mit dem gesuchten Interface
            foreach (var wi in parent.WorkItems)
            {
                iirwdw = GetIIrwDruckWorkitem(wi.Value);
                if (iirwdw != null) return iirwdw;
            }

            return null;
        }

    }
}

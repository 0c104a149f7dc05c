using System.Collections.Generic;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.Business
{
    /// <summary>
    /// Records the objects added to and removed from a list part whose rows may be read (again)
    /// later, and applies the recorded changes, in their order, to the rows read.
    /// </summary>
    internal sealed class AddRemoveHandler
    {
        private readonly List<KeyValuePair<IBaseObject, int>> actions = new List<KeyValuePair<IBaseObject, int>>();

        /// <summary>Records an added object.</summary>
        public void Add(IBaseObject value)
        {
            lock (this.actions)
            {
                this.actions.Add(new KeyValuePair<IBaseObject, int>(value, -1));
            }
        }

        /// <summary>Records the removal of the object at the index.</summary>
        public void RemoveAt(int index)
        {
            lock (this.actions)
            {
                this.actions.Add(new KeyValuePair<IBaseObject, int>(null, index));
            }
        }

        /// <summary>Applies the recorded additions and removals to the list (a removal past its end is skipped).</summary>
        public void DoActions(IBaseList list)
        {
            if (list == null)
            {
                return;
            }

            lock (this.actions)
            {
                foreach (KeyValuePair<IBaseObject, int> action in this.actions)
                {
                    if (action.Key != null)
                    {
                        list.Add(action.Key);
                    }
                    else if (action.Value < list.Count)
                    {
                        list.RemoveAt(action.Value);
                    }
                }
            }
        }
    }
}

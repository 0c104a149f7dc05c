/*
 * Maps a base object to its child or parent rows as lists; ClearCache resets whatever the relation
 * caches.
 */
using System.Collections.Generic;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public interface ISmartListRelation
    {
        IList<IBaseObject> GetChildRows(IBaseObject parentObject);
        IList<IBaseObject> GetParentRows(IBaseObject childObject);
        void ClearCache();
    }
}

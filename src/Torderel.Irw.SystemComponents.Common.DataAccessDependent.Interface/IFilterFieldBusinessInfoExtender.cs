/*
 * Adds business info to a filter field and later refreshes it with a RefreshInfo. Both return
 * void, so any result lands on the field object passed in.
 */
using Torderel.Framework.FilterModel;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public interface IFilterFieldBusinessInfoExtender
    {
        void AddBusinessInfo(Context context, IFilterField refFilterField);
        void RefreshBusinessInfo(Context context, IFilterField refFilterField, RefreshInfo refreshInfo);
    }
}

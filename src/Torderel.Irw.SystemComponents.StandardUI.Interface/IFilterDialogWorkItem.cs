/*
 * Run starts a filter dialog from its parameters; OkClicked hands back an IFilter, while
 * CancelClicked and ExecuteClicked carry no data.
 */
using System;
using Torderel.Framework.EventModel;
using Torderel.Framework.FilterModel;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    public interface IFilterDialogWorkItem
    {
        IExtendedFilterWorkItem ExtendedFilterWI { get; set; }

        void Run(FilterDialogParams dialogParams);

        #region Events

        event EventHandler<DataEventArgs<IFilter>> OkClicked;

        event EventHandler<EventArgs> CancelClicked;

        event EventHandler<EventArgs> ExecuteClicked;

        #endregion
    }
}

/*
 * A property tool-window work item that also serves as a property navigator; it shows a smart part
 * or an empty page and reports property selection.
 */
using System;
using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    public interface IPropertyExplorerWorkItem : IToolWindowExplorerWorkItem, IPropertyNavigator
    {
        bool ReactToVisibleAction { get; set; }

        event EventHandler<PropertyExplorerSelectedPropertyEventArgs> PropertySelected;        

        void Show(ISmartPart smartPart);
        void ShowEmptyPage();
    }
}

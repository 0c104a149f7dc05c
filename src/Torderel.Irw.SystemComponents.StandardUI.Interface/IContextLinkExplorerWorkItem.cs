/*
 * A tool-window work item that holds pages of context links supplied by a manager. It shows either
 * one page or an empty page. It raises an event with a string before a link runs.
 */
using System;
using System.Collections.Generic;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    public interface IContextLinkExplorerWorkItem : IToolWindowExplorerWorkItem
    {
        bool ReactToVisibleAction { get; set; }

        IContextLinkManager ContextLinkManager { get; set; }
        IEnumerable<IContextLinkPage> ContextLinkPages { get; }
        IContextLinkPage CurrentPage { get; }

        event EventHandler<DataEventArgs<string>> BeforeLinkExecuted;

        /// <summary>
        /// ContainsPage, GetPage and AddPage all address pages by the same string key.
        /// </summary>
        IContextLinkPage AddPage(string key);
        bool ContainsPage(string key);
        IContextLinkPage GetPage(string key);

        void ShowEmptyPage();
        void ShowPage(IContextLinkPage page);

        /// <summary>
        /// Erstellt ein ToolWindow für einen ContextLinkExplorer.
        /// </summary>
        /// <param name="parSmartPart">SmartPart des ToolWindow.</param>
        void CreateToolWindow(ISmartPart parSmartPart);
    }
}

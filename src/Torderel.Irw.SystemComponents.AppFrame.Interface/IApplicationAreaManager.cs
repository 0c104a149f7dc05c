using System;
using Torderel.Framework;
using Torderel.Framework.PresentationModel.ObjectExplorer;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.EventModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface {
    /// <summary>
    /// Manages the navigation areas. Every item operation is addressed by an application area key
    /// together with an item or node key. The Boolean results report whether the change took effect
    /// rather than throwing. Wrap bulk changes in BeginUpdate and EndUpdate for the same area key.
    /// GetApplicationAreaKeysFromDynamicKey may return null, so callers must check for it.
    /// </summary>
    public interface IApplicationAreaManager {

        #region Public SimpleNavBar operations

        /// <summary>
        /// Gets the current selected <see cref="ApplicationArea"/>.
        /// </summary>
        /// <value>The selected <see cref="ApplicationArea"/>.</value>
        string CurrentApplicationArea {
            // Key of the selected area; CurrentApplicationAreaChanged is raised when it changes.
            get;
        }

        /// <summary>
        /// Occurs when the current <see cref="ApplicationArea"/> changes.
        /// </summary>
        event EventHandler CurrentApplicationAreaChanged;

        /// <summary>
        /// Switches to the <see cref="ApplicationArea"/> with the applicationAreaKey.
        /// </summary>
        /// <param name="applicationAreaKey">The key.</param>
        void BroadcastSelectApplicationArea(string applicationAreaKey);

        /// <summary>
        /// Determines whether the <see cref="ApplicationArea"/> is visible.
        /// </summary>
        /// <param name="applicationAreaKey">The key.</param>
        /// <returns>
        /// 	<see langword="true"/> if visible; otherwise, <see langword="false" />.
        /// </returns>
        bool IsApplicationAreaVisible(string applicationAreaKey);

        /// <summary>
        /// Determines whether the <see cref="ApplicationArea"/> is selected.
        /// </summary>
        /// <param name="applicationAreaKey">The key.</param>
        /// <returns>
        /// 	<see langword="true"/> if selected; otherwise, <see langword="false" />.
        /// </returns>
        bool IsApplicationAreaSelected(string applicationAreaKey);

        /// <summary>
        /// Gets the application area host page.
        /// </summary>
        /// <param name="applicationAreaKey">The application area key.</param>
        /// <returns>An <see cref="IObjectExplorerHostPage"/>.</returns>
        IObjectExplorerHostPage GetApplicationAreaHostPage(string applicationAreaKey);

        /// <summary>
        /// Gets the application area keys from a <see cref="ApplicationAreaItem"/> with the dynamic key.
        /// </summary>
        /// <returns>An array of application are keys or <see langword="null"/>.</returns>
        string[] GetApplicationAreaKeysFromDynamicKey(string dynamicKey);
        #endregion Public SimpleNavBar operations

        #region For use with the wrapper
        /// <summary>
        /// Begins the update.
        /// </summary>
        /// <param name="applicationAreaKey">The application area key.</param>
        void BeginUpdate(string applicationAreaKey);

        /// <summary>
        /// Ends the update.
        /// </summary>
        /// <param name="applicationAreaKey">The application area key.</param>
        void EndUpdate(string applicationAreaKey);

        /// <summary>
        /// Expands a <see cref="ApplicationAreaItem"/> if it is a node.
        /// </summary>
        /// <param name="nodeKey">The key of the node.</param>
        /// <returns>
        /// 	<see langword="true"/> if the node is expanded; otherwise, <see langword="false"/>.
        /// </returns>
        bool ExpandNode(string applicationAreaKey, string nodeKey);

        /// <summary>
        /// Collapses a <see cref="ApplicationAreaItem"/> if it is a node.
        /// </summary>
        /// <param name="nodeKey">The key of the node.</param>
        /// <returns>
        /// 	<see langword="true"/> if the node is collapsed; otherwise, <see langword="false"/>.
        /// </returns>
        bool CollapseNode(string applicationAreaKey, string nodeKey);

        /// <summary>
        /// Adds the specified <see cref="ApplicationAreaItem"/> to the Application Area.
        /// </summary>
        /// <param name="predecessorItemKey">The predecessor item key.</param>
        /// <param name="applicationAreaItemParams">The application area item.</param>
        /// <returns>
        /// 	<see langword="true"/> if added; otherwise, <see langword="false"/>.
        /// </returns>
        bool AddItem(string applicationAreaKey, string predecessorItemKey, ApplicationAreaItemParams applicationAreaItemParams);

        /// <summary>
        /// Adds the specified <see cref="ApplicationAreaItem"/> array to the Application Area.
        /// </summary>
        /// <param name="predecessorItemKey">The predecessor item key.</param>
        /// <param name="applicationAreaItemParams">The application area items.</param>
        /// <returns>
        /// 	<see langword="true"/> if added; otherwise, <see langword="false"/>.
        /// </returns>
        bool AddItems(string applicationAreaKey, string predecessorItemKey, ApplicationAreaItemParams[] applicationAreaItemParams);

        /// <summary>
        /// Removes a <see cref="ApplicationAreaItem"/> from the Application Area with the specified key
        /// </summary>
        /// <param name="itemKey">The key.</param>
        /// <returns>
        /// 	<see langword="true"/> if removed; otherwise, <see langword="false"/>.
        /// </returns>
        bool RemoveItem(string applicationAreaKey, string itemKey);

        /// <summary>
        /// Shows / Hides a <see cref="ApplicationAreaItem"/> from the Application Area with the specified key
        /// </summary>
        bool ShowOrHideItem(string applicationAreaKey, string itemKey, bool showOrHide);

        /// <summary>
        /// Removes all <see cref="ApplicationAreaItem"/>s from a specific node.
        /// </summary>
        /// <param name="nodeKey">The node key.</param>
        /// <returns>
        /// 	<see langword="true"/> if the items are removed; otherwise, <see langword="false"/>.
        /// </returns>
        bool RemoveAllChildItems(string applicationAreaKey, string nodeKey);

        /// <summary>
        /// Sets an object to <see cref="ApplicationAreaItem"/>.
        /// </summary>
        bool SetExtendedTag(string applicationAreaKey, string itemKey, object extendedTag);

        /// <summary>
        /// Gets an object from <see cref="ApplicationAreaItem"/>.
        /// </summary>
        object GetExtendedTag(string applicationAreaKey, string itemKey);


        /// <summary>
        /// Gets notified before a <see cref="ApplicationAreaItem"/> expands.
        /// </summary>
        event EventHandler<ApplicationAreaItemEventArgs> BeforeApplicationAreaItemExpanded;

        /// <summary>
        /// Gets notified if a <see cref="ApplicationAreaItem"/> is executed.
        /// </summary>
        event EventHandler<ApplicationAreaItemEventArgs> ApplicationAreaItemExecuted;

        /// <summary>
        /// Context menu will be shown.
        /// </summary>
        event EventHandler<DataEventArgs<ICommandBarControlTemplate>> BeforeContextMenuShown;
        #endregion For use with the wrapper
    }
}

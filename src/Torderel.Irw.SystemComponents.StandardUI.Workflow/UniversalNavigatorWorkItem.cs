namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.PresentationModel.Workspaces;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.StandardUI.Interface;
    using Torderel.Irw.SystemComponents.StandardUI.InternalShares;

    /// <summary>
    /// UniversalNavigatorWorkItem
    /// </summary> 
    [WorkItem("Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorWorkItem")]
    [TypeOptimizer]
    public class UniversalNavigatorWorkItem : WorkItemBase, IUniversalNavigatorWorkItem
    {
        /// <summary>selected Item Index</summary>
        private int selectedItemIndex;

        /// <summary>universal Navigator Parameters</summary>
        private UniversalNavigatorParams uniNavParam;

        /// <summary>item List</summary>
        private IList itemList;

        /// <summary>bool to indicate wether to send inner events</summary>
        private bool useEvents = true;

        /// <summary>selected item</summary>
        private object selectedItem;

        /// <summary>
        /// Event is triggered when navigated
        /// </summary>
        public event EventHandler<UniNavigatedEventArgs> Navigated;

        /// <summary>
        /// Event is triggered while navigating
        /// </summary>
        public event EventHandler<UniNavigatingCancelEventArgs> Navigating;

        /// <summary>
        /// Gets the item list.
        /// </summary>
        /// <value>The objects.</value>
        public IList ItemList
        {
            get
            {
                return this.itemList;
            }

            set
            {
                this.itemList = value;
                // The list is mirrored into State so the navigator view can read it; assigning to
                // the field alone would leave the view showing the old list.
                this.State["Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorItemsList"] = this.itemList;
            }
        }

        /// <summary>
        /// Run method
        /// </summary>
        /// <param name="workspace">IWorkspace</param>
        /// <param name="param">UniversalNavigatorParams</param>
        public void Run(IWorkspace workspace, UniversalNavigatorParams param)
        {
            Guard.ArgumentNotNull(workspace, "workspace");
            Guard.ArgumentNotNull(param, "param");

            this.uniNavParam = param;

            ISmartPartManager smartPartManager = this.Services.Get<ISmartPartManager>();

            // Controls are added in display order, left to right: First, Back, ComboBox, Next,
            // Last. With both button flags set and a combo box, that gives five entries; with
            // neither flag and no combo box the list is empty.
            IList<UniversalNavigatorControl> uniNavControl = new List<UniversalNavigatorControl>();
            if (param.ButtonFirstLast)
            {
                uniNavControl.Add(UniversalNavigatorControl.FirstButton);
            }

            if (param.ButtonPrevNext)
            {
                uniNavControl.Add(UniversalNavigatorControl.BackButton);
            }

            if (param.DisplayControl == UniNavDisplayControl.ComboBox)
            {
                uniNavControl.Add(UniversalNavigatorControl.DisplayComboBox);
            }

            if (param.ButtonPrevNext)
            {
                uniNavControl.Add(UniversalNavigatorControl.NextButton);
            }

            if (param.ButtonFirstLast)
            {
                uniNavControl.Add(UniversalNavigatorControl.LastButton);
            }

            this.State["Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorControls"] = uniNavControl;
            this.State["Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorZeroMargin"] = param.ZeroMargin;
            // The combo box parameters are copied so later changes to param.ComboBoxParams by the
            // caller do not reach the view's state.
            this.State["Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorComboBoxParams"] = UniNavComboBoxParams.Copy(param.ComboBoxParams);
            this.State["Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorButtonPickerParams"] = param.ButtonPickerParams;
            // A fresh Guid gives each Run its own smart part id, so running twice adds a second
            // view instead of reusing the first.
            ISmartPart uniNavView = smartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.StandardUI.InternalShares.UniversalNavigatorView", this);
            workspace.Show(uniNavView);
        }

        /// <summary>
        /// NavigateTo
        /// </summary>
        /// <param name="obj">object to find</param>
        /// <returns>true, if found</returns>
        public bool NavigateTo(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // The match uses the property named by SelectedValueColumnKey, so obj must expose that
            // property and ItemList must be set before this call.
            object result = ReflectionFind(obj, this.uniNavParam.ComboBoxParams.SelectedValueColumnKey, this.ItemList);

            if (result != null)
            {
                // useEvents is turned off so that setting the selection here does not forward
                // Navigating or Navigated to listeners. selectedItemIndex is moved to the found
                // item, so Next and Prev step from it.
                this.useEvents = false;
                this.SelectedItem = result;
                this.selectedItemIndex = this.ItemList.IndexOf(result);
                this.useEvents = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reflection find to show selected item
        /// </summary>
        /// <param name="obj">object</param>
        /// <param name="primaryKey">primary key</param>
        /// <param name="list">List to search item in</param>
        /// <returns>the found object</returns>
        private static object ReflectionFind(object obj, string primaryKey, IList list)
        {
            // This throws when obj has no property named primaryKey, because prop is then null.
            PropertyInfo prop = obj.GetType().GetProperty(primaryKey);
            object currentValue = prop.GetValue(obj, null);

            foreach (var item in list)
            {
                // The property read from obj's type is applied to every item, so all items must
                // have that property and the same type. An item whose value is null throws on
                // Equals.
                var valueOfItem = prop.GetValue(item, null);

                // Only the first item with an equal key value is returned, so later duplicates are
                // never reached.
                if (valueOfItem.Equals(currentValue))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// NavigateToNext
        /// </summary>
        /// <returns>true, if successful</returns>
        public bool NavigateToNext()
        {
            // The step starts from selectedItemIndex, which NavigateTo, Next and Prev update. At the last
            // item, for example index 4 of 5, the new index 5 is not below Count, so nothing
            // changes.
            int index = this.selectedItemIndex + 1;
            if (index < this.ItemList.Count)
            {
                this.SelectedItem = this.ItemList[index];
                this.selectedItemIndex = index;
                return true;
            }

            return false;
        }

        /// <summary>
        /// NavigateToPrev
        /// </summary>
        /// <returns>true, if successful</returns>
        public bool NavigateToPrev()
        {
            // At index 0 the new index -1 fails the check, so the selection stays on the first
            // item.
            int index = this.selectedItemIndex - 1;
            if (index >= 0)
            {
                this.SelectedItem = this.ItemList[index];
                this.selectedItemIndex = index;
                return true;
            }

            return false;
        }

        /// <summary>
        /// On Navigating
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">UniNavigatingCancelEventArgs</param>
        [EventSubscription("Navigating", Framework.EventModel.ThreadOption.UserInterface)]
        public void OnNavigating(object sender, UniNavigatingCancelEventArgs e)
        {
            // Events are forwarded only while useEvents is true, so selections made by NavigateTo
            // stay silent.
            if (this.Navigating != null && this.useEvents && e != null)
            {
                this.Navigating(this, e);
            }
        }

        /// <summary>
        /// On Navigated
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">UniNavigatedEventArgs</param>
        [EventSubscription("Navigation", Framework.EventModel.ThreadOption.UserInterface)]
        public void OnNavigated(object sender, UniNavigatedEventArgs e)
        {
            if (this.Navigated != null && this.useEvents && e != null)
            {
                // The selection is taken from the event only when someone handles Navigated. With
                // no handlers attached, State is not updated from the view.
                this.SelectedItem = e.SelectedItem;
                this.Navigated(this, e);
            }
        }

        /// <summary>
        /// Gets the selected item.
        /// </summary>
        /// <value>The selected item.</value>
        public object SelectedItem
        {
            get
            {
                return this.selectedItem;
            }

            set
            {
                this.selectedItem = value;
                // The value is written into State so the view shows it; null clears the shown
                // selection.
                this.State["Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorSelectedItems"] = this.selectedItem;
            }
        }

        /// <summary>
        /// Disposes the WorkItem and CAB instances.
        /// </summary>
        /// <param name="disposing">is the object explicitly disposed. Always true, since a finalizer is not implemented</param>
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check means a second Dispose call does not clear the fields again.
            // The base class is still called every time.
            if (disposing && !this.IsDisposed)
            {
                this.itemList = null;
                this.selectedItem = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Clears the selection
        /// </summary>
        public void ClearSelection()
        {
            this.SelectedItem = null;
        }
    }
}

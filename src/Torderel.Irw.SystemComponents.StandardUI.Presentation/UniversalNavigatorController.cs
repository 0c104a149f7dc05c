/*
 * Holds the navigator's shared state (control list, item list, selected item and display options)
 * and re-publishes navigation events. Each state property carries a key string, and a handler
 * tagged with the same key copies an incoming StateChangedEventArgs.NewValue into that property.
 * The Controls, ItemList and SelectedItem setters then raise PropertyChanged so bound views
 * refresh. The internal BroadCast methods let other code in the assembly raise Navigating and
 * Navigation with this controller as sender.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    using Torderel.Framework;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.StateModel;
    using Torderel.Irw.SystemComponents.StandardUI.InternalShares;
    using Torderel.Irw.SystemComponents.StandardUI.Interface;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;

    public class UniversalNavigatorController : INotifyPropertyChanged
    {
        private IList<UniversalNavigatorControl> controls;
        private IList itemList;
        private object selectedItem;

        public event PropertyChangedEventHandler PropertyChanged;

        [Torderel.Framework.EventModel.EventPublicationAttribute("Navigating", PublicationScope.ApplicationInstance)]
        public event System.EventHandler<UniNavigatingCancelEventArgs> Navigating;

        [Torderel.Framework.EventModel.EventPublicationAttribute("Navigation", PublicationScope.ApplicationInstance)]
        public event System.EventHandler<UniNavigatedEventArgs> Navigation;

        /// <summary>
        /// The caller creates and keeps the args object, and the same instance goes to every
        /// handler; since nothing is returned, the caller reads any changes handlers made from its
        /// own args afterward.
        /// </summary>
        internal void BroadCastNavigating(UniNavigatingCancelEventArgs eventArgs)
        {
            // Invoking an event with no subscribers throws NullReferenceException, so the call
            // only happens when a handler is attached.
            if (this.Navigating != null) (this.Navigating)(this, eventArgs);
        }

        internal void BroadCastNavigation(UniNavigatedEventArgs obj)
        {
            if (this.Navigation != null) (this.Navigation)(this, obj);
        }

        [Torderel.Framework.StateModel.StateChangedAttribute("Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorControls", ThreadOption.PublisherThread)]
        public void OnControlsChanged(object sender, StateChangedEventArgs se)
        {
            // The cast is direct, so a NewValue of another type throws InvalidCastException, while
            // a null NewValue clears the list and still notifies.
            if (se != null) this.Controls = (IList<UniversalNavigatorControl>) se.NewValue;
        }

        [Torderel.Framework.StateModel.StateChangedAttribute("Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorComboBoxParams", ThreadOption.PublisherThread)]
        public void OnComboBoxParamsChanged(object sender, StateChangedEventArgs se)
        {
            // This writes through an auto-property, so unlike Controls or ItemList no
            // PropertyChanged is raised and bound views are not told of the change.
            this.ComboBoxParams = (UniNavComboBoxParams) se.NewValue;
        }

        [Torderel.Framework.StateModel.StateChangedAttribute("Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorItemsList", ThreadOption.PublisherThread)]
        public void OnItemListChanged(object sender, StateChangedEventArgs se)
        {
            if (se != null) this.ItemList = (IList) se.NewValue;
        }

        [Torderel.Framework.StateModel.StateChangedAttribute("Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorSelectedItems", ThreadOption.PublisherThread)]
        public void OnSelectedItemChanged(object sender, StateChangedEventArgs se)
        {
            // No cast is applied, so any NewValue, null included, is accepted as the selection.
            if (se != null) this.SelectedItem = se.NewValue;
        }

        [Torderel.Framework.StateModel.StateAttribute("Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorControls")]
        public IList<UniversalNavigatorControl> Controls
        {
            get
            {
                return this.controls;
            }
            set
            {
                this.controls = value;
                // The field is stored before notifying so listeners that read Controls see the new
                // list; notification fires even when the same list is assigned again.
                if (this.PropertyChanged != null) (this.PropertyChanged)(this, new PropertyChangedEventArgs("Controls"));
            }
        }

        [Torderel.Framework.StateModel.StateAttribute("Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorItemsList")]
        public IList ItemList
        {
            get
            {
                return this.itemList;
            }
            set
            {
                this.itemList = value;
                if (this.PropertyChanged != null) (this.PropertyChanged)(this, new PropertyChangedEventArgs("ItemList"));
            }
        }

        [Torderel.Framework.StateModel.StateAttribute("Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorComboBoxParams")]
        public UniNavComboBoxParams ComboBoxParams { get; set; }

        [Torderel.Framework.StateModel.StateAttribute("Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorButtonPickerParams")]
        public UniNavButtonPickerParams ButtonPickerParams { get; private set; }

        [Torderel.Framework.StateModel.StateAttribute("Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorZeroMargin")]
        public bool ZeroMargin { get; set; }

        [Torderel.Framework.StateModel.StateAttribute("Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorSelectedItems")]
        public object SelectedItem
        {
            get
            {
                return this.selectedItem;
            }
            set
            {
                this.selectedItem = value;
                if (this.PropertyChanged != null) (this.PropertyChanged)(this, new PropertyChangedEventArgs("SelectedItem"));
            }
        }
    }
}

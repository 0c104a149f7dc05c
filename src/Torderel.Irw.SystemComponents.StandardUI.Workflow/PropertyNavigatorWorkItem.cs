using System;
using System.Collections.Generic;
using System.Linq;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    /// <summary>
    /// Arbeitseinheit für einen Property Navigator
    /// </summary>
    [TypeOptimizer, WorkItem("Torderel.Irw.SystemComponents.StandardUI.PropertyNavigatorWorkItem")]
    public sealed class PropertyNavigatorWorkItem : WorkItemBase, IPropertyNavigatorWorkItem, IPropertyNavigator
    {
        #region Private Variables

        IWorkspace workspace;

        #endregion


        #region Events

        /// <summary>
        /// Event tritt ein wenn eine erneute Eigenschaft hinzugefügt wurde
        /// </summary>
        public event EventHandler<PropertyNavigatorSelectedPropertyEventArgs> PropertySelected;
        [EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.SelectProperty", PublicationScope.WorkItem)]
        public event EventHandler<PropertyNavigatorSelectedPropertyEventArgs> SelectPropertyEventHandler;

        #endregion

        #region Constructor

        [InjectionConstructor]
        public PropertyNavigatorWorkItem()
        {
            // Arrow link images are on by default, as the property's own summary states.
            UseArrowLinkImages = true;
        }

        #endregion

        #region Public Methods and Properties

        string defaultPropertyPresentationResourceDataHandlerKey = "Torderel.Irw.Basis.SystemComponents.StandardUI";
        /// <summary>
        /// Wert welchen der Navigator als DefaultHandlerKey verwendet
        /// </summary>
        public string DefaultPropertyPresentationResourceDataHandlerKey
        {
            get
            {
                return defaultPropertyPresentationResourceDataHandlerKey;
            }

            set
            {
                this.defaultPropertyPresentationResourceDataHandlerKey = value;
            }
        }

        /// <summary>
        /// Fügt eine neue Property hinzu
        /// </summary>
        /// <param name="propertyPresentationKey">PresentationKey für die Bezeichnung der Eigenschaft im Eigenschaftsnavigator</param>
        /// <param name="propertyResourceDataHandlerKey">ResourceDataHandlerKey für die Bezeichnung der Eigenschaft im Eigenschaftsnavigator</param>
        /// <param name="propertySmartPart">Die neue Eigenschaft welche im Eigenschaften - SmartPart angezeigt wird</param>
        public void AddProperty(string propertyPresentationKey, string propertyResourceDataHandlerKey, ISmartPart propertySmartPart)
        {
            Guard.ArgumentNotNullOrEmptyString(propertyPresentationKey, "propertyPresentationKey");
            Guard.ArgumentNotNullOrEmptyString(propertyResourceDataHandlerKey, "propertyResourceDataHandlerKey");
            Guard.ArgumentNotNull(propertySmartPart, "propertySmartPart");

            AddPropertyToPage(DefaultPageKey, propertyPresentationKey, propertyResourceDataHandlerKey, propertySmartPart);
        }

        /// <summary>
        /// Fügt eine neue Property zu einer Seite des Property Navigators hinzu
        /// </summary>
        /// <param name="pageKey">Schlüssel der Seite zu der die Property hinzugefügt werden soll</param>
        /// <param name="propertyPresentationKey">PresentationKey für die Bezeichnung der Eigenschaft im Eigenschaftsnavigator</param>
        /// <param name="propertyResourceDataHandlerKey">ResourceDataHandlerKey für die Bezeichnung der Eigenschaft im Eigenschaftsnavigator</param>
        /// <param name="propertySmartPart">Die neue Eigenschaft welche im Eigenschaften - SmartPart angezeigt wird</param>
        public void AddPropertyToPage(string pageKey, string propertyPresentationKey, string propertyResourceDataHandlerKey, ISmartPart propertySmartPart)
        {
            Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");
            Guard.ArgumentNotNullOrEmptyString(propertyPresentationKey, "propertyPresentationKey");
            Guard.ArgumentNotNullOrEmptyString(propertyResourceDataHandlerKey, "propertyResourceDataHandlerKey");
            Guard.ArgumentNotNull(propertySmartPart, "propertySmartPart");

            PropertyNavigatorPageItem pageItem = GetPropertyPageItem(pageKey);
            // Adding with an existing presentation key replaces that entry instead of throwing.
            // The dictionary indexer is used on that path because Add would throw on a duplicate
            // key.
            bool added = pageItem.PropertyPresentationDictionary.ContainsKey(propertyPresentationKey);

            if (added)
            {
                // This overload replaces the entry but leaves the old entry's smart part in
                // SmartParts. A replaced smart part therefore stays registered until termination,
                // when it is no longer referenced by any entry.
                pageItem.PropertyPresentationDictionary[propertyPresentationKey] = new PropertyChoiceItem(propertyPresentationKey, propertyResourceDataHandlerKey, propertySmartPart.Key);

                // Smart parts are registered by key only once. A second property that uses an
                // already registered smart part key shares the existing instance, and the instance
                // passed in this call is not added.
                if (SmartParts.Contains(propertySmartPart.Key) == false)
                {
                    SmartParts.Add(propertySmartPart, propertySmartPart.Key);
                }
            }
            else
            {
                pageItem.PropertyPresentationDictionary.Add(propertyPresentationKey, new PropertyChoiceItem(propertyPresentationKey, propertyResourceDataHandlerKey, propertySmartPart.Key));

                if (SmartParts.Contains(propertySmartPart.Key) == false)
                {
                    SmartParts.Add(propertySmartPart, propertySmartPart.Key);
                }
            }
        }

        /// <summary>
        /// Fügt eine neue Property hinzu
        /// </summary>
        /// <param name="propertyPresentationKey">PresentationKey für die Bezeichnung der Eigenschaft im Eigenschaftsnavigator</param>
        /// <param name="propertyResourceDataHandlerKey">ResourceDataHandlerKey für die Bezeichnung der Eigenschaft im Eigenschaftsnavigator</param>
        /// <param name="propertyIconPresentationKey">PresentationKey für die Bezeichnung des Icons</param>
        /// <param name="propertyIconResourceDataHandlerKey">ResourceDataHandlerKey für die Bezeichnung des Icons</param>
        /// <param name="propertySmartPart">Die neue Eigenschaft welche im Eigenschaften - SmartPart angezeigt wird</param>
        public void AddProperty(string propertyPresentationKey, string propertyResourceDataHandlerKey, string propertyIconPresentationKey, string propertyIconResourceDataHandlerKey, ISmartPart propertySmartPart)
        {
            Guard.ArgumentNotNullOrEmptyString(propertyPresentationKey, "propertyPresentationKey");
            Guard.ArgumentNotNullOrEmptyString(propertyResourceDataHandlerKey, "propertyResourceDataHandlerKey");
            Guard.ArgumentNotNullOrEmptyString(propertyIconPresentationKey, "propertyIconPresentationKey");
            Guard.ArgumentNotNullOrEmptyString(propertyIconResourceDataHandlerKey, "propertyIconResourceDataHandlerKey");
            Guard.ArgumentNotNull(propertySmartPart, "propertySmartPart");

            AddPropertyToPage(DefaultPageKey, propertyPresentationKey, propertyResourceDataHandlerKey, propertyIconPresentationKey, propertyIconResourceDataHandlerKey, propertySmartPart);
        }

        /// <summary>
        /// Fügt eine neue Property zu einer Seite des Property Navigators hinzu
        /// </summary>
        /// <param name="pageKey">Schlüssel der Seite zu der die Property hinzugefügt werden soll</param>
        /// <param name="propertyPresentationKey">PresentationKey für die Bezeichnung der Eigenschaft im Eigenschaftsnavigator</param>
        /// <param name="propertyResourceDataHandlerKey">ResourceDataHandlerKey für die Bezeichnung der Eigenschaft im Eigenschaftsnavigator</param>
        /// <param name="propertyIconPresentationKey">PresentationKey für die Bezeichnung des Icons</param>
        /// <param name="propertyIconResourceDataHandlerKey">ResourceDataHandlerKey für die Bezeichnung des Icons</param>
        /// <param name="propertySmartPart">Die neue Eigenschaft welche im Eigenschaften - SmartPart angezeigt wird</param>
        public void AddPropertyToPage(string pageKey, string propertyPresentationKey, string propertyResourceDataHandlerKey, string propertyIconPresentationKey, string propertyIconResourceDataHandlerKey, ISmartPart propertySmartPart)
        {
            Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");
            Guard.ArgumentNotNullOrEmptyString(propertyPresentationKey, "propertyPresentationKey");
            Guard.ArgumentNotNullOrEmptyString(propertyResourceDataHandlerKey, "propertyResourceDataHandlerKey");
            Guard.ArgumentNotNullOrEmptyString(propertyIconPresentationKey, "propertyIconPresentationKey");
            Guard.ArgumentNotNullOrEmptyString(propertyIconResourceDataHandlerKey, "propertyIconResourceDataHandlerKey");
            Guard.ArgumentNotNull(propertySmartPart, "propertySmartPart");

            PropertyNavigatorPageItem pageItem = GetPropertyPageItem(pageKey);
            bool added = pageItem.PropertyPresentationDictionary.ContainsKey(propertyPresentationKey);

            if (added == true)
            {
                // When a presentation key is reused, the smart part registered for the old entry
                // is removed first. This happens even if it is the same instance as
                // propertySmartPart. The Contains check below then adds the new one back, so a
                // repeated add with the same smart part still ends with it registered once.
                ISmartPart propertyNavigatorSmartPart = SmartParts.Get(pageItem.PropertyPresentationDictionary[propertyPresentationKey].SmartPartKey);

                if (propertyNavigatorSmartPart != null)
                {
                    SmartParts.Remove(propertyNavigatorSmartPart);
                }

                pageItem.PropertyPresentationDictionary[propertyPresentationKey] = new PropertyChoiceItem(propertyPresentationKey, propertyResourceDataHandlerKey, propertyIconPresentationKey, propertyIconResourceDataHandlerKey, propertySmartPart.Key);

                if (SmartParts.Contains(propertySmartPart.Key) == false)
                {
                    SmartParts.Add(propertySmartPart, propertySmartPart.Key);
                }
            }
            else
            {
                pageItem.PropertyPresentationDictionary.Add(propertyPresentationKey, new PropertyChoiceItem(propertyPresentationKey, propertyResourceDataHandlerKey, propertyIconPresentationKey, propertyIconResourceDataHandlerKey, propertySmartPart.Key));
                
                if (SmartParts.Contains(propertySmartPart.Key) == false)
                {
                    SmartParts.Add(propertySmartPart, propertySmartPart.Key);
                }
            }
        }

        /// <summary>
        /// Wert gibt an ob im Property Navigator die Icons für bei der Verzweigung in die Eigenschaftsseiten angezeigt werden soll (Default = true)
        /// </summary>
        public bool UseArrowLinkImages { get; set; }

        public string DefaultPageKey
        {
            get
            {
                // This fixed key is the page used by every overload that takes no pageKey.
                return "DefaultPropertyNavigatorPage";
            }
        }

        /// <summary>
        /// Setzt die übergebene Eigenschaft auf sichtbar
        /// </summary>
        /// <param name="propertyPresentationKey">PresentationKey der Eigenschaft welche sichtbar gesetzt werden soll</param>
        public void SetPropertyVisible(string propertyPresentationKey)
        {
            Guard.ArgumentNotNullOrEmptyString(propertyPresentationKey, "propertyPresentationKey");

            PropertyNavigatorPageItem pageItem = GetPropertyPageItem(DefaultPageKey);

            if (pageItem != null)
            {
                // Uses the indexer, so an unknown presentation key throws KeyNotFoundException.
                // Callers must add the property before changing its visibility.
                pageItem.PropertyPresentationDictionary[propertyPresentationKey].Visible = true;
            }
        }

        /// <summary>
        /// Setzt die übergebene Eigenschaft auf sichtbar
        /// </summary>
        /// <param name="pageKey">Key der Pagetab welche die Eigenschaft enthält</param>
        /// <param name="propertyPresentationKey">PresentationKey der Eigenschaft welche sichtbar gesetzt werden soll</param>
        public void SetPropertyVisible(string pageKey, string propertyPresentationKey)
        {
            Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");
            Guard.ArgumentNotNullOrEmptyString(propertyPresentationKey, "propertyPresentationKey");

            PropertyNavigatorPageItem pageItem = GetPropertyPageItem(pageKey);

            if (pageItem != null)
            {
                pageItem.PropertyPresentationDictionary[propertyPresentationKey].Visible = true;
            }
        }

        /// <summary>
        /// Setzt die übergebene Eigenschaft auf unsichtbar
        /// </summary>
        /// <param name="propertyPresentationKey">PresentationKey der Eigenschaft welche unsichtbar gesetzt werden soll</param>
        public void SetPropertyInvisible(string propertyPresentationKey)
        {
            Guard.ArgumentNotNullOrEmptyString(propertyPresentationKey, "propertyPresentationKey");

            PropertyNavigatorPageItem pageItem = GetPropertyPageItem(DefaultPageKey);

            if (pageItem != null)
            {
                // Same rule as for SetPropertyVisible: the property must already exist on the
                // page, or the indexer throws.
                pageItem.PropertyPresentationDictionary[propertyPresentationKey].Visible = false;
            }
        }

        /// <summary>
        /// Setzt die übergebene Eigenschaft auf unsichtbar
        /// </summary>
        /// <param name="pageKey">Key der Pagetab welche die Eigenschaft enthält</param>
        /// <param name="propertyPresentationKey">PresentationKey der Eigenschaft welche unsichtbar gesetzt werden soll</param>
        public void SetPropertyInvisible(string pageKey, string propertyPresentationKey)
        {
            Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");
            Guard.ArgumentNotNullOrEmptyString(propertyPresentationKey, "propertyPresentationKey");

            PropertyNavigatorPageItem pageItem = GetPropertyPageItem(pageKey);

            if (pageItem != null)
            {
                pageItem.PropertyPresentationDictionary[propertyPresentationKey].Visible = false;
            }
        }

        /// <summary>
        /// Signalisiert dem System eine Eigenschaft ist selektiert worden
        /// </summary>
        /// <param name="propertyPresentationKey">PresentationKey der Property</param>
        /// <remarks>
        /// Ruft die Observer der Eigenschaft auf wenn eine Eigenschaft seitens des Aufrufers selektiert werden soll
        /// </remarks>
        public void SelectProperty(string propertyPresentationKey)
        {
            Guard.ArgumentNotNullOrEmptyString(propertyPresentationKey, "propertyPresentationKey");

            SelectPropertyOfPage(DefaultPageKey, propertyPresentationKey);
        }

        /// <summary>
        /// Signalisiert dem System eine Eigenschaft an einem Pagetab ist selektiert worden
        /// </summary>
        /// <param name="pageKey">Key der Pagetab welche die Eigenschaft enthält</param>
        /// <param name="propertyPresentationKey">PresentationKey der Property</param>
        /// <remarks>
        /// Ruft die Observer der Eigenschaft auf wenn eine Eigenschaft seitens des Aufrufers selektiert werden soll
        /// </remarks>
        public void SelectPropertyOfPage(string pageKey, string propertyPresentationKey)
        {
            Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");
            Guard.ArgumentNotNullOrEmptyString(propertyPresentationKey, "propertyPresentationKey");

            if (SelectPropertyEventHandler != null)
            {
                // Selection only publishes the topic at work item scope. The selected property is
                // stored and shown only when OnPropertySelected receives the matching
                // PropertySelected topic, and that path checks that the page and key exist.
                SelectPropertyEventHandler(this, new PropertyNavigatorSelectedPropertyEventArgs(pageKey, propertyPresentationKey));
            }
        }

        /// <summary>
        /// Bringt die Smart Parts des Property Navigators explizit in den Vordergrund.
        /// </summary>
        public void ShowPage(string pageKey)
        {
            Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");

            PropertyNavigatorPageItem pageItem = GetPropertyPageItem(pageKey);
            // Calls the workspace field, which is set only in RunPropertyNavigator. Calling this
            // before the work item has run, or after it has terminated, fails on a null workspace.
            // An unknown page key also creates a new, empty page here before it is shown.
            workspace.Show(this.SmartParts.Get(pageItem.PropertyNavigatorSmartPartKey));
        }

        /// <summary>
        /// Legt die Anzeigeart der Eigenschaftsseite fest
        /// </summary>
        /// <param name="displayType">Anzeigeart der Eigenschaftsseite</param>
        public void SetDisplayType(DisplayType displayType)
        {
            // DisplayType is passed to a null guard. If it is a value type, this check never
            // fails.
            Guard.ArgumentNotNull(displayType, "displayType");

            SetDisplayType(DefaultPageKey, displayType);
        }

        /// <summary>
        /// Legt die Anzeigeart einer Eigenschaftsseite fest
        /// </summary>
        /// <param name="pageKey">Key der Pagetab</param>
        /// <param name="displayType">Anzeigeart der Eigenschaftsseite</param>
        public void SetDisplayType(string pageKey, DisplayType displayType)
        {
            Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");
            Guard.ArgumentNotNull(displayType, "displayType");

            PropertyNavigatorPageItem pageItem = GetPropertyPageItem(pageKey);

            if (pageItem != null)
            {
                pageItem.DisplayType = displayType;
            }
        }

        /// <summary>
        /// Legt die Anzeigeart aller Eigenschaftsseiten fest
        /// </summary>
        /// <param name="displayType">Anzeigeart der Eigenschaftsseite</param>
        public void SetDisplayTypeOfAllPages(DisplayType displayType)
        {
            Guard.ArgumentNotNull(displayType, "displayType");

            foreach (KeyValuePair<string, PropertyNavigatorPageItem> pair in this.pageDictionary)
            {
                pair.Value.DisplayType = displayType;
            }
        }

        /// <summary>
        /// Gibt die Eigenschaft von der PropertyNavigatorSmartPart der Default-Page wieder
        /// </summary>
        /// <returns>Smartpart von der PropertyNavigatorSmartPart</returns>
        public ISmartPart GetPropertySmartPart()
        {
            return GetPropertySmartPart(DefaultPageKey);
        }

        /// <summary>
        /// Gibt die Eigenschaft von der PropertyNavigatorSmartPart an einem Pagetab wieder
        /// </summary>
        /// <param name="pageKey">Key der Pagetab welche die Eigenschaftsnavigator enthält</param>
        /// <returns>Smartpart von der PropertyNavigatorSmartPart</returns>
        public ISmartPart GetPropertySmartPart(string pageKey)
        {
            Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");

            PropertyNavigatorPageItem pageItem = GetPropertyPageItem(pageKey);

            if (pageItem != null)
            {
                return this.SmartParts.Get(pageItem.PropertyNavigatorSmartPartKey);
            }

            // Unreachable in practice, because GetPropertyPageItem never returns null. An unknown
            // page key creates a page and returns its new navigator smart part.
            return null;
        }

        #endregion


        #region Event Consumption

        /// <summary>
        /// Ereignisbehandlung wenn eine Property selektiert wurde 
        /// </summary>
        /// <param name="sender">Sender des Ereignisses</param>
        /// <param name="eventArgs">Event-Argumente desses Ereignisses</param>
        [EventSubscription("topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.PropertySelected", ThreadOption.UserInterface)]
        public void OnPropertySelected(object sender, PropertyNavigatorSelectedPropertyEventArgs eventArgs)
        {
            // A topic can still arrive after termination, when pageDictionary has already been set
            // to null. This guard keeps the handler from reaching the cleared state.
            if (this.Status != WorkItemStatus.Terminated)
            {
                // Unknown pages and unknown presentation keys are ignored without a trace. This
                // keeps the handler from creating pages the way GetPropertyPageItem would.
                if (eventArgs != null && this.pageDictionary.ContainsKey(eventArgs.PageKey) && this.pageDictionary[eventArgs.PageKey].PropertyPresentationDictionary.ContainsKey(eventArgs.PropertyPresentationKey))
                {
                    // The selection is recorded before the view is shown. It stays recorded even
                    // if the workspace or smart part is missing and only a trace is written.
                    this.pageDictionary[eventArgs.PageKey].SelectedProperty = eventArgs.PropertyPresentationKey;

                    IWorkspace workSpace = Workspaces[this.pageDictionary[eventArgs.PageKey].PropertyWorkspaceKey];
                    ISmartPart propertySmartPart = this.SmartParts.Get(this.pageDictionary[eventArgs.PageKey].PropertyPresentationDictionary[eventArgs.PropertyPresentationKey].SmartPartKey);

                    if (workSpace != null && propertySmartPart != null)
                    {
                        workSpace.Show(propertySmartPart);
                    }
                    else
                    {
                        if (workSpace == null)
                        {
                            Tracer.Critical(TraceCategories.Default, "PropertyWorkspace null {0}", this.pageDictionary[eventArgs.PageKey].PropertyWorkspaceKey);
                        }
                        if (propertySmartPart == null)
                        {
                            Tracer.Critical(TraceCategories.Default, "PropertySmartPart null {0}", this.pageDictionary[eventArgs.PageKey].PropertyPresentationDictionary[eventArgs.PropertyPresentationKey].SmartPartKey);
                        }
                    }

                    // PropertySelected is raised even when showing the view failed. Subscribers
                    // therefore cannot assume that the property's view is visible.
                    if (PropertySelected != null)
                    {
                        PropertySelected(this, eventArgs);
                    }
                }
            }
        }

        #endregion


        #region Private Methods and Variables

        Dictionary<string, PropertyNavigatorPageItem> pageDictionary = new Dictionary<string, PropertyNavigatorPageItem>();
        /// <summary>
        /// Never returns null. An unknown key creates and registers a new page instead. Because of
        /// this, the null checks on the returned page in the callers never take the else path.
        /// </summary>
        private PropertyNavigatorPageItem GetPropertyPageItem(string pageKey)
        {
            if (pageDictionary.ContainsKey(pageKey) == false)
            {
                PropertyNavigatorPageItem newPageItem = new PropertyNavigatorPageItem();
                this.pageDictionary.Add(pageKey, newPageItem);
                // Every new page publishes the whole page dictionary and its own key into the work
                // item State. The page smart part created next is given this work item, so it can
                // read these entries. Later pages overwrite the page-key entry, so it always holds
                // the most recently created page.
                this.State[typeof(PropertyNavigatorPageItem).Namespace + ".PropertyNavigatorPageDictionary"] = this.pageDictionary;
                this.State[typeof(PropertyNavigatorPageItem).Namespace + ".PropertyNavigatorPageKey"] = pageKey;

                // Each page gets a fresh GUID as the key of its navigator smart part. Two pages
                // therefore never share a navigator view, even when their page keys differ only in
                // case or formatting.
                newPageItem.PropertyNavigatorSmartPartKey = Guid.NewGuid().ToString();
                // The navigator view is created the first time any call touches an unknown page
                // key. Lookups such as SetPropertyVisible or ShowPage can therefore create a page
                // and its view as a side effect.
                this.SmartPartManager.AddNewSmartPart(newPageItem.PropertyNavigatorSmartPartKey, "Torderel.Irw.SystemComponents.StandardUI.InternalShares.PropertyNavigatorSmartPart", this);

                return newPageItem;
            }
            else
            {
                return pageDictionary[pageKey];
            }
        }

        /// <summary>
        /// Löscht die SmartParts aus der SmartPartCollection (SmartParts werden noch vom FormFilter refenziert und würden deshalb nicht gelöscht werden)
        /// </summary>
        private void RemoveSmartPartsFromSmartPartCollection()
        {
            if (this.SmartParts != null)
            {
                foreach (KeyValuePair<string, PropertyNavigatorPageItem> pair in this.pageDictionary)
                {
                    foreach (KeyValuePair<string, PropertyChoiceItem> propertyPair in pair.Value.PropertyPresentationDictionary)
                    {
                        ISmartPart propertySmartPartNavigatorPart = this.SmartParts.Get(propertyPair.Value.SmartPartKey);

                        if (propertySmartPartNavigatorPart != null)
                        {
                            SmartParts.Remove(propertySmartPartNavigatorPart);
                        }
                    }
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Performs default execution for this WorkItem. Activates the property navigator view
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();

            RunPropertyNavigator();
        }

        /// <summary>
        /// Executed before Terminate. Change args.Cancel to cancel Termination
        /// </summary>
        /// <param name="args"></param>
        /// <remarks>
        ///  Entfernt alle PropertySmartParts vom entsprechenden SmartPart des PropertyNavigators
        /// </remarks>
        protected override void OnTerminating(System.ComponentModel.CancelEventArgs args)
        {
            // Property smart parts are removed before base termination runs. The summary above
            // RemoveSmartPartsFromSmartPartCollection states that other holders still reference
            // them, so they would otherwise stay in the collection. This must run while
            // pageDictionary is still populated, because OnTerminated clears it.
            this.RemoveSmartPartsFromSmartPartCollection();

            base.OnTerminating(args);
        }

        /// <summary>
        /// Final actions to take when terminating
        /// </summary>
        protected override void OnTerminated()
        {
            // This runs after base termination. Nulling the dictionary and the events drops
            // references to pages and subscribers, so the work item does not keep them alive.
            this.workspace = null;

            pageDictionary.Clear();
            pageDictionary = null;
            PropertySelected = null;
            SelectPropertyEventHandler = null;

            base.OnTerminated();
        }

        #endregion

        #region Interface Methods

        /// <summary>
        /// Runs this work item, in a blocking mode.
        /// This allows the interface to force the work item to be a background/worker work item that still
        /// provides full UI capabilities, including user-specific menus, toolbars and styleguided composite
        /// views, but without having to support threading.
        /// </summary>
        void IPropertyNavigatorWorkItem.Run()
        {
            base.Run();
        }

        /// <summary>
        /// Setzung der Properties (visible, ...) und Anzeigen des PropertyNavigators
        /// </summary>
        private void RunPropertyNavigator()
        {
            Tracer.Information(TraceCategories.Default, "PropertyNavigatorWorkItem: RunPropertyNavigator");

            // An empty DefaultWorkspaceKey and a key that names no workspace raise two distinct
            // exceptions, so callers can tell the two cases apart.
            if (DefaultWorkspaceKey.Length == 0)
            {
                //dann muss der Eigenschaftsnavigator über eine spezielle Exception abbrechen
                throw new DefaultWorkspaceKeyEmptyException("RunPropertyNavigatorWorkItem");
            }

            this.workspace = Workspaces.Get(DefaultWorkspaceKey);

            if (this.workspace == null)
            {
                //dann muss der Eigenschaftsnavigator über eine spezielle Exception abbrechen
                throw new DefaultWorkspaceKeyNotExistsException();
            }

            // Only the first page in enumeration order is shown at start. Dictionary enumeration
            // order is not guaranteed, so it is not certain that this is the first page added. If
            // no property was ever added, no page exists and nothing is shown.
            foreach (KeyValuePair<string, PropertyNavigatorPageItem> pair in this.pageDictionary)
            {
                ShowPage(pair.Key);
                break;
            }
        }

        #endregion
    }
}

/*
 * Hosts the building-block editing view as a work item and links it to the rest of the application
 * through its State dictionary. Setters mirror Bausteine and ApplicationVariables into State keys,
 * and the view settings are rebuilt into State whenever FocusOnTextBox changes or the run starts.
 * When the run starts, OnRunStarted opens an SDI workspace, stores Sprache and the settings, then
 * creates and shows the smart part. SaveChanges raises an event and then reads the selected list
 * back from State.
 */
using Torderel.Framework.EventModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Business.BSV;
using System;
using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.IrwDruck.Workflow
{
    /// <summary>
    /// IrwDruckBSVarbeitsumgebleungen Implementierung
    /// </summary>
    [Framework.WorkItemModel.WorkItem("Torderel.Irw.SystemComponents.IrwDruck.IrwDruckBSVBausteinWorkItem")]
    [Framework.ActionModel.ActionContext("WorkItem")]
    public class IrwDruckBSVBausteinWorkItem : WorkItemBase, IIrwDruckBSVBausteinWorkItem
    {       
        [EventPublication("IRWDruck.BSV.WriteBausteinChangesIntoState", PublicationScope.WorkItem)]
        public event EventHandler<EventArgs> WriteBausteinChangesIntoState;

        /// <summary>
        /// Initialisiert die Klasse mit ihren Voreinstellungen
        /// </summary>
        [Framework.ObjectBuilder.InjectionConstructor]
        public IrwDruckBSVBausteinWorkItem()
        {

        }

        /// <summary>
        /// Backing store for ApplicationVariables, reached only through that property.
        /// </summary>
        private List<IVariable> mApplicationVariables { get; set; }

        public List<IVariable> ApplicationVariables
        {
            get
            {
                return mApplicationVariables;
            }
            set
            {
                mApplicationVariables = value;
                // Each assignment also publishes the list under this State key; later changes to
                // the list's contents do not run this again.
                State["Torderel.Irw.SystemComponents.IrwDruck.BSV.BSVVariables"] = mApplicationVariables;
            }
        }

        public List<BausteinViewData> Bausteine
        {
            get
            {
                return bausteine;
            }
            set
            {
                bausteine = value;
                // State is updated only on assignment through this setter; SaveChanges reads the
                // same key back into the field.
                State["Torderel.Irw.SystemComponents.IrwDruck.BSV.SelectedBausteine"] = bausteine;
            }
        }

        /// <summary>
        /// Copied into State only by RefreshSettings, so a change after the run takes effect at the
        /// next FocusOnTextBox assignment; the same holds for ShowDescription.
        /// </summary>
        public bool IsReadOnly { get; set; }

        public bool ShowDescription { get; set; }

        public int FocusOnTextBox
        {
            get
            {
                return focusOnTextbox;
            }

            set
            {
                focusOnTextbox = value;
                // Rebuilds the whole settings object from the current IsReadOnly, ShowDescription
                // and this value.
                RefreshSettings();
            }
        }

        public BSVSprache Sprache { get; set; }

        public void SaveChanges()
        {
            // The read-back right after this call picks up whatever a handler stored under the
            // SelectedBausteine key.
            WriteBausteinChangesIntoState(this, null);
            // Assigns the field, not the property, so the value is not written to State again.
            bausteine = (List<BausteinViewData>)State["Torderel.Irw.SystemComponents.IrwDruck.BSV.SelectedBausteine"];
        }

        public void SetFocus()
        {
            // Only sets the flag; nothing here resets it to false.
            State["IrwDruck.BSV.SetFocus"] = true;
        }

        /// <summary>
        /// Öffnet das IRWDruck-Formularverwalung-Hauptfenster
        /// </summary>
        private void RunIrwDruckBaustein()
        {
            // WICHTIG
            // ************************************************
            // DIESE PRÜFUNGEN AM ANFANG JEDER UNTERANWENDUNG
            // DURCHFÜHREN!
            if (DefaultWorkspaceKey.Length == 0)
            {
                throw new DefaultWorkspaceKeyEmptyException("RunLayoutVariantenWorkItem");
            }

            // Workspace, in dem die Anwendung aufgerufen werden soll
            workspace = Workspaces.Get(DefaultWorkspaceKey);
            if (workspace == null)
            {
                throw new DefaultWorkspaceKeyNotExistsException();
            }                        

            // SDI-Workspace erstellen, der nach Unterlösungsende
            // geschlossen wird
            Framework.PresentationModel.Workspaces.IShellWorkspace shellWorkspace = CreateSdiWorkspace();         
            
            // Sprache and the settings go into State before the smart part is created, so they are
            // already present when it is built.
            State["Torderel.Irw.SystemComponents.IRWDruck.BSV.Sprache"] = Sprache;

            RefreshSettings();

            viewBausteinMain = SmartPartManager.AddNewSmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBausteinSmartPart", "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBausteinSmartPart", this);

            // Views, die terminiert werden müssen, wenn die Unterlösung
            // geschlossen wird, definieren
            RegisterTerminatingResponsibleItems(shellWorkspace, viewBausteinMain);

            // Views, die ihre letzten Einstellungen speichern und sie beim
            // Starten der Unterlösung nach Wiedereröffnung wieder Aufheben
            // sollen, registrieren
            RegisterSettingsResponsibleSmartPart(viewBausteinMain, "viewBausteinMain");

            // Views in den Workspace laden
            workspace.Show(viewBausteinMain);
        }

        private void RefreshSettings()
        {
            BausteinViewSettings bausteinViewSettings = new BausteinViewSettings()
            {
                IsReadOnly = IsReadOnly,
                ShowDescription = ShowDescription,
                FocusOnTextBox = FocusOnTextBox
            };
            State["Torderel.Irw.SystemComponents.IrwDruck.BSV.BausteinViewSettings"] = bausteinViewSettings;
        }

        #region Overrides of RunnableApplicationWorkItem

        /// <summary>
        /// Führt die Anwendung aus
        /// </summary>
        protected override void OnRunStarted()
        {
            // The base run logic completes first, then the view is opened.
            base.OnRunStarted();
            RunIrwDruckBaustein();
        }

        #endregion

        /// <summary>
        /// Workspace looked up by DefaultWorkspaceKey in which the view is shown.
        /// </summary>
        private Framework.PresentationModel.Workspaces.IWorkspace workspace;
        private Framework.PresentationModel.SmartParts.ISmartPart viewBausteinMain;
        private List<BausteinViewData> bausteine;
        private int focusOnTextbox;
    }
}

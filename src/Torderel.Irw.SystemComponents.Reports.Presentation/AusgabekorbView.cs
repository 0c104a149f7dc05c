/*
 * Modal dialog that lets the user pick a document output container for a list of files and then
 * hands the files to it. On load it restores saved settings and creates a
 * DocumentContainerSelectionView smart part through the ISmartPartManager. It configures that part
 * with the file count and the saved container choice, and shows it in the deck workspace. OK turns
 * each filename into a document info tagged with ClientId, calls Process, copies the container
 * choice back into the settings and saves them. OK and Cancel both remove the embedded smart part
 * and close the parent form.
 */
using Torderel.DocumentOutputContainer;
using Torderel.Framework;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.Windows.Forms.ViewBinding;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Torderel.Framework.ActionModel;
using Torderel.Framework.PresentationModel.Workspaces;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    [SmartPart("Torderel.Irw.SystemComponents.Reports.AusgabekorbSmartPart")]
    [ActionContext("View")]
    public partial class AusgabekorbView : UserControlBase, ISmartPartInfoProvider, IAusgabekorbView
    {
        /// <summary>
        /// Captured in AusgabekorbView_Load, so HandleOnEnableOkButton depends on Load having run
        /// first.
        /// </summary>
        private SynchronizationContext synchronizationContext;

        #region IAusgabekorbView Member
        /// <summary>
        /// Callers fill this list before the view loads. Its count goes to the selection view at
        /// load, and each entry becomes one document on OK.
        /// </summary>
        public List<string> FilenameList
        {
            get { return filenameList; }
        }
        private readonly List<string> filenameList = new List<string>();
        /// <summary>
        /// Smart part created on load and removed by RemoveSmartPartFromSmartPartManager; null
        /// means none is currently registered.
        /// </summary>
        private ISmartPart sp; //IWindow
        /// <summary>
        /// Platform object of sp, cast to the selection view interface. It is configured on load
        /// and supplies CreateDocumentInfo and Process on OK.
        /// </summary>
        private IDocumentContainerSelectionView dcsv;

        /// <summary>
        /// Added as the ClientId document property of every document created on OK.
        /// </summary>
        private int clientId;
        public int ClientId
        {
            get { return clientId; }
            set { clientId = value; }
        }

        /// <summary>
        /// Makes the hosting window a fixed, centered, modal dialog with OK and Cancel as its
        /// accept and cancel buttons.
        /// </summary>
        private WindowSmartPartInfo windowSmartPartInfo;
        /// <summary>
        /// Stays empty until Load sets the key; LoadSettings and SaveSettings both skip their work
        /// while it is empty.
        /// </summary>
        private string settingsKey = string.Empty;
        /// <summary>
        /// LoadSettings falls back to a new instance, so this is never null once Load has run.
        /// </summary>
        private AusgabekorbSettings settings;

        #endregion IAusgabekorbView Member

        public AusgabekorbView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it reads smartPartInfo1.Title and the two
            // buttons created there.
            InitializeSmartPartInfos();
            this.filenameList.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                bool isDisposed = this.IsDisposed;
            }
            // Removing the smart part here is skipped when CloseView has already removed it and
            // cleared sp.
            if (disposing && (components != null))
            {
                RemoveSmartPartFromSmartPartManager();
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The ObjectBuilder CreateNew attribute has the builder create and inject a new controller
        /// instance.
        /// </summary>
        [CreateNew]
        public AusgabekorbController Controller
        {
            get;
            set;
        }

        /// <summary>
        /// Handles the EnableOkButton topic from the document output container; a null argument is
        /// ignored.
        /// </summary>
        [EventSubscription("Torderel.DocumentOutputContainer.Presentation.EnableOkButton")]
        public void HandleOnEnableOkButton(object sender, DataEventArgs<bool> e)
        {
            if (e != null)
            {
                // Post queues the change on the context captured at load, because the event may
                // arrive on another thread. It does not wait for the update to run.
                synchronizationContext.Post(delegate
                {
                    this.Ok_button.Enabled = e.Data;
                }, null);
            }
        }

        /// <summary>
        /// Delegates to infoProvider, which holds both smartPartInfo1 and the WindowSmartPartInfo
        /// added at construction.
        /// </summary>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            return infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        public event EventHandler RefreshSmartPartInfo;

        void FireRefreshSmartPartInfo()
        {
            if (RefreshSmartPartInfo != null)
                RefreshSmartPartInfo(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reload all SmartPartInfos
        /// </summary>
        private void InitializeSmartPartInfos()
        {
            windowSmartPartInfo = new WindowSmartPartInfo();

            windowSmartPartInfo.Title = smartPartInfo1.Title;
            windowSmartPartInfo.ShowIcon = false;
            windowSmartPartInfo.AcceptButton = this.Ok_button;
            windowSmartPartInfo.CancelButton = this.Cancel_button;
            windowSmartPartInfo.BorderStyle = FormBorderStyle.FixedDialog;
            windowSmartPartInfo.MaximizeBox = false;
            windowSmartPartInfo.MinimizeBox = false;
            // Modal with CenterParent, so the dialog blocks its owner until OK or Cancel closes
            // the parent form.
            windowSmartPartInfo.Modal = true;
            windowSmartPartInfo.ShowInTaskbar = false;
            windowSmartPartInfo.StartPosition = FormStartPosition.CenterParent;

            infoProvider.Items.Add(windowSmartPartInfo);
        }

        /// <summary>
        /// Änderungen / Initialisierungen bei Laden des Views
        /// </summary>
        private void AusgabekorbView_Load(object sender, EventArgs e)
        {
            // When no context is current, a plain SynchronizationContext is used, and its Post
            // runs callbacks on a thread-pool thread.
            synchronizationContext = SynchronizationContext.Current ?? new SynchronizationContext();
            // The key must be set before LoadSettings, which reads nothing while it is empty.
            settingsKey = "AusgabekorbViewSettings";
            LoadSettings();
            // A new GUID gives each dialog instance its own smart part id in the manager.
            sp = this.WorkItem.Services.Get<ISmartPartManager>().AddNewSmartPart(
                        Guid.NewGuid().ToString(),
                        "Torderel.DocumentOutputContainer.DocumentContainerSelectionView",
                        this.WorkItem);
            // The as-cast yields null when the platform object does not implement
            // IDocumentContainerSelectionView.
            dcsv = ((IWindow)sp).PlatformObject as IDocumentContainerSelectionView;
            dcsv.ShowEmptyPages = false;
            dcsv.ShowJoin = false;
            // Only the count is passed here; the filenames are handed over on OK. So FilenameList
            // must be filled before the view loads.
            dcsv.Documents = this.FilenameList.Count;
            IDocumentContainerSelectionData dcsd = dcsv.CreateDocumentContainerSelectionData();
            dcsd.OpenDocumentContainer = this.settings.Open;
            // With no stored container, for example on the first run, the user document container
            // id is used.
            if (this.settings.Container == null) { this.settings.Container = "Torderel.DocumentOutputContainer.UserDocumentContainer"; }
            dcsd.DocumentContainerId = this.settings.Container;
            // Exactly one selection entry is supplied, and OK reads index 0 back from this same
            // list.
            dcsv.DocumentContainerSelectionDataList = new List<IDocumentContainerSelectionData> { dcsd };
            if (dcsv != null)
            {
                this.deckWorkspaceAusgkorb.Show(dcsv);
            }
        }


        /// <summary>
        /// Um den CheckBox-Haken "webLine sofort öffnen" zu setzen wird die DCSV WindowsForm verwendet.
        /// </summary>
        private void SetOpenApplicationCheckBox(bool checkOpen)
        {
            // Only true does anything; false leaves the check box unchanged.
            if (checkOpen)
            {
                if (sp != null)
                {
                    //Zugriff via Reflection, da direkte Methode fehlschlägt
                    object dcsv = ((IWindow)sp).PlatformObject;
                    Type dcsvType = dcsv.GetType();
                    // Needs the concrete selection view type to have a non-public instance field
                    // named openCheckBox; GetField returns null if there is none.
                    FieldInfo fieldInfo = dcsvType.GetField("openCheckBox", BindingFlags.NonPublic | BindingFlags.Instance);
                    object checkBox = fieldInfo.GetValue(dcsv);
                    Type checkBoxType = checkBox.GetType();
                    PropertyInfo prop = checkBoxType.GetProperty("CheckState");
                    prop.SetValue(checkBox, CheckState.Checked, null);
                }
            }

        }

        #region OK-Button Click-Event

        private void Ok_button_Click(object sender, EventArgs e)
        {
            // With no filenames nothing is processed and no settings are saved, but the dialog
            // still closes.
            if (this.filenameList != null && this.filenameList.Count > 0)
            {
                IList<IDocumentInfo> documentInfoList = new List<IDocumentInfo>();
                foreach (string filename in this.filenameList)
                {
                    // The document name is the filename without its extension, e.g.
                    // C:\out\Rechnung.pdf gives Rechnung, and the full path goes in as the second
                    // argument.
                    IDocumentInfo documentInfo = this.dcsv.CreateDocumentInfo(Path.GetFileNameWithoutExtension(filename), filename);
                    if (documentInfo != null)
                        documentInfo.AddDocumentItemProperty("Torderel.DocumentOutputContainer.ClientId", "Torderel.DocumentOutputContainer.ClientId", this.clientId, true);
                    documentInfoList.Add(documentInfo);
                }

                if (documentInfoList.Count > 0)
                {
                    // All documents go to the container in a single call.
                    this.dcsv.Process(documentInfoList);

                    //getestete Einstellungen bei DCSV speichern.
                    IList<IDocumentContainerSelectionData> list = dcsv.DocumentContainerSelectionDataList;
                    // Read back after Process, so the container and open flag chosen in the
                    // embedded view become the starting values next time.
                    settings.Open = list[0].OpenDocumentContainer;
                    settings.Container = list[0].DocumentContainerId;
                }
                // Settings are saved only on this path; Cancel never saves.
                SaveSettings();
            }

            // Reached on every outcome, including an empty file list.
            CloseView();
        }

        #endregion OK-Button Click-Event

        #region Cancel-Button Click-Event

        private void Cancel_button_Click(object sender, EventArgs e)
        {
            // Closes without saving, so a container change made in the embedded view is not
            // persisted.
            CloseView();
        }

        #endregion Cancel-Button Click-Event

        /// <summary>
        /// Schließt den Dialog
        /// </summary>
        /// <remarks>
        /// Entfernt auch den SmartPart aus dem SmartPartManager
        /// </remarks>
        private void CloseView()
        {
            // Removal happens before the parent form closes and clears sp, so the later Dispose
            // call does not remove it again.
            RemoveSmartPartFromSmartPartManager();
            this.ParentForm.Close();
        }

        #region SmartpartManager

        private void RemoveSmartPartFromSmartPartManager()
        {
            // The null check lets both CloseView and Dispose call this method without removing the
            // smart part twice.
            if (sp != null) //Smartpart existiert schon, also auf getestete Einstellungen aktualisieren
            {
                //Smartpart wieder entfernen, da dessen Status sich evtl. geändert hat
                this.WorkItem.Services.Get<ISmartPartManager>().RemoveSmartPart(sp, this.WorkItem);
                sp = null;
            }
        }

        #endregion SmartpartManager

        #region Einstellungen laden/speichern

        private void LoadSettings()
        {
            try
            {
                // Reads only when the settings manager has an active context key and a settings
                // key is set. Otherwise, or when reading throws, defaults are used.
                if (!string.IsNullOrEmpty(this.SettingsManager.ActiveSettingsContextKey)
                    && !string.IsNullOrEmpty(settingsKey))
                {
                    settings = SettingsManager.ReadSettings<AusgabekorbSettings>(settingsKey);
                }
            }
            catch (Exception e)
            {
                // Failures are traced and swallowed, so the dialog still opens with default
                // settings.
                Helper.TraceError(ReportsOPCodes.PresentationCommon, e);
            }

            if (settings == null)
            {
                settings = new AusgabekorbSettings();
            }
        }

        private void SaveSettings()
        {
            try
            {
                if (this.SettingsManager != null && settings != null && !string.IsNullOrEmpty(settingsKey))
                {
                    settings.IsDirty = true; //changed

                    SettingsManager.WriteSettings(settings, settingsKey);
                }
            }
            catch (Exception e)
            {
                // Write failures are only traced; OK still closes the dialog.
                Helper.TraceError(ReportsOPCodes.PresentationCommon, e);
            }
        }
        #endregion Einstellungen laden/speichern
    }
}

using System;

using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Description: Parameter zum Erzeugen eines ToolItems.
    /// Category: Constructors
    /// </summary>
    public sealed class ToolItemParam
    {
        private WorkItemOpenMode openMode;

        /// <summary>
        /// Tool items default to text plus image unless a constructor passes a different style.
        /// </summary>
        private CommandBarControlTemplateStyle commandBarControlTemplateStyle =
            CommandBarControlTemplateStyle.TextAndImage;

        /// <summary>
        /// The string fields start empty rather than null; PredecessorItemKey has no initializer
        /// and stays null until it is set.
        /// </summary>
        private string commandBarHostKey = string.Empty;

        private string parentToolItemKey = string.Empty;

        private string resourceDataHandlerRef = string.Empty;

        /// <summary>
        /// ShowImage is the only flag that starts as true; ShowText and BeginGroup start false.
        /// </summary>
        private bool showImage = true;

        private string toolItemName = string.Empty;

        #region Constructoren

        #region Common

        /// <summary> Constructor. </summary>
        /// <param name="targetWorkItem">Target WorkItem.</param>
        public ToolItemParam(UIWorkItem targetWorkItem)
        {
            // This constructor stores the work item without a null check, and it leaves the hosts
            // and keys unset.
            this.TargetWorkItem = targetWorkItem;
            // The default insert position is after the predecessor; unlike MenuItemParam, every
            // constructor here sets it.
            this.InsertMode = ItemInsertMode.AfterPredecessor;
        }

        #endregion

        #region Constructoren

        /// <summary> Constructor. </summary>
        /// <param name="targetWorkItem">Target WorkItem.</param>
        /// <param name="actionSourceHost">Action source host.</param>
        /// <param name="commandBarHost">Command bar host.</param>
        /// <param name="commandBarKey">Key der zu verwendenden Command Bar.</param>
        /// <param name="toolItemKey">Key des zu verwendenden ToolItems.</param>
        /// <param name="commandBarControlTemplateStyle">Stil der Command Bar.</param>
        public ToolItemParam(
            UIWorkItem targetWorkItem,
            IActionSourceHost actionSourceHost,
            ICommandBarHost commandBarHost,
            string commandBarKey,
            string toolItemKey,
            CommandBarControlTemplateStyle commandBarControlTemplateStyle)
        {
            // No argument is checked here, so null values are passed on as given.
            this.TargetWorkItem = targetWorkItem;
            this.ActionSourceHost = actionSourceHost;
            this.CommandBarHost = commandBarHost;
            this.CommandBarKey = commandBarKey;
            this.ToolItemKey = toolItemKey;
            this.commandBarControlTemplateStyle = commandBarControlTemplateStyle;
            this.InsertMode = ItemInsertMode.AfterPredecessor;
        }

        /// <summary> Constructor. </summary>
        /// <param name="targetWorkItem">Target WorkItem.</param>
        /// <param name="actionSourceHost">Action source host.</param>
        /// <param name="commandBarHostKey">Key der zu verwendenden Command Bar Host.</param>
        /// <param name="commandBarKey">Key der zu verwendenden Command Bar.</param>
        /// <param name="toolItemKey">Key des zu verwendenden ToolItems.</param>
        /// <param name="commandBarControlTemplateStyle">Stil der Command Bar.</param>
        public ToolItemParam(
            UIWorkItem targetWorkItem,
            IActionSourceHost actionSourceHost,
            string commandBarHostKey,
            string commandBarKey,
            string toolItemKey,
            CommandBarControlTemplateStyle commandBarControlTemplateStyle)
        {
            // This variant names the command bar host by key and leaves CommandBarHost null.
            this.TargetWorkItem = targetWorkItem;
            this.ActionSourceHost = actionSourceHost;
            // Writing the field directly means a null passed here overrides the empty-string
            // default.
            this.commandBarHostKey = commandBarHostKey;
            this.CommandBarKey = commandBarKey;
            this.ToolItemKey = toolItemKey;
            this.commandBarControlTemplateStyle = commandBarControlTemplateStyle;
            this.InsertMode = ItemInsertMode.AfterPredecessor;
        }

        #endregion

        #endregion

        #region Öffentliche Eigenschaften

        /// <summary>
        /// Liefert die Action-Source-Host-Instanz.
        /// </summary>
        public IActionSourceHost ActionSourceHost { get; set; }

        /// <summary>
        /// Liefert die Command-Bar-Host-Instanz.
        /// </summary>
        public ICommandBarHost CommandBarHost { get; set; }

        /// <summary>
        /// Key der zu verwendenden CommandBarHost.
        /// </summary>
        public string CommandBarHostKey
        {
            get
            {
                return this.commandBarHostKey;
            }

            set
            {
                this.commandBarHostKey = value;
            }
        }

        /// <summary>
        /// Key der zu verwendenden Command Bar.
        /// Im Normalfall ist das '.mnu'.
        /// </summary>
        public string CommandBarKey { get; set; }

        /// <summary>
        /// Liefert oder setzt das Target-WorkItem.
        /// </summary>
        public UIWorkItem TargetWorkItem { get; set; }

        /// <summary>
        /// Eindeutiger Identifizierungsschlüssel. Das zugrunde liegende Attribut hat mehr Priorität als einzelne Methodenaufrufe.
        /// </summary>
        public string ToolItemKey { get; set; }

        /// <summary>
        /// Name des ToolItems.
        /// Im Normalfall ist das '.mnu'.
        /// </summary>
        public string ToolItemName
        {
            get
            {
                return this.toolItemName;
            }

            set
            {
                this.toolItemName = value;
            }
        }

        /// <summary>
        /// Key des ToolItems, auf welches sich das momentane bezieht.
        /// </summary>
        public string ParentToolItemKey
        {
            get
            {
                return this.parentToolItemKey;
            }

            set
            {
                this.parentToolItemKey = value;
            }
        }

        /// <summary>
        /// Typ des Elements.
        /// </summary>
        public CommandBarControlTemplateStyle CommandBarControlTemplateStyle
        {
            get
            {
                return this.commandBarControlTemplateStyle;
            }

            set
            {
                this.commandBarControlTemplateStyle = value;
            }
        }

        /// <summary>
        /// BeginGroup.
        /// </summary>
        public bool BeginGroup { get; set; }

        /// <summary>
        /// True (Defaultwert), wenn das zo zu generierende ActionToolItem am CommandBarHost engebunden wird.
        /// </summary>
        public bool ShowImage
        {
            get
            {
                return this.showImage;
            }

            set
            {
                this.showImage = value;
            }
        }

        /// <summary>
        /// Wenn True wird der Text auch auf der ActionMetaData angezeigt.
        /// </summary>
        public bool ShowText { get; set; }

        /// <summary>
        /// Typ des OpenModes auf das sich das GenericAbstractLauncher-Interface bezieht:
        ///   "None": bezeichnet einen VorwärtsDialog ohne ResultProcessing -> Aufruf mit Show().
        ///   "Dialog": bezeichnet einen ModalenDialog mit ResultProcessing -> Aufruf mit ShowDialog().
        ///   "Command": bezeichnet einen VorwärtsCommando mit Resultprocessing -> Aufruf mit ExecuteCommand().
        ///   "Execute": bezeichnet einen RückwärtsCommando mit ResultProcessing -> Aufruf mit Execute().
        ///   "Inplace": bezeichnet einen Inplace ohne ResultProcessing -> Aufruf mit Show().
        /// </summary>
        public WorkItemOpenMode OpenMode
        {
            get
            {
                return this.openMode;
            }

            set
            {
                this.openMode = value;
            }
        }

        /// <summary>
        /// Liefert oder setzt den Datenbezugs-Handler.
        /// </summary>
        public string ResourceDataHandlerRef
        {
            get
            {
                return this.resourceDataHandlerRef;
            }

            set
            {
                this.resourceDataHandlerRef = value;
            }
        }

        /// <summary>
        /// Prioritätsangabe des CommandBarItems. Default ist 0.
        /// </summary>
        public int Priority { get; set; }

        /// <summary>
        /// Liefert oder setzt den Vorgängerschlüssel.
        /// </summary>
        public string PredecessorItemKey { get; set; }

        /// <summary>
        /// Liefert oder setzt den Einfügemodus.
        /// </summary>
        public ItemInsertMode InsertMode { get; set; }

        #endregion
    }
}

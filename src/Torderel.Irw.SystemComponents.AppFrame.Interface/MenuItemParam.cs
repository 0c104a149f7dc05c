using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Description: Parameter zum Erzeugen eines MenuItems.
    /// Category: Constructors
    /// </summary>
    public sealed class MenuItemParam
    {
        /// <summary>
        /// With no initializer, openMode starts at the enum's default value.
        /// </summary>
        private WorkItemOpenMode openMode;

        /// <summary>
        /// Items default to text plus image unless a constructor passes a different style.
        /// </summary>
        private CommandBarControlTemplateStyle commandBarControlTemplateStyle =
            CommandBarControlTemplateStyle.TextAndImage;

        /// <summary>
        /// The string fields start empty rather than null, so the short constructor leaves every
        /// key and name empty.
        /// </summary>
        private string commandBarHostKey = string.Empty;

        private string menuItemName = string.Empty;

        private string parentMenuItemKey = string.Empty;

        private string predecessorMenuItemKey = string.Empty;

        private string resourceDataHandlerRef = string.Empty;

        private string shortCut = string.Empty;

        #region Constructoren
        #region Common

        /// <summary> Constructor. </summary>
        /// <param name="targetWorkItem">Target WorkItem.</param>
        public MenuItemParam(UIWorkItem targetWorkItem)
        {
            // This constructor stores the work item without a null check, and it leaves the hosts
            // and keys unset.
            this.TargetWorkItem = targetWorkItem;
            // The default insert position is after the predecessor item; the key-based constructor
            // below does not set this.
            this.InsertMode = ItemInsertMode.AfterPredecessor;
        }

        #endregion

        #region Constructoren

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="targetWorkItem">Target WorkItem.</param>
        /// <param name="actionSourceHost">Action source host.</param>
        /// <param name="commandBarHost">Command bar host.</param>
        /// <param name="commandBarKey">Key der zu verwendenden Command Bar.</param>
        /// <param name="menuItemKey">Key des zu verwendenden MenuItems.</param>
        /// <param name="parentMenuItemKey">Key des zu verwendenden übergeordneten MenuItems.</param>
        /// <param name="commandBarControlTemplateStyle">Stil der Command Bar.</param>
        public MenuItemParam(
            UIWorkItem targetWorkItem,
            IActionSourceHost actionSourceHost,
            ICommandBarHost commandBarHost,
            string commandBarKey,
            string menuItemKey,
            string parentMenuItemKey,
            CommandBarControlTemplateStyle commandBarControlTemplateStyle)
        {
            // No argument is checked here, so null hosts or keys reach the consumer as given.
            this.TargetWorkItem = targetWorkItem;
            this.ActionSourceHost = actionSourceHost;
            this.CommandBarHost = commandBarHost;
            this.CommandBarKey = commandBarKey;
            this.MenuItemKey = menuItemKey;
            // Writing the field directly means a null passed here overrides the empty-string
            // default.
            this.parentMenuItemKey = parentMenuItemKey;
            this.commandBarControlTemplateStyle = commandBarControlTemplateStyle;
            this.InsertMode = ItemInsertMode.AfterPredecessor;
        }

        /// <summary> Constructor. </summary>
        /// <param name="targetWorkItem">Target WorkItem.</param>
        /// <param name="actionSourceHost">Action source host.</param>
        /// <param name="commandBarHostKey">Key des zu verwendenden CommandBarHosts.</param>
        /// <param name="commandBarKey">Key der zu verwendenden Command Bar.</param>
        /// <param name="menuItemKey">Key des zu verwendenden MenuItems.</param>
        /// <param name="parentMenuItemKey">Key des zu verwendenden übergeordneten MenuItems.</param>
        /// <param name="commandBarControlTemplateStyle">Stil der Command Bar.</param>
        public MenuItemParam(
            UIWorkItem targetWorkItem,
            IActionSourceHost actionSourceHost,
            string commandBarHostKey,
            string commandBarKey,
            string menuItemKey,
            string parentMenuItemKey,
            CommandBarControlTemplateStyle commandBarControlTemplateStyle)
        {
            // This variant names the command bar host by key and leaves CommandBarHost null.
            this.TargetWorkItem = targetWorkItem;
            this.ActionSourceHost = actionSourceHost;
            this.commandBarHostKey = commandBarHostKey;
            this.CommandBarKey = commandBarKey;
            this.MenuItemKey = menuItemKey;
            this.parentMenuItemKey = parentMenuItemKey;
            // InsertMode is not assigned in this constructor, so it keeps the enum's default
            // value, unlike the other two constructors.
            this.commandBarControlTemplateStyle = commandBarControlTemplateStyle;
        }

        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// Liefert die Action-Source-Host-Instanz.
        /// </summary>
        public IActionSourceHost ActionSourceHost { get; set; }

        /// <summary>
        /// Liefert die Command-Bar-Host-Instanz.
        /// </summary>
        public ICommandBarHost CommandBarHost { get; set; }

        /// <summary>
        /// Legt fest, ob das angegebene Image gesetzt werden soll, oder ggf. schon verhandene Bilder
        /// nicht überschrieben werden sollen.
        /// </summary>
        public bool ForceImage { get; set; }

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
        public string MenuItemKey { get; set; }

        /// <summary>
        /// Name des zu generierenden MenuItems.
        /// Im Normalfall ist das '.mnu'.
        /// </summary>
        public string MenuItemName
        {
            get
            {
                return this.menuItemName;
            }

            set
            {
                this.menuItemName = value;
            }
        }

        /// <summary>
        /// ShortCut des zu generierenden MenuItems.
        /// Im Normalfall ist das '.txt'.
        /// </summary>
        public string ShortCut
        {
            get
            {
                return this.shortCut;
            }

            set
            {
                this.shortCut = value;
            }
        }

        /// <summary>
        /// Key des MenuItems, auf welches sich das momentane bezieht.
        /// </summary>
        public string ParentMenuItemKey
        {
            get
            {
                return this.parentMenuItemKey;
            }

            set
            {
                this.parentMenuItemKey = value;
            }
        }

        /// <summary>
        /// Key des MenuItems, dem im Ursprungs-MenuContainer vorgelagert ist.
        /// Bei erfolgter Änderung am entsprechenden MenuContainer wird das hier angebene Element berücksichtigt.
        /// </summary>
        public string PredecessorMenuItemKey
        {
            get
            {
                return this.predecessorMenuItemKey;
            }

            set
            {
                this.predecessorMenuItemKey = value;
            }
        }

        /// <summary>
        /// Legt die Einfügeposition fest.
        /// </summary>
        public ItemInsertMode InsertMode { get; set; }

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
        /// Trennlinie (AFTER).
        /// </summary>
        public bool BeginGroup { get; set; }

        /// <summary>
        /// Bei False (den Defaultwert) wird das MenuItem in das untergeordnete Kontext-Menü-UseCase eingebettet.
        /// Bei True wird das MenuItem dagegen in der unteren Tool-Bar (Footer) eingebettet.
        /// </summary>
        public bool AddAsShellToolItem { get; set; }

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
        /// Liefert oder setzt, ob ein Image angezeigt werden soll.
        /// Es wird ein Image gesucht, dessen Name mit dem des Action-Objektes korrespondiert.
        /// </summary>
        public bool ShowImage { get; set; }

        #endregion
    }
}

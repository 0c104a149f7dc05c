using System.Windows.Forms;

using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;

#pragma warning disable 1591

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Description: Klasse, welche u.a. dazu dient, ein dynamisches Kontext-Menü auf einem beliebigen Control zu erzeugen.
    ///   Zu beachten: separate Zuweisung des Kontext-Menüs auf dem eigenen Control für die automatische Statusprüfung!
    /// Category: Constructor
    /// </summary>
    public sealed class ContextMenuControlParam
    {
        /// <summary>
        /// All four Include flags and the auto-stating flag start as true, so a caller only has to
        /// switch off the entries it does not want.
        /// </summary>
        private bool includeCopy = true;

        private bool includeDelete = true;

        private bool includeHelp = true;

        private bool includePaste = true;

        /// <summary>
        /// With true, the command bar host is registered on the control for automatic status
        /// checks; set false when the caller registers it itself or wants no registration.
        /// </summary>
        private bool registerCommandBarHostForAutoStating = true;

        /// <summary> Constructor. </summary>
        /// <param name="targetWorkItem">Target WorkItem.</param>
        /// <param name="actionSourceHost">Action source host.</param>
        /// <param name="commandBarHost">Command bar host.</param>
        /// <param name="control">The control to use with the context menu.</param>
        public ContextMenuControlParam(
            UIWorkItem targetWorkItem,
            IActionSourceHost actionSourceHost,
            ICommandBarHost commandBarHost,
            Control control)
        {
            // All four arguments are checked before any is stored, so a failed check leaves no
            // half-built parameter object behind.
            Guard.ArgumentNotNull(targetWorkItem, "targetWorkItem");
            Guard.ArgumentNotNull(actionSourceHost, "actionSourceHost");
            Guard.ArgumentNotNull(commandBarHost, "commandBarHost");
            Guard.ArgumentNotNull(control, "control");

            // The properties have public setters, so these non-null values can later be replaced,
            // including with null; the guards only cover construction.
            this.TargetWorkItem = targetWorkItem;
            this.ActionSourceHost = actionSourceHost;
            this.CommandBarHost = commandBarHost;
            this.Control = control;
        }

        /// <summary>
        /// Liefert die Action-Source-Host-Instanz.
        /// </summary>
        public IActionSourceHost ActionSourceHost { get; set; }

        /// <summary>
        /// Liefert die Command-Bar-Host-Instanz.
        /// </summary>
        public ICommandBarHost CommandBarHost { get; set; }

        /// <summary>
        /// Wenn 'true' wird der CommandBarHost am Control registriert,
        /// andernfalls wird der Kontext davon ausgegangen, dass die Registrierung
        /// von außerhalb erfolgt, oder gar nicht geschehen soll.
        /// Defaultmässig wird 'true' verwendet.
        /// </summary>
        public bool RegisterCommandBarHostForAutoStating
        {
            get
            {
                return this.registerCommandBarHostForAutoStating;
            }

            set
            {
                this.registerCommandBarHostForAutoStating = value;
            }
        }

        /// <summary>
        /// Control,für welches ein Context Menu generiert wird.
        /// </summary>
        public Control Control { get; set; }

        /// <summary>
        /// Kontext-Menü-Element "Kopieren" wird generiert.
        /// </summary>
        public bool IncludeCopy
        {
            get
            {
                return this.includeCopy;
            }

            set
            {
                this.includeCopy = value;
            }
        }

        /// <summary>
        /// Kontext-Menü-Element "Einfügen" wird generiert.
        /// </summary>
        public bool IncludePaste
        {
            get
            {
                return this.includePaste;
            }

            set
            {
                this.includePaste = value;
            }
        }

        /// <summary>
        /// Kontext-Menü-Element "Löschen" wird generiert.
        /// </summary>
        public bool IncludeDelete
        {
            get
            {
                return this.includeDelete;
            }

            set
            {
                this.includeDelete = value;
            }
        }

        /// <summary>
        /// Kontext-Menü-Element "Hilfe" wird generiert.
        /// </summary>
        public bool IncludeHelp
        {
            get
            {
                return this.includeHelp;
            }

            set
            {
                this.includeHelp = value;
            }
        }

        /// <summary>
        /// Liefert oder setzt das Target-WorkItem.
        /// </summary>
        public UIWorkItem TargetWorkItem { get; set; }
    }
}

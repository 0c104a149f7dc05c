using Torderel.Framework.PresentationModel.StatusBars;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Irw.Kernel;
using Torderel.Irw.Kernel.Presentation;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Status bar settings; set the flags before Run, because Run configures the status bar once at
    /// startup.
    /// </summary>
    public interface IStandardStatusBarWorkItem
    {
        #region Properties

        /// <summary>
        /// These flags choose which events the status bar subscribes to; they are read at Run.
        /// </summary>
        bool SubscribeToChangeUseCaseInfoEvent { get; set; }
        bool SubscribeToChangeWaitSymbolEvent { get; set; }
        bool SubscribeToChangeWaitSymbolForBackgroundProcessEvent { get; set; }
        bool SubscribeToProgressEvents { get; set; }
        /// <summary>
        /// These flags choose which panels are shown; the Possible flags only allow a display,
        /// while the events actually trigger it.
        /// </summary>
        bool ShowUserInfo { get; set; }
        bool ShowUseCaseInfo { get; set; }
        bool ShowCurrencyInfo { get; set; }
        bool ShowDataPath { get; set; }
        bool ShowBusinessInfo { get; set; }
        bool ShowProgressBarPossible { get; set; }
        bool ShowWaitSymbolPossible { get; set; }
        bool ShowWaitSymbolForBackgroundProcessPossible { get; set; }
        /// <summary>
        /// Handlers for the wait symbol events, for foreground work and for background work.
        /// </summary>
        void ChangeWaitSymbol(object parent, WaitSymbolEventArgs args);
        void ChangeWaitSymbolForBackgroundProcess(object parent, WaitSymbolEventArgs args);
        /// <summary>
        /// Progress follows Show, then Update, then Stop.
        /// </summary>
        void ShowProgressBar(StatusBarProgressShowArgs args);
        void UpdateProgressBar(StatusBarProgressUpdateArgs args);
        void StopProgressBar();

        /// <summary>
        /// Gibt den Schlüssel für die Statusleiste an, die verwendet werden soll.
        /// Nur verwendet, wenn kein StatusBarView für den entsprechenden WorkItem vorhanden ist.
        /// </summary>
        string StatusBarHostKey { get; set; }

        /// <summary>
        /// Gibt den Schlüssel für eine vorhandene Statusleiste an, die verwendet werden soll.
        /// Das ist der Standard-Schlüssel.
        /// </summary>
        string StatusBarKey { get; set; }

        /// <summary>
        /// Liest die aktuellen Benutzer
        /// </summary>
        string UserInfo { get; set; }

        /// <summary>
        /// Liest den aktuellen Mandanten
        /// </summary>
        string UseCaseInfo { get; set; }

        /// <summary>
        /// Liest die Mandantenbeschreibung
        /// </summary>
        string BusinessInfo { get; set; }

        /// <summary>
        /// Context that supplies the user and use-case information shown.
        /// </summary>
        Context Context { get; set; }

        /// <summary>
        /// Liefert den IStatusBar aus der internen Statushaltung. Wenn noch keine API erzeugt wurde, dann null.
        /// </summary>
        IStatusBar StatusBar { get; }

        #endregion

        /// <summary>
        /// Ruft für das Status-WI die Run-Anweisung auf, welche die Statusleiste in die übergebene Workspace einlagert und diese einmalig für den Start konfiguriert.
        /// </summary>
        void Run(IShellWorkspace shellws);

        /// <summary>
        /// Ruft für das Status-WI die Run-Anweisung mit einer bestimmten HostView des StatusbarSmartParts auf, falls diese mehrfach vorhanden wäre.
        /// des Smartparts.
        /// </summary>
        void Run(IShellWorkspace shellws, string sbhk, string sbk);
    }
}

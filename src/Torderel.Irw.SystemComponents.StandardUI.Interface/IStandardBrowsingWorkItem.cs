using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Torderel.Framework.EventModel;
using Torderel.Framework.FilterModel;
using Torderel.Framework.Messages;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// List browser. Assign the Read, Write, Delete and CreateNew delegates before Run, because the
    /// list loads and saves through them. The side explorers are reached through the properties and
    /// are available once Run has been called.
    /// </summary>
    public interface IStandardBrowsingWorkItem : ISupportContextRefresh, ISupportBestandRefresh
    {
        #region Methods

        /// <summary>
        /// Liefert den manuell hinzugefügten SmartPartLoaded
        /// </summary>
        Action<IStandardBrowsingWorkItem> OnUserSmartPartLoaded { get; set; }

        /// <summary>
        /// Liefert den manuell hinzugefügten SmartPartLoaded
        /// </summary>
        Action<IStandardBrowsingWorkItem> OnUserBottomSmartPartLoaded { get; set; }

        /// <summary>
        /// Ermöglicht das Hinzufügen einer eigenen Aktion auf einen Doppelklick in der Liste
        /// </summary>
        Action<IStandardBrowsingWorkItem, object> OnSelectedRowDoubleClickedUserAction { get; set; }

        /// <summary>
        /// Ermöglicht das Hinzufügen einer eigenen Aktion nachdem die Daten geladen und an das Grid gebunden wurden.
        /// Prüft noch mal auf Leserechte! Das Grid kann noch Längen anpassen!
        /// </summary>
        Action<IStandardBrowsingWorkItem> OnLoadDataAndBindedToGridCompleted { get; set; }


        /// <summary>
        /// Start des LateBinding.
        /// </summary>
        /// <param name="context">Aktueller Context.</param>
        /// <param name="workspaceKey">Workspace für die StandardBrowsingView.</param>
        /// <param name="setup">Objekt mit den Setupdaten für das WI.</param>
        void Run(Context context, string workspaceKey, StandardBrowsingSetup setup);

        /// <summary>
        /// Liefert den SmartPart der ListBrowserView. Attraktiv, wenn man zusätzliche Sonderelemente ins Listenfenster hängen möchte.
        /// Der SmartPart muss ein BaseSmartPart sein. New ProzessHandling: Im SmartPartLoaded dann den Result für die Hosts selbst in die CollectionService legen,
        /// ggfls auch die anderen SmartParts die angezeigt werden können, sollten SmartParts vom Typ BaseSmartPart sein.
        /// </summary>
        ISmartPart ListbrowserSmartPart { get; }

        /// <summary>
        /// Liefert der ContextLinkExplorer WorkItem im internen State, so dass der Benutzer Links hinzufügen kann.
        /// </summary>
        IContextLinkExplorerWorkItem ContextLinkExplorer { get; }

        /// <summary>
        /// Liefert der HelpExplorer WorkItem im internen State, so dass der Benutzer den HelpExplorerTexte übergeben kann.
        /// </summary>
        IHelpExplorerWorkItem HelpExplorer { get; }

        /// <summary>
        /// Lief, SmartPart zum Anzeige der Details. Im Prinzip ist es nichts anderes, wie der DetailsNavigatorSmartPart. Im SmartPartLoaded wird
        /// über ein ISupportDetailsNavigation-Interface der WorkItem abgefragt und an das StandardBrowsing-Item übertragen. Der StandardDetailsWorkItem
        /// stellt dann das Verhältnis der JobPlaner-ListenBrowser zum DetailsNavigator her. So wie es im StandardDetailsWorkItem.OnPageSelected realisiert ist, soll
        /// es auch im PlanerItem passieren.
        /// </summary>
        IDetailsExplorerWorkItem DetailsExplorer { get; }

        /// <summary>
        /// Liefert der PropertyExplorer WorkItem im internen State, so dass der Benutzer Links hinzufügen kann.
        /// </summary>
        IPropertyExplorerWorkItem PropertyExplorer { get; }

        /// <summary>
        /// Liefert den DataQualityExplorer.
        /// </summary>
        IDataQualityExplorerWorkItem DataQualityExplorer { get; }

        /// <summary>
        /// Liefert den WorkItem des FilterSelectButton, den das WorkItem zeigt.
        /// </summary>
        IFilterSelectButtonWorkItem FilterSelectButton { get; }

        /// <summary>
        /// Liefert den StandardDrucken-SubWorkItem, der im WorkItem verwendet wird.
        /// </summary>
        WorkItemBase PrintHelperWorkItem { get; }

        #endregion

        #region Properties

        /// <summary>
        /// The reason for the most recent read.
        /// </summary>
        ReadReason ReadReason { get; }


        /// <summary>
        /// Getter liefert die interne Delegate-Eigenschaft für LoadData, unerlässlich!
        /// Man muss allerdings nicht alle Delegates selbst holen, wenn man es z. B. über .GetType() nachsieht,
        /// das erledigt automatisch einer der Konstruktoren.
        /// </summary>
        ProccessReadData ReadDataDelegate { get; set; }

        /// <summary>
        /// Getter liefert die interne Delegate-Eigenschaft für DeleteData, unerlässlich!
        /// </summary>
        ProccessDeleteData DeleteDataDelegate { get; set; }

        /// <summary>
        /// Getter liefert die interne Delegate-Eigenschaft für WriteData, unerlässlich!
        /// </summary>
        ProccessWriteData WriteDataDelegate { get; set; }

        /// <summary>
        /// Getter liefert die interne Delegate-Eigenschaft für CreateNewData, unerlässlich!
        /// </summary>
        ProccessCreateNewData CreateNewDataDelegate { get; set; }

        /// <summary>
        /// Optional hook for messages that carry a target.
        /// </summary>
        ProccessMessageWithTargetOccurs MessageWithTargetOccursDelegate { get; set; }
        /// <summary>
        /// Optional hook for adding custom context links when the links are set up.
        /// </summary>
        ProcessCustomContextLinksInitialization CustomContextLinksInitializationDelegate { get; set; }


        /// <summary>
        /// Liefert die bei Run gesetzte Eigenschaft SetNoDataUseCase.
        /// </summary>
        bool UseCaseReadOnly { get; set; }

        /// <summary>
        /// Liefert den im StandardBrowsingView zugeordneten Context.
        /// </summary>
        IFilterContext FilterContext { get; }

        /// <summary>
        /// Liefert ein Verzeichnis der verwendeten Nachrichten-Keys.
        /// </summary>
        IDictionary<MessageReason, MessageDefinition> MessageKeyDictionary { get; }

        ///<summary>
        ///Liefert den DeckworkspaceView des WorkItems
        ///</summary>
        IDeckWorkspaceView DeckworkspaceView { get; }

        ///<summary>
        ///Liefert Informationen über die benötigten DelegatesMethoden zur Überschreibung der Achionstatuswerte
        ///</summary>
        StandardBrowsingActionStatusDelegateDefinition ActionStatusDelegates { get; }

        #endregion

        #region Events

        /// <summary>
        /// Event loest aus wenn das aktuelle Objekt in der Liste wechselt. OnSelectedObjectChanged.
        /// </summary>
        event EventHandler<DataEventArgs<object>> SelectedObjectChanged;

        /// <summary>
        /// Event loest aus WORKITEM! wenn das aktuelle Objekt in der Liste wechselt. OnSelectedObjectChanging.
        /// </summary>
        event EventHandler<SelectionChangingCancelEventArgs> SelectedObjectChanging;

        /// <summary>
        /// Event loest aus wenn die aktuelle Selktion in der Liste gelöscht wird.
        /// <example>event OnSelectionCleared.</example>
        /// </summary>
        event EventHandler<EventArgs> SelectionCleared;

        /// <summary>
        /// Nach dem Start wird ein Event zum Aufbau der Spalten aufgeworfen. Man braucht sich nicht drum zu kümmern.
        /// Es ist allerdings auch möglich, danach selbst Änderungen auf die Spalten vorzunehmen (Überschrift, Editierbarkeit, etc.),
        /// nur setzen der Sichtbarkeit der Standardspalten (siehe OnSetWellKnownColumnVisibility() )bringt wahrscheinlich nicht den gewünschten Erfolg.
        /// Hierfür bitte auf ausführlichere Beispiel-Prozeduren zurückgreifen.
        /// </summary>
        event EventHandler InitializeLayout;


        /// <summary>
        /// Event loest aus, wenn das Grid erzeugt und gebunden wurde.
        /// Dient zur weiteren Initialisierung des Grids unabhängig von der Liste.
        /// </summary>
        event EventHandler<DataEventArgs<Object>> GridCreated;

        /// <summary>
        /// Für das Kontextmenü der Liste.Event dafür.
        /// </summary>
        event EventHandler<DataEventArgs<Tuple<Framework.PresentationModel.CommandBars.ICommandBarControlTemplate, Framework.ActionModel.IActionSourceHost>>> ContextMenuCreated;
        #endregion

        /// <summary>
        /// Zeigt eine Meldung, die zu einer im StandardBrowsingWorkItem festgelegten Nachricht gehört.
        ///  Es wird die über den Key des Parameters im Dictionary die MessageDefinition gelesen.
        /// </summary>
        /// <param name="messageId">Key der Nachricht im Dictionary.</param>
        /// <returns>Meldung.</returns>
        string ShowMessageObject(string messageId);

        /// <summary>
        /// Zeigt eine Meldung, die zu einer im StandardBrowsingWorkItem festgelegten Nachricht gehört.
        ///  Es wird die MessageDefinition abgefragt.
        /// </summary>
        /// <param name="message">MessageDefinition</param>
        /// <returns>Meldung.</returns>
        string ShowMessageObject(IMessageObject message);

        /// <summary>
        /// Liefert die ausgewählten Objekte
        /// </summary>
        ICollection<object> GetSelectedObjects();
    }
}

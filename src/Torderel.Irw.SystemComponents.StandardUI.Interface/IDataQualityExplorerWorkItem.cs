using System;
using Torderel.Framework.EventModel;
using Torderel.Framework.Messages;
using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Tool window that lists data quality messages collected by MessageListener.
    /// </summary>
    public interface IDataQualityExplorerWorkItem : IToolWindowExplorerWorkItem
    {
        /// <summary>
        /// Controls whether the explorer reacts when the tool window is shown.
        /// </summary>
        bool ReactToVisibleAction { get; set; }

        /// <summary>
        /// Receives the messages that ShowDataQualitySmartPart displays; ResetDataQualityMessages
        /// empties it.
        /// </summary>
        IListMessageListener MessageListener { get; }

        /// <summary>
        /// EventHandler für melden, dass das SmartPart die Nachricht mit einem Hyperlink aus der Message anzeigen soll
        /// </summary>
        event EventHandler<DataEventArgs<IMessageObject>> MessageListGoToLinkClicked;

        /// <summary>
        /// EventHandler für melden, dass die Ansicht aktualisiert werden soll.
        /// </summary>
        event EventHandler<EventArgs> MessageAdded;

        /// <summary>
        /// EventHandler für melden, dass die Ansicht aktualisiert werden soll und eine Message über die Statusbar angezeigt werden soll.
        /// </summary>
        event EventHandler<DataEventArgs<String>> NewMessageString;

        /// <summary>
        /// Zeigt das DataQualitySmartPart an.
        /// </summary>
        ISmartPart ShowDataQualitySmartPart();

        /// <summary>
        /// Zeigt eine leere Page an.
        /// </summary>
        void ShowEmptySmartPart();

        /// <summary>
        /// Löscht alle Datenqualitäts-Meldungen.
        /// </summary>
        void ResetDataQualityMessages();


        /// <summary>
        /// When set, the tool window is brought up as soon as an error message arrives.
        /// </summary>
        Boolean ShowToolWindowOnError { get; set; }


    }
}

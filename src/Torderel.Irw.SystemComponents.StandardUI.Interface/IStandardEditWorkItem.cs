using Torderel.Framework.Messages;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.StateModel;
using Torderel.Irw.Kernel;
using System;
using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Edit form that loads, checks and saves through the supplied delegates; assign the delegates
    /// before Run.
    /// </summary>
    public interface IStandardEditWorkItem
    {
        /// <summary>
        /// Start des LateBinding.
        /// </summary>
        /// <param name="context">Aktueller Context.</param>
        /// <param name="setup">StandardEditSetup</param>
        void Run(Context context, StandardEditSetup setup);

        /// <summary>
        /// Getter liefert die interne Delegate-Eigenschaft für SaveData, unerlässlich!
        /// </summary>
        ProccessSaveData SaveDataDelegate { get; set; }

        /// <summary>
        /// Getter liefert die interne Delegate-Eigenschaft für SupplyData, unerlässlich!
        /// </summary>
        ProccessSupplyData SupplyDataDelegate { get; set; }

        /// <summary>
        /// Getter liefert die interne Delegate-Eigenschaft für ValidateData, unerlässlich!
        /// </summary>
        ProccessValidateData ValidateDataDelegate { get; set; }

        ///<summary>
        ///Getter liefert die interne Delegate-Eigenschaft für HasDataChanges, unerlässlich!
        ///</summary>
        ProccessHasDataChanges HasDataChangesDelegate { get; set; }

        /// <summary>
        /// Getter liefert die interne Delegate-Eigenschaft für MessageOccurs, unerlässlich!
        /// </summary>
        ProccessMessageOccurs MessageOccursDelegate { get; set; }

        /// <summary>
        /// Getter liefert die interne Delegate-Eigenschaft für NavigationOccured
        /// </summary>
        ProccessNavigationOccured NavigationOccured { get; set; }

        /// <summary>
        /// Liefert das DetailsSmartPart des WorkItems.
        /// </summary>
        ISmartPart DetailSmartPart { get; }

        /// <summary>
        /// Liefert den State des Workitems
        /// </summary>
        State State { get; }

        /// <summary>
        /// Liefert ein Verzeichnis der verwendeten Nachrichten-Keys.
        /// </summary>
        IDictionary<MessageReason, string> MessageKeyDictionary { get; }

        /// <summary>
        /// Zeigt eine Meldung, die zu einer im StandardEditWorkItem festgelegten Nachricht gehört.
        ///  Es wird die über den Key des Parameters im Dictionary die MessageDefinition gelesen.
        /// </summary>
        /// <param name="messageId">Key der Nachricht im Dictionary.</param>
        /// <returns>Meldung.</returns>
        string ShowMessageObject(string messageId);

        /// <summary>
        /// Zeigt eine Meldung, die zu einer im StandardEditWorkItem festgelegten Nachricht gehört.
        ///  Es wird die MessageDefinition abgefragt.
        /// </summary>
        /// <param name="message">MessageDefinition</param>
        /// <returns>Meldung.</returns>
        string ShowMessageObject(IMessageObject message);

        /// <summary>
        /// Selektiert das Objekt in einem eventuell im SmartPart enthaltenen NavigationControl.
        /// </summary>
        /// <remarks>
        /// Bei diesem Aufruf wird ein eventuell im SmartPart enthaltenes NavigationControl auf das
        /// übergebene Objekt gesetzt. Das Objekt sollte in der Liste des NavigationControl vorhanden sein,
        /// sonst erfolgt eine Ausnahmebehandlung.
        /// </remarks>
        /// <param name="valueToSelect">Das auszuwählende Objekt.</param>
        /// <returns>Das ausgewählte Objekt.</returns>
        object SelectValueInNavigationList(Object valueToSelect);

        /// <summary>
        /// Selektiert das Objekt in einem eventuell im SmartPart enthaltenen NavigationControl.
        /// </summary>
        /// <remarks>
        /// Wird zusätzlich zu SelectedValueInNavigationList das Objekt zur Liste hinzugefügt, könnte nach dem Aufruf die Liste nicht mehr
        /// aktuell sein, da der Aufruf Ereignisse auslösen kann, deren Ausführung auf die Liste etwas ändern kann. Deshalb sollte diese Methode
        /// verwendet werden, falls die Liste überprüft wird.
        /// </remarks>
        /// <param name="valueToSelect">Das auszuwählende Objekt.</param>
        /// <param name="newItemList">Die neu zu verwendende Liste.</param>
        /// <returns>Das ausgewählte Objekt.</returns>
        object SelectValueInNavigationList(object valueToSelect, object newItemList);

        /// <summary>
        /// Setzt den Fokus auf die Navigationsleiste.
        /// </summary>
        void SetFocusToNavigator();

        /// <summary>
        /// Setzt den Fokus auf das SmartPart.
        /// </summary>
        void SetFocusToSmartPart();

        /// <summary>
        /// Setzt die Smartpart-Informationen neu.
        /// </summary>
        /// <param name="smartPartInfo">Neue Smartpart-Informationen.</param>
        void SetNewSmartPartInfo(ISmartPartInfo smartPartInfo);
        /// <summary>
        /// Closes the dialog that hosts the editor.
        /// </summary>
        void CloseDialog();
    }
}

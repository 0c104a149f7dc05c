using System;

using Torderel.Framework.PresentationModel.SmartParts;
using System.Security.Permissions;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Interface für die bestimmende Klasse eines TemplateWizards.
    /// </summary>
    public interface ITemplateWizardWorkItem
    {
        /// <summary>
        /// Gibt einen Template-Wizard zurück.
        /// </summary>
        /// <param name="param">Parameter des Template-Wizards.</param>
        /// <returns>Der Xml-String.</returns>
        string Run(TemplateWizardParam param);

        /// <summary>
        /// Gibt einen Template-Wizard zurück.
        /// </summary>
        /// <typeparam name="T">Das Zielformat.</typeparam>
        /// <param name="param">Parameter des Template-Wizards.</param>
        /// <returns>T.</returns>
        T Run<T>(TemplateWizardParam param);

        /// <summary>
        /// Fügt einen neuen ProcessStep hinzu.
        /// </summary>
        /// <param name="wizardStep">Der ProcessStep.</param>
        void AddStep(ITemplateWizardStep wizardStep);

        /// <summary>
        /// Gibt an, ob das Template bereits initialisert wurde (dann also Steps hinzugefügt werden können).
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Initialisiert den Template-Prozess.
        /// </summary>
        /// <param name="templateData">Xml-String mit den Templatedaten.</param>
        void Initialize(string templateData);

        /// <summary>
        /// Event, welches ausgelöst wird, sobald das Template vollständig initialisiert wurde (also nach dem Ausführen der Initialize-Methode).
        /// </summary>
        event EventHandler TemplateInitialized;

        /// <summary>
        /// Decides when the Finish button is available.
        /// </summary>
        FinishButtonBehaviour FinishButtonBehaviour { get; set; }

        /// <summary>
        /// Passes updated information to a step that is already running.
        /// </summary>
        void UpdateStep(TemplateWizardUpdateInfo twui);
		/// <summary>
		/// Title der Dialog-Form auf Benutzerwert setzen
		/// </summary>
		/// <param name="title">der Titel der anzuzeigenden Dialog-Form</param>
		void UpdateTitle(string title);
    }
}

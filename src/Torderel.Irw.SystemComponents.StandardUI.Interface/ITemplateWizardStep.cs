using System.Collections.Generic;
using System;

using Torderel.Framework.PresentationModel.SmartParts;
using System.Windows.Forms;


namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// One wizard step: its SmartPart is built lazily on first access, and ValidateStep is called
    /// with finished=true when Finish is pressed.
    /// </summary>
    public interface ITemplateWizardStep
    {
        /// <summary>
        /// Lazy, so the step's view is only created when the step is first shown.
        /// </summary>
        Lazy<ISmartPart> SmartPart { get; }
        string WizardStepKey { get; }
        string ResourceDataHandlerKey { get; }

        /// <summary>
        /// The flag tells whether validation runs on Finish or while moving between steps.
        /// </summary>
        TemplateWizardValidationResult ValidateStep(bool finished);
        TemplateActivity ActivityData { get; }

        /// <summary>
        /// Initialize receives the first set of activity data, and Update receives later changes.
        /// </summary>
        void Initialize(IEnumerable<ActivityData> activityData);
        void Update(IEnumerable<ActivityData> activityData);

        /// <summary>
        /// Key of the activity that this step belongs to.
        /// </summary>
        string ActivityKey { get; }
		#region Für Zusatztext in Systemsteuerung

		/// <summary>
		/// Key, der auf die statische Ressource für den Zusatztext in der Systemsteuerung verweist.
		/// </summary>
		string WizardStepInfoKey { get; set; }
		/// <summary>
		/// DataHandlerKey für die statische Ressource für den Zusatztext in der Systemsteuerung.
		/// </summary>
		string WizardStepInfoResourceDataHandlerKey { get; set; }
		#endregion
	}
}

using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// A wizard step that configures options automatically; startup steps run before
    /// initialization.
    /// </summary>
    public interface ITemplateWizardAutoConfig : ITemplateWizardStep
    {
        /// <summary>
        /// Die Step-spezifischen Optionen
        /// </summary>
        IEnumerable<TemplateWizardOption> StepOptions { get; }

        /// <summary>
        /// Gibt an, ob die AutoConfig vor erfolgter Initialisierung durchgeführt werden soll
        /// </summary>
        bool IsStartupStep { get; }

        /// <summary>
        /// Group and subgroup keys under which the options are filed.
        /// </summary>
        string OptionGroupKey { get; }

        /// <summary>
        /// Key of the subgroup within OptionGroupKey.
        /// </summary>
        string OptionSubgroupKey { get; }

        /// <summary>
        /// Wird aufgerufen, wenn sich in der AutoConfig die Auswahl ändert.
        /// </summary>
        /// <param name="templateWizardWorkItem">Das zugehörige TemplateWizardWorkItem</param>
        /// <param name="stepInfo">Step-spezifische Informationen, welche Auswahl getroffen wurde</param>
        void OnTemplateSelectionChanged(ITemplateWizardWorkItem templateWizardWorkItem, AutoConfigStep stepInfo);
    }
}

/*
 * Wraps an ITemplateWizardStep with two settable flags. WizardStepKey and ActivityKey read the
 * wrapped step on each access, so they throw NullReferenceException while TemplateWizardStep is
 * null.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
    using Interface;

    public class TemplateWizardStepInternal
    {
        public bool AddedToWizardWorkItem { get; set; }
        public bool Checked { get; set; }
        public ITemplateWizardStep TemplateWizardStep { get; set; }
        public string WizardStepKey => TemplateWizardStep.WizardStepKey;
        public string ActivityKey => TemplateWizardStep.ActivityKey;
    }
}

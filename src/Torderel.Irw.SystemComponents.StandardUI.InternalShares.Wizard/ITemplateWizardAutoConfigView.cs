/*
 * Declares a view contract for setting a wizard step option's checked state by key.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares.Wizard
{
    public interface ITemplateWizardAutoConfigView
    {
        void CheckStepOption(string optionKey, bool checkState);
    }
}

using Torderel.Framework.EventModel;
namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Join the smart part to the following events:<br/>
    /// - Workitem.WizardOnLoaded: Loaded event of the special form.<br/>
    /// - Workitem.WizardSaved:    Save event of the wizard.<br/>
    /// </summary>
    public interface IWizardSmartPart
    {
        /// <summary> 
        ///  Set this property in the wizard, for enabling or desabling the next
        ///  and finish button and prevent the user of going to next or to finish.
        /// </summary>
        bool NextButtonEnabled { get;}
    }
}

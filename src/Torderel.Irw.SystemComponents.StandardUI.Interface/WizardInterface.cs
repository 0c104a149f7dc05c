namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    using System.Collections.Generic;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.Workspaces;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.EventModel;

    using System;

    /// <summary>
    /// Constant names for actions of the wizard
    /// </summary>
    public static class WizardActionConstants
    {
        /// <summary>
        /// Cancel action
        /// </summary>
        public const string Cancel = "Torderel.Irw.SystemComponents.StandardUI.Wizard.Cancel";

        /// <summary>
        /// Finish action
        /// </summary>
        public const string Finish = "Torderel.Irw.SystemComponents.StandardUI.Wizard.Finish";

        /// <summary>
        /// Help action
        /// </summary>
        public const string Help = "Torderel.Irw.SystemComponents.StandardUI.Wizard.Help";

        /// <summary>
        /// Next action
        /// </summary>
        public const string Next = "Torderel.Irw.SystemComponents.StandardUI.Wizard.Next";

        /// <summary>
        /// Previous action
        /// </summary>
        public const string Previous = "Torderel.Irw.SystemComponents.StandardUI.Wizard.Previous";
    }

    /// <summary>
    /// Modes for selecting the steps of the wizard
    /// </summary>
    public enum WizardSelectionMode
    {
        /// <summary>
        /// The steps are selected step by step in their order
        /// </summary>
        StepByStepOrder = 0,

        /// <summary>
        /// The steps can be selected in any order
        /// </summary>
        NoOrder = 1,

        /// <summary>
        /// The steps are selected step by step in their order, shown with labels
        /// </summary>
        StepByStepOrderLabels = 2,

        /// <summary>
        /// Only the steps between the first and the last can be selected
        /// </summary>
        MiddleStepsOnly = 3,

        /// <summary>
        /// The usual selection (as StepByStepOrder)
        /// </summary>
        Normal = StepByStepOrder,
    }

    /// <summary>
    /// Styles of the wizard
    /// </summary>
    public enum WizardStyle
    {
        /// <summary>
        /// Export style
        /// </summary>
        ExportStyle = 0,

        /// <summary>
        /// Booking style
        /// </summary>
        BuchenStyle = 1,

        /// <summary>
        /// Template wizard style
        /// </summary>
        TemplateWizardStyle = 2,

        /// <summary>
        /// Navigation style: the steps are a list to move through
        /// </summary>
        Navigation = 3,
    }

    /// <summary>
    /// For a generic Wizard setup the WizardWorkItem (without any methods)
    /// is sufficient for buch and export. For further use or in special cases
    /// more creation methods are offered
    /// </summary>
    public interface IWizardWorkItem
    {
        #region Freigegebene Members

        /// <summary>
        /// The context the wizard works on.
        /// </summary>
        Torderel.Irw.Kernel.Context Context { get; set; }

        /// <summary>
        /// if modal is true, the wizard is shown as dialog (default=true)
        /// Will the property understand, comparatible with the current property?
        /// </summary>
        bool Modal { get; set; }

        /// <summary>
        /// if topmost is true, the wizard is shown as topmost (default=false)
        /// Will the property understand to set it
        /// </summary>
        bool Topmost { get; set; }

        /// <summary>
        /// FreezeCurrentStep = true: The current step will remain the first step in the UI.
        /// </summary>
        bool FreezeCurrentStep { get; set; }

        /// <summary>
        /// Resource datakey of the owner of the wizard (dataKey: icon, caption and helpfile)
        /// </summary>
        string WizardOwnerResourceDataKey { get; set; }
        /// <summary>
        /// Presentationkey of wizard window (windowicon)
        /// (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Presentation.Resources)
        /// </summary>
        string WizardPresentationKey { get; set; }
        /// <summary>
        /// Resource datakey of wizard window (default: Torderel.Irw.SystemComponents.StandardUI.Wizard)
        /// </summary>
        string WizardPresentationResourceDataKey { get; set; }
        /// <summary>
        /// Presentationkey of image for background on right side
        /// (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Presentation.Resources)
        /// </summary>
        string BackgroundImagePresentationKey { get; set; }
        /// <summary>
        /// Resource datakey of image for background on right side
        /// (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Bitmaps.Background)
        /// </summary>
        string BackgroundImagePresentationResourceDataKey { get; set; }
        /// <summary>
        /// Presentationkey of help button
        /// (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Presentation.Resources)
        /// </summary>
        string HelpButtonPresentationKey { get; set; }
        /// <summary>
        /// Resource datakey of help button (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Help)
        /// </summary>
        string HelpButtonPresentationResourceDataKey { get; set; }
        /// <summary>
        /// Presentationkey of cancel button
        /// (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Presentation.Resources)
        /// </summary>
        string CancelButtonPresentationKey { get; set; }
        /// <summary>
        /// Resource datakey of cancel button (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Cancel)
        /// </summary>
        string CancelButtonPresentationResourceDataKey { get; set; }
        /// <summary>
        /// Presentationkey of back button
        /// (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Presentation.Resources)
        /// </summary>
        string BackButtonPresentationKey { get; set; }
        /// <summary>
        /// Resource datakey of back button (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Back)
        /// </summary>
        string BackButtonPresentationResourceDataKey { get; set; }
        /// <summary>
        /// Presentationkey of next button
        /// (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Presentation.Resources)
        /// </summary>
        string NextButtonPresentationKey { get; set; }
        /// <summary>
        /// Resource datakey of next button (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Next)
        /// </summary>
        string NextButtonPresentationResourceDataKey { get; set; }
        /// <summary>
        /// Presentationkey of save button
        /// (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Presentation.Resources)
        /// </summary>
        string WizardSaveButtonPresentationKey { get; set; }
        /// <summary>
        /// Resource datakey of save button (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Save)
        /// </summary>
        string WizardSaveButtonPresentationResourceDataKey { get; set; }
        /// <summary>
        /// Presentationkey of user button
        /// (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Presentation.Resources)
        /// </summary>
        string WizardUserButtonPresentationKey { get; set; }
        /// <summary>
        /// Resource datakey of user button (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.User)
        /// </summary>
        string WizardUserButtonPresentationResourceDataKey { get; set; }
        /// <summary>
        /// Presentationkey of finish button
        /// (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Presentation.Resources)
        /// </summary>
        string FinishButtonPresentationKey { get; set; }
        /// <summary>
        /// Resource datakey of finish button (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Finish)
        /// </summary>
        string FinishButtonPresentationResourceDataKey { get; set; }
        /// <summary>
        /// Presentationkey of checkbox or label
        /// (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Presentation.Resources)
        /// </summary>
        string CheckBoxPresentationKey { get; set; }
        /// <summary>
        /// Resource datakey of checkbox or label
        /// (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.CheckBox)
        /// </summary>
        string CheckBoxPresentationResourceDataKey { get; set; }
        /// <summary>
        /// Presentationkey of drop down button 1
        /// (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Presentation.Resources)
        /// </summary>
        string DropDownButtonDrop1PresentationKey { get; set; }
        /// <summary>
        /// Presentationkey of drop down button 2
        /// (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Presentation.Resources)
        /// </summary>
        string DropDownButtonDrop2PresentationKey { get; set; }
        /// <summary>
        /// Presentationkey of drop down button 3
        /// (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Presentation.Resources)
        /// </summary>
        string DropDownButtonDrop3PresentationKey { get; set; }
        /// <summary>
        /// Resource datakey of drop down button 1 (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Document)
        /// </summary>
        string DropDownButtonDrop1ResourceDataKey { get; set; }
        /// <summary>
        /// Resource datakey of drop down button 2 (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Print)
        /// </summary>
        string DropDownButtonDrop2ResourceDataKey { get; set; }
        /// <summary>
        /// Resource datakey of drop down button 3 (default: Torderel.Irw.SystemComponents.StandardUI.Wizard.Mail)
        /// </summary>
        string DropDownButtonDrop3ResourceDataKey { get; set; }

        /// <summary>
        /// How the steps are selected: step by step in their order (StepByStepOrder),
        /// in any order (NoOrder) or step by step with labels (StepByStepOrderLabels)
        /// </summary>
        WizardSelectionMode WizardSelectionMode { get; set; }

        /// <summary>
        /// Name extension of the wizard view.
        /// E.g.: If you add your Application ID "UM" as extension, the Help button will start
        /// the application help "Wizard UM".
        /// The View name will be "Wizard UM".
        /// </summary>
        string ViewNameExtension { get; set; }

        /// <summary>
        /// Wizard style: Tree on the left or on top with list of steps
        /// </summary>
        WizardStyle WizardStyle { get; set; }

        /// <summary>
        /// Selects a specific step in the wizard during start-up.
        /// The step has to be registered via method {@link #AddStep(...)} before.
        /// This method can be called before or after the wizard is launched. 
        /// </summary>
        string StartupStep { get; set; }
        #endregion

        #region Events

        /// <summary>
        /// A new step is selected. It is possible to change the content of
        /// the step info.
        /// </summary>
        event EventHandler<DataEventArgs<string>> StepSelected;
        /// <summary>
        /// Event is triggered when 'cancel' button is clicked.
        /// </summary>
        event System.ComponentModel.CancelEventHandler WizardCanceling;
        /// <summary>
        /// Event is triggered before the wizard window is closed in cancel mode.
        /// </summary>
        event EventHandler WizardCanceled;
        /// <summary>
        /// Event is triggered when 'finish' button is clicked.
        /// This is the case on
        /// 1) last wizard step and run is called (or first step is selected if startpage was enabled)
        /// 2) Each step if shortcut to end the wizard is used (e.g. from epilog)
        /// </summary>
        event System.ComponentModel.CancelEventHandler WizardFinishing;
        /// <summary>
        /// Event is triggered before the wizard window is closed in run mode.
        /// </summary>
        event EventHandler WizardFinished;
        /// <summary>
        /// Event is triggered after save-button in wizard is clicked.
        /// </summary>
        event EventHandler WizardSaved;
        /// <summary>
        /// Event is triggered when the custom user-button is clicked and the wizard is left.
        /// </summary>
        event EventHandler WizardUserButtonClicked;
        /// <summary>
        /// Event is triggered when checkbox is changed to change
        /// button behavior from close to cancel and vice versa
        /// </summary>
        event EventHandler<DataEventArgs<bool>> CheckBoxCloseCheckedChanged;
        /// <summary>
        /// Event is triggered after wizard step is loaded.
        /// </summary>
        event EventHandler WizardOnLoaded;
        /// <summary>
        /// Event is triggered, when the DropDownButton is selected.
        /// </summary>
        event EventHandler<DataEventArgs<String>> WizardDropDownButtonClicked;
        #endregion

        #region Common methods

        /// <summary>
        /// Add the different steps of the wizard.
        /// The order of the steps is equal to the calling order of this method.
        /// Please call this method after setting the workitem properties otherwise some
        /// will not have the correct value.
        /// </summary>
        /// <param name="presentationKeyStep">Presentation key for a wizard step</param>
        /// <param name="stepResourceDataHandlerKey">ResourceDataHandler key for a wizard step</param>
        /// <param name="presentationKeyStepInfo">Presentation key for a wizard step</param>
        /// <param name="stepInfoResourceDataHandlerKey">ResourceDataHandler key for a wizard step</param>
        /// <param name="stepSmartPart">SmartPart for this step</param>
        void AddStep(
            string presentationKeyStep, 
            string stepResourceDataHandlerKey, 
            string presentationKeyStepInfo,
            string stepInfoResourceDataHandlerKey, 
            ISmartPart stepSmartPart);

        /// <summary>
        /// Remove all steps from internal array.
        /// </summary>
        void RemoveAllSteps();

        /// <summary>
        /// Activate first step after adding new steps using AddStep
        /// after calling RemoveAllSteps.
        /// </summary>
        /// <param name="iStepToActivate">
        /// if 0 when going forwards (Next-Button) shows the first new step,
        /// when going backwards (Back-Button) shows the last old step 
        /// if 1 when going forwards shows the second new step,
        /// when going backwards shows the LAST new step.
        /// (Only required if FreezeCurrentStep is not set to false) 
        /// </param>
        void ShowNewSteps(int iStepToActivate);

        /// <summary>
        /// Enable or Disables the main action button
        /// </summary>
        /// <param name="enable"></param>
        void EnableMainActionButton(bool enable);

        /// <summary>
        /// Enable or Disables the drop down button (default is disabled)
        /// </summary>
        /// <param name="enable"></param>
        void EnableDropDownButton(bool enable);

        /// <summary>
        /// Shows or hides a wizard step
        /// </summary>
        /// <param name="kvp">the key is the stepindex. If the stepindex is 0 the wizard style is used to address the correct index for the user</param>
        void ChangeWizardStepVisibility(KeyValuePair<int, bool> kvp);

        /// <summary>
        /// Shows or hides a wizard step
        /// </summary>
        /// <param name="key">the key of the step</param>
        /// <param name="visible">True to show the specified step.</param>
        void ChangeWizardStepVisibility(String key, Boolean visible);

        /// <summary>
        /// Enable or Disables the save button (default is disabled)
        /// </summary>
        /// <param name="enable"></param>
        void EnableSaveButton(bool enable);

        /// <summary>
        /// Enable or Disables the user button (default is disabled)
        /// </summary>
        /// <param name="enable"></param>
        void EnableUserButton(bool enable);

        /// <summary>
        /// Set height of description area for one line (false) or two lines (true)
        /// </summary>
        /// <param name="moreLines"></param>
        void SetStepTextMoreLines(bool moreLines);

        /// <summary>
        /// Set splitter position between tree or listview (left/top) and wizard step (right/below) to new position
        /// </summary>
        /// <param name="splitterDistance"></param>
        void SetSplitterDistance(int splitterDistance);

        /// <summary>
        /// Set height of full text in wizard to new value (for X-Wizard used)
        /// </summary>
        /// <param name="height"></param>
        void SetHeightStepInfo(int height);

        /// <summary>
        /// Set title of the wizard window
        /// </summary>
        /// <param name="title">The title of the window</param>
        void SetTitle(String title);

        /// <summary>
        /// This method call starts the wizard. 
        /// If this method is called the wizard window is initializated but not closed.
        /// The wizard window will be closed if method CloseWizard will be called or the
        /// end buttons (finish) or (cancel) will be clicked.
        /// </summary>
        /// <returns>
        /// True, if the wizard was finished using the Finish button, False otherwise
        /// (when using the Cancel button)
        /// </returns>
        bool Run();

        /// <summary>
        /// Closes the created Wizard UI
        /// </summary>
        void CloseWizard();

        #endregion

        /// <summary>
        /// Event triggered when the user selects a different step.
        /// This event provides an opportunity to show an error message
        /// using the UIExtensionSite property for showing the screenshot
        /// of a message form, if a required input is not available.
        /// If the step selection should be continued anyway, visible must be set to true
        /// and the internal model values must be updated, because updating is only done
        /// at the end of the validation.
        /// </summary>
        event EventHandler<StepCancelEventArgs> Validating;

        /// <summary>
        /// Selects the specified step.
        /// </summary>
        /// <param name="presentationKey">Key of the step within this wizard. The format is KeyPrefix + 1 ... n.</param>
        void SelectStep(String presentationKey);

        /// <summary>
        /// Selects the specified step without validation.
        /// </summary>
        /// <param name="presentationKey">Key of the step within this wizard. The format is KeyPrefix + 1 ... n.</param>
        /// <param name="skipValidation">If true, the validations will not be called.</param>
        void SelectStep(String presentationKey, Boolean skipValidation);

        /// <summary>
        /// Starts the update mode. This means that no repaint and also no refresh of the TreeView will be done.
        /// With EndUpdate() you have to end the update step.
        /// </summary>
        void BeginUpdate();

        /// <summary>
        /// After calling BeginUpdate you have to end this update step using this method.
        /// </summary>
        void EndUpdate();

        #region Properties

        /// <summary>
        /// This is the property to add an extension to the existing help configuration file.
        /// If no configuration file is created and given in UIWorkItem.HelpConfiguration, the default
        /// xml file will have the structure of the standard-wizard-css.xml from the resources directory.
        /// Please move the file to the user's standard directory, usual
        /// <userappdir>\resources\...\help\<dbottomkey>\standard-wizard-css.xml
        /// If you move the file into another directory, please configure the path for the help solution
        /// applied with method {@link UIWorkItem#HelpConfiguration}.
        /// To change the structure or styles in this file you have two possibilities and have to configure
        /// the name in this method in the active state.
        /// 1) You can edit this standard file by yourself. e.g. standard-wizard-my.xml.
        /// 2) You can extend the standard file by adding elements to the element extension-xml.
        /// </summary>
        String HelpConfigurationExtension { get; set; }

        /// <summary>
        /// Get the IShellWorkspace the wizard object lives on.
        /// </summary>
        IShellWorkspace Workspace { get; }

        /// <summary>
        /// Set or get the ability to execute minimize on the corresponding form
        /// </summary>
        bool AllowMinimize { get; set; }        

        #endregion

        /// <summary>
        /// Refresh isEnabled state for buttons.
        /// </summary>
        void RefreshButtonStates();
    }
}

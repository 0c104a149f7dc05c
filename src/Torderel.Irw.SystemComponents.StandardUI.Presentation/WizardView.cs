using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;
using Torderel.Irw.SystemComponents.StandardUI.Presentation.Properties;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    /// <summary>
    /// The wizard: the list of steps on the left (a step container on a picture box), the step
    /// info and the workspace the wizard work item shows the current step in, and the buttons
    /// Back, Next, Finish and Cancel. Moving between steps goes through the step container, which
    /// lets the steps validate first.
    /// </summary>
    [TypeOptimizer]
    [SmartPart("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.WizardSmartPart")]
    public class WizardView : UserControlBase
    {
        /// <summary>
        /// The key of the workspace the current step is shown in.
        /// </summary>
        public const string StepWorkspaceKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.WizardStepWorkspace";

        private const string ChangeStepDictionaryData = "Torderel.Irw.SystemComponentsImportExport.Presentation.ChangeStepDictionaryData";

        private const string WizardSelectStep = "Torderel.Irw.SystemComponentsImportExport.Presentation.WizardSelectStep";

        private readonly IExtendedPresentationManager extendedPresentationManager;

        private readonly PictureBox stepPicture;

        private readonly Label stepInfo;

        private readonly DeckWorkspace stepWorkspace;

        private readonly Button backButton;

        private readonly Button nextButton;

        private readonly Button finishButton;

        private readonly Button cancelButton;

        private readonly RefString currentStep = new RefString();

        private readonly List<string> stepKeys = new List<string>();

        private StepContainer stepContainer;

        private WizardController controller;

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardView"/> class.
        /// </summary>
        [InjectionConstructor]
        public WizardView([ServiceDependency] IExtendedPresentationManager extendedPresentationManager)
        {
            this.extendedPresentationManager = extendedPresentationManager;
            this.stepPicture = new PictureBox { Dock = DockStyle.Left, Width = 180, Name = "stepPicture" };
            this.stepInfo = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 40, Name = "stepInfo" };
            this.stepWorkspace = new DeckWorkspace { Dock = DockStyle.Fill, Name = StepWorkspaceKey };
            this.backButton = new Button { Text = "< Zurück", Name = "backButton" };
            this.nextButton = new Button { Text = "Weiter >", Name = "nextButton" };
            this.finishButton = new Button { Text = "Fertig stellen", AutoSize = true, Name = "finishButton" };
            this.cancelButton = new Button { Text = Resources.Cancel, Name = "cancelButton" };
            FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttonPanel.Controls.Add(this.cancelButton);
            buttonPanel.Controls.Add(this.finishButton);
            buttonPanel.Controls.Add(this.nextButton);
            buttonPanel.Controls.Add(this.backButton);
            this.Controls.Add(this.stepWorkspace);
            this.Controls.Add(this.stepInfo);
            this.Controls.Add(this.stepPicture);
            this.Controls.Add(buttonPanel);
            this.Name = "WizardView";

            this.backButton.Click += (sender, e) => this.stepContainer.SelectPrevStep();
            this.nextButton.Click += (sender, e) => this.stepContainer.SelectNextStep();
            this.finishButton.Click += this.FinishButtonClick;
            this.cancelButton.Click += (sender, e) => this.controller.OnCanceled();
        }

        /// <summary>
        /// Tells the view to update its buttons to the current step.
        /// </summary>
        public delegate void SetButtonStatusDelegate();

        /// <summary>
        /// Gets or sets the controller that holds the steps and raises the wizard's events.
        /// </summary>
        [CreateNew]
        public WizardController Controller
        {
            get
            {
                return this.controller;
            }

            set
            {
                this.controller = value;
            }
        }

        /// <summary>
        /// Gets the key of the step shown.
        /// </summary>
        public string CurrentStepKey
        {
            get
            {
                return this.currentStep.Value;
            }
        }

        /// <summary>
        /// Sets up the step container once the controller and the work item are injected.
        /// </summary>
        public void InjectionMethod()
        {
            this.stepContainer = new StepContainer(this.stepPicture, this.controller, this.extendedPresentationManager, this.SkinningManager, this.WorkItem as Kernel.WorkItemBase, this.stepInfo, this.currentStep, this.SetButtonStatus, new Point(8, 8));
            this.stepContainer.Dock = DockStyle.Fill;
            this.stepContainer.StepValidating += (sender, e) => this.controller.OnStepValidating(e);
            this.controller.PropertyChanged += this.ControllerPropertyChanged;
        }

        /// <summary>
        /// Registers the step workspace with the view's work item.
        /// </summary>
        public override void OnBuiltUp(string id)
        {
            base.OnBuiltUp(id);
            if (this.WorkItem != null)
            {
                this.stepWorkspace.WorkItem = this.WorkItem;
            }
        }

        /// <summary>
        /// Shows the steps once the window opens: selecting the first one tells the wizard work item, which takes its
        /// step workspace from this view only after the view was built.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.ShowSteps(0);
        }

        /// <summary>
        /// Updates the buttons when the wizard work item asks for it.
        /// </summary>
        public void RefreshButtonStates(object sender, EventArgs e)
        {
            this.SetButtonStatus();
        }

        /// <summary>
        /// Moves to the next step (for the keyboard and for tests), as the Next button does.
        /// </summary>
        public void Next()
        {
            this.nextButton.PerformClick();
        }

        /// <summary>
        /// Moves to the previous step, as the Back button does.
        /// </summary>
        public void Back()
        {
            this.backButton.PerformClick();
        }

        private void ShowSteps(int stepToActivate)
        {
            this.stepContainer.RemoveAllSteps();
            this.stepKeys.Clear();
            if (this.controller.StepDictionary == null)
            {
                return;
            }

            foreach (KeyValuePair<string, IWizardStep> step in this.controller.StepDictionary)
            {
                if (!step.Value.Visible)
                {
                    continue;
                }

                IPresentation presentation = this.extendedPresentationManager.GetPresentation(step.Value.PresentationKey, step.Value.ResourceDataHandlerKey, this.WorkItem);
                string text = presentation == null || string.IsNullOrEmpty(presentation.Text) ? step.Value.PresentationKey : presentation.Text;
                this.stepContainer.AddStep(text, step.Key, this.stepPicture.Width - 16);
                this.stepKeys.Add(step.Key);
            }

            if (this.stepKeys.Count > 0)
            {
                this.stepContainer.SelectStep(Math.Min(Math.Max(stepToActivate, 0), this.stepKeys.Count - 1));
            }

            this.SetButtonStatus();
        }

        /// <summary>The wizard's cancel action is active while its button is.</summary>
        public void ActionStatusWizardCancelButton(CommandStatusQueryResult result)
        {
            SetStatus(result, this.cancelButton);
        }

        /// <summary>The wizard's finish action is active while its button is.</summary>
        public void ActionStatusWizardFinishButton(CommandStatusQueryResult result)
        {
            SetStatus(result, this.finishButton);
        }

        /// <summary>The wizard's next action is active while its button is.</summary>
        public void ActionStatusWizardNextButton(CommandStatusQueryResult result)
        {
            SetStatus(result, this.nextButton);
        }

        /// <summary>The wizard's previous action is active while its button is.</summary>
        public void ActionStatusWizardPreviousButton(CommandStatusQueryResult result)
        {
            SetStatus(result, this.backButton);
        }

        /// <summary>The first entry of the finish button's drop-down: hands its resource key to the wizard.</summary>
        public void ExtendedButtonFinishDrop1()
        {
            this.controller.OnWizardDropDownButtonClicked(this.controller.DropDownButtonDrop1ResourceDataKey);
        }

        /// <summary>The second entry of the finish button's drop-down.</summary>
        public void ExtendedButtonFinishDrop2()
        {
            this.controller.OnWizardDropDownButtonClicked(this.controller.DropDownButtonDrop2ResourceDataKey);
        }

        /// <summary>The last entry of the finish button's drop-down.</summary>
        public void ExtendedButtonFinishDrop3()
        {
            this.controller.OnWizardDropDownButtonClicked(this.controller.DropDownButtonDrop3ResourceDataKey);
        }

        /// <summary>Copy is active where the focused field of the step has a selection.</summary>
        public void OnActionStatusHandlerCopy(CommandStatusQueryResult result)
        {
            TextBoxBase box = this.FocusedTextBox();
            SetStatus(result, box != null && box.SelectionLength > 0);
        }

        /// <summary>Cut is active where the focused field of the step has a selection it may change.</summary>
        public void OnActionStatusHandlerCut(CommandStatusQueryResult result)
        {
            TextBoxBase box = this.FocusedTextBox();
            SetStatus(result, box != null && !box.ReadOnly && box.SelectionLength > 0);
        }

        /// <summary>Paste is active where the focused field of the step may change and the clipboard holds text.</summary>
        public void OnActionStatusHandlerPaste(CommandStatusQueryResult result)
        {
            TextBoxBase box = this.FocusedTextBox();
            SetStatus(result, box != null && !box.ReadOnly && Clipboard.ContainsText());
        }

        /// <summary>Copies the selection of the focused field.</summary>
        public void OnActionTargetCopy()
        {
            TextBoxBase box = this.FocusedTextBox();
            if (box != null)
            {
                box.Copy();
            }
        }

        /// <summary>Cuts the selection of the focused field.</summary>
        public void OnActionTargetCut()
        {
            TextBoxBase box = this.FocusedTextBox();
            if (box != null)
            {
                box.Cut();
            }
        }

        /// <summary>Pastes into the focused field.</summary>
        public void OnActionTargetPaste()
        {
            TextBoxBase box = this.FocusedTextBox();
            if (box != null)
            {
                box.Paste();
            }
        }

        private static void SetStatus(CommandStatusQueryResult result, Control button)
        {
            SetStatus(result, button.Visible && button.Enabled);
        }

        private static void SetStatus(CommandStatusQueryResult result, bool active)
        {
            if (active)
            {
                ActionStatusDefault.SetActive(result);
            }
            else
            {
                ActionStatusDefault.SetInactive(result);
            }
        }

        private TextBoxBase FocusedTextBox()
        {
            Control control = this.stepWorkspace;
            while (control != null && !(control is TextBoxBase))
            {
                control = control.Controls.Cast<Control>().FirstOrDefault(child => child.ContainsFocus);
            }

            return control as TextBoxBase;
        }

        private void SetButtonStatus()
        {
            int index = this.stepKeys.IndexOf(this.currentStep.Value);
            this.backButton.Enabled = index > 0;
            this.nextButton.Enabled = index >= 0 && index < this.stepKeys.Count - 1;
            this.finishButton.Enabled = this.controller.EnableMainActionButton || index == this.stepKeys.Count - 1;
        }

        private void FinishButtonClick(object sender, EventArgs e)
        {
            if (this.stepContainer.ValidateAllSteps())
            {
                this.controller.OnFinished();
            }
        }

        private void ControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ChangeStepDictionaryData)
            {
                this.ShowSteps(this.controller.StepToActivate);
            }
            else if (e.PropertyName == WizardSelectStep && this.stepKeys.Contains(this.controller.SelectStep))
            {
                this.stepContainer.SelectStep(this.stepKeys.IndexOf(this.controller.SelectStep));
            }
            else
            {
                this.SetButtonStatus();
            }
        }
    }
}

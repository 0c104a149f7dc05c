namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;

    using Torderel.Framework;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.StandardUI.Interface;
    using Torderel.Irw.SystemComponents.StandardUI.InternalShares;
    using Torderel.Irw.SystemComponents.StandardUI.InternalShares.Wizard;
    using Torderel.Irw.SystemComponents.StandardUI.Workflow.Wizard;

    /// <summary>
    /// Workitem for the TemplateWizard form.
    /// </summary>
    [WorkItem("Torderel.Irw.SystemComponents.StandardUI.TemplateWizardWorkItem")]
    [TypeOptimizer]
    public class TemplateWizardWorkItem : WorkItemBase, ITemplateWizardWorkItem
    {
        /// <summary>
        /// List with all available templates
        /// </summary>
        private readonly List<TemplateWizardStepInternal> templateSteps = new List<TemplateWizardStepInternal>();

        /// <summary>
        /// The wizard work item
        /// </summary>
        private IWizardWorkItem wizardWorkItem;

        /// <summary>
        /// Smart part element for for all autoconfig <see cref="ITemplateWizardAutoConfig"/> steps
        /// </summary>
        private ISmartPart templateWizardAutoConfigSmartPart;

        /// <summary>
        /// The start up param settings.
        /// </summary>
        private TemplateWizardParam startUpParam;

        /// <summary>
        /// The current step.
        /// </summary>
        private string currentStep;

        /// <summary>
        /// Occurs when [template initialized].
        /// </summary>
        public event EventHandler TemplateInitialized;

        /// <summary>
        /// Gets or sets WorkItemManager
        /// </summary>
        /// <value>
        /// The work item manager.
        /// </value>
        [ServiceDependency(Type = typeof(IWorkItemManager))]
        public IWorkItemManager WorkItemManager { get; set; }

        /// <summary>
        /// Gets or sets the finish button behaviour.
        /// </summary>
        /// <value>
        /// The finish button behaviour.
        /// </value>
        public FinishButtonBehaviour FinishButtonBehaviour
        {
            // Backed by a private auto-property rather than a field; the public setter pushes
            // every change to the wizard at once.
            get { return finishButtonBehaviour; }

            set
            {
                finishButtonBehaviour = value;
                // Before CreateWizardWorkItem has run, the value is applied when the wizard is
                // created.
                if (wizardWorkItem != null)
                {
                    FinishButtonBehaviourChanged();
                }
            }
        }

        /// <summary>
        /// The <see cref="ITemplateWizardStep" /> for the autoconfig.
        /// </summary>
        /// <value>
        /// The auto configuration template step.
        /// </value>
        private ITemplateWizardStep autoConfigTemplateStep
        {
            // The smart part may be an adapter; the step interface is then on its PlatformObject,
            // so both cases resolve to the same object. Null if neither implements
            // ITemplateWizardStep.
            get { return (templateWizardAutoConfigSmartPart.IsAdapter ? templateWizardAutoConfigSmartPart.PlatformObject : templateWizardAutoConfigSmartPart) as ITemplateWizardStep; }
        }

        /// <summary>
        /// Gets the autoconfig view <see cref="ITemplateWizardAutoConfigView"/> providing the view to access to the <see cref="ITemplateWizardAutoConfig"/>.
        /// </summary>
        /// <value>
        /// The template wizard automatic configuration view.
        /// </value>
        private ITemplateWizardAutoConfigView TemplateWizardAutoConfigView
        {
            // Same adapter unwrapping as autoConfigTemplateStep; the view and the step are the
            // same smart part seen through two interfaces.
            get { return (templateWizardAutoConfigSmartPart.IsAdapter ? templateWizardAutoConfigSmartPart.PlatformObject : templateWizardAutoConfigSmartPart) as ITemplateWizardAutoConfigView; }
        }

        /// <summary>
        /// Gets the currently registered <see cref="ITemplateWizardAutoConfig"/> steps.
        /// </summary>
        /// <value>
        /// The automatic configuration steps.
        /// </value>
        private IEnumerable<ITemplateWizardAutoConfig> autoConfigSteps
        {
            // Re-evaluated on every access, so it reflects steps added later, including the
            // autoconfig step itself once InitializeForAutoConfiguration adds it.
            get { return templateSteps.Select(tmpl => tmpl.TemplateWizardStep).OfType<ITemplateWizardAutoConfig>(); }
        }

        /// <summary>
        /// Gets or sets the finish button behaviour.
        /// </summary>
        /// <value>
        /// The finish button behaviour.
        /// </value>
        private FinishButtonBehaviour finishButtonBehaviour { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateWizardWorkItem"/> class.
        /// </summary>
        [InjectionConstructor]
        public TemplateWizardWorkItem()
        {
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            // Unsubscribes only once; a second Dispose call skips this block but still reaches the
            // base call.
            if (disposing && !IsDisposed)
            {
                if (wizardWorkItem != null)
                {
                    // Detaching the handlers keeps the wizard from calling back into this disposed
                    // instance.
                    wizardWorkItem.Validating -= wizardWorkItem_Validating;
                    wizardWorkItem.WizardFinished -= wizardWorkItem_WizardFinished;
                    wizardWorkItem.WizardCanceled -= wizardWorkItem_WizardCanceled;
                    wizardWorkItem.StepSelected -= wizardWorkItem_StepSelected;
                }

                wizardWorkItem = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Is called when [run started].
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();

            // The wizard is built and run only after the base start-up has completed.
            RunTemplateWizard();
        }

        /// <summary>
        /// Is called when the work item is terminated.
        /// </summary>
        protected override void OnTerminated()
        {
            Tracer.Information(TraceCategories.Default, "TemplateWizardWorkItem: OnTerminated");
            base.OnTerminated();
        }

        /// <summary>
        /// Runs the specified param.
        /// </summary>
        /// <param name="param">The param.</param>
        /// <returns></returns>
        public string Run(TemplateWizardParam param)
        {
            startUpParam = param;
            Run();
            // Run blocks until the wizard closes; only a Succeeded result produces XML, cancel or
            // any other result gives null.
            return WorkItemResult == WorkItemResult.Succeeded ? BuildTemplateXml() : null;
        }

        /// <summary>
        /// Runs the specified param.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <returns></returns>
        public T Run<T>(TemplateWizardParam param)
        {
            // The guard runs before Run, because param.TemplateSteps is read here first.
            Guard.ArgumentNotNull(param, "param not set");

            // Exactly one step must wrap the result; First throws InvalidOperationException if no
            // step implements ITemplateResultWrapper of T, and only the first is used when several
            // do.
            var resultWrapper = param.TemplateSteps.OfType<ITemplateResultWrapper<T>>().First();
            return resultWrapper.Wrap(Run(param));
        }

        /// <summary>
        /// Get the template wizard ready to run
        /// </summary>
        private void RunTemplateWizard()
        {
            Tracer.Information(TraceCategories.Default, "TemplateWizardWorkItem: RunTemplateWizard");
            // Order matters: steps can only be added once the wizard exists, steps must be added
            // before saved data is loaded into them, and TemplateInitialized fires before the
            // wizard becomes visible.
            CreateWizardWorkItem();

            AddWizardStep();

            InitializeTemplateSteps();
            SetInitialized();

            // Blocks until the wizard is closed by finish or cancel.
            wizardWorkItem.Run();
        }

        /// <summary>
        /// Sets the initialized.
        /// </summary>
        private void SetInitialized()
        {
            IsInitialized = true;

            // Copied to a local so a handler removed on another thread between the check and the
            // call cannot cause a null call.
            EventHandler handler = TemplateInitialized;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Initializes the template steps.
        /// </summary>
        private void InitializeTemplateSteps()
        {
            // No saved data leaves every step in its default state.
            if (startUpParam == null || startUpParam.TemplateData == null)
            {
                return;
            }

            var activities = TemplateWizardSerializer.DeSerialize(startUpParam.TemplateData);
            // Each step receives only the saved activity with the same ActivityKey. Steps without
            // a key are dropped; a step whose key appears twice in the data is initialized once
            // per match, the last winning if Initialize overwrites.
            var templateTuples = (from templateStep in templateSteps
                                  join template in activities on templateStep.ActivityKey equals template.ActivityKey
                                  select new { templateStep, template })
                                  .Where(e => !string.IsNullOrEmpty(e.templateStep.ActivityKey))
                                  .Select(e => new { e.templateStep, e.template });

            // ForEach here is an extension from the referenced framework, since IEnumerable has
            // none of its own.
            templateTuples.ForEach(item => item.templateStep.TemplateWizardStep.Initialize(item.template.Data));
        }

        /// <summary>
        /// Gets a value indicating whether the template is initialized.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is initialized; otherwise, <c>false</c>.
        /// </value>
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Adds the step.
        /// </summary>
        /// <param name="wizardStep">The wizard step.</param>
        public void AddStep(ITemplateWizardStep wizardStep)
        {
            // Null steps are rejected; duplicates are not, and later key lookups use the first
            // match.
            Guard.ArgumentNotNull(wizardStep, string.Empty);

            templateSteps.Add(new TemplateWizardStepInternal { TemplateWizardStep = wizardStep });

            // Autoconfig steps are only recorded here; InitializeForAutoConfiguration decides
            // which of them appear in the wizard.
            if (!(wizardStep is ITemplateWizardAutoConfig))
            {
                UpdateWizard(() => AddStepToWizardWorkItem(wizardStep));
            }
        }

        /// <summary>
        /// Initializes the template with the specified template data.
        /// </summary>
        /// <param name="templateData">The template data.</param>
        public void Initialize(string templateData)
        {
            // Requires startUpParam to be set, so this is only valid after Run(param).
            startUpParam.TemplateData = templateData;
            IsInitialized = false;

            if (string.IsNullOrEmpty(templateData))
            {
                // Empty data resets the wizard instead of loading, so stale step contents are not
                // kept.
                CleanUp();
            }
            else
            {
                InitializeTemplateSteps();
            }

            SetInitialized();

            // Reselect current Step to activate validators -> validators may use initialize data
            if (!string.IsNullOrEmpty(currentStep))
            {
                // Deselecting and reselecting the same step forces its validators to run again
                // against the newly loaded data.
                wizardWorkItem.SelectStep(currentStep, false);
                wizardWorkItem.SelectStep(currentStep, true);
            }
        }

        /// <summary>
        /// Updates the specified data.
        /// </summary>
        /// <param name="twui">The <see cref="TemplateWizardUpdateInfo"/>.</param>
        public void UpdateStep(TemplateWizardUpdateInfo twui)
        {
            // Cleared during the update so event handlers that check IsInitialized do not trigger
            // validation in the middle.
            IsInitialized = false;

            if (!string.IsNullOrEmpty(twui.StepOptionKey))
            {
                // Requires the autoconfig smart part; with ordinary steps only
                // TemplateWizardAutoConfigView would fail on a null smart part.
                TemplateWizardAutoConfigView.CheckStepOption(twui.StepOptionKey, twui.Checked);
            }

            // A step with a null ActivityKey throws here, since Equals is called on it.
            var templateSelected = templateSteps.Where(e => e.ActivityKey.Equals(twui.ActivityKey)).FirstOrDefault();
            if (templateSelected != null && templateSelected.TemplateWizardStep != null)
            {
                templateSelected.TemplateWizardStep.Update(twui.Data);
            }

            IsInitialized = true;

            // Reselecting the current step re-runs its validation with the updated data.
            wizardWorkItem.SelectStep(currentStep, true);
        }

        /// <summary>
        /// Updates the title of the wizard.
        /// </summary>
        /// <param name="title">The title.</param>
        public void UpdateTitle(string title)
        {
            // For example a base title "Vorlageneditor" and title "A" give "Vorlageneditor - A";
            // null or empty adds nothing.
            var titleAddon = String.IsNullOrEmpty(title) ? string.Empty : " - " + title;

            wizardWorkItem.SetTitle(GetTitle() + titleAddon);
        }

        /// <summary>
        /// Adds all steps to the wizard work item
        /// </summary>
        private void AddWizardStep()
        {
            if (startUpParam != null && startUpParam.TemplateSteps != null)
            {
                startUpParam.TemplateSteps.ForEach(AddStep);
            }

            if (autoConfigSteps.Any())
            {
                // Autoconfig and ordinary steps are exclusive: as soon as one autoconfig step
                // exists, any other step aborts start-up.
                if (templateSteps.Select(templates => templates.TemplateWizardStep).Except(autoConfigSteps).Count() != 0)
                {
                    throw new InvalidOperationException("ITemplateWizardAutoConfig and ITemplateWizardStep cannot be mixed up");
                }

                // Only non-startup steps are offered for selection by the autoconfig smart part
                // through the shared state; startup steps are always shown.
                State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.TemplateWizard.TemplateWizardAutoConfigSteps"] = autoConfigSteps.Where(item => !item.IsStartupStep).ToList();

                // The smart part must exist before InitializeForAutoConfiguration, which reads
                // autoConfigTemplateStep from it.
                templateWizardAutoConfigSmartPart = SmartPartManager.AddNewSmartPart("Torderel.Irw.SystemComponents.StandardUI.InternalShares.TemplateWizardAutoConfigSmartPartSmartPart", "Torderel.Irw.SystemComponents.StandardUI.InternalShares.TemplateWizardAutoConfigSmartPartSmartPart", this);

                UpdateWizard(() => InitializeForAutoConfiguration());
            }
        }

        /// <summary>
        /// Updates the wizard configuration work item.
        /// </summary>
        /// <param name="action">The action.</param>
        private void UpdateWizard(Action action)
        {
            try
            {
                // Batching the changes; the finally ensures EndUpdate runs even if the action
                // throws, so the wizard is never left in update mode.
                wizardWorkItem.BeginUpdate();
                action();
            }
            finally
            {
                wizardWorkItem.EndUpdate();
            }
        }

        /// <summary>
        /// Initializes the selection steps
        /// </summary>
        private void InitializeForAutoConfiguration()
        {
            // Rebuilds the wizard from scratch each time, so repeated calls do not duplicate
            // steps.
            RemoveAllSteps();

            autoConfigSteps.Where(item => item.IsStartupStep).ForEach(item =>
            {
                AddStepToWizardWorkItem(item);
                SetCheckedState(item, true);
                SetAddedState(item, true);
            });

            // AutoConfigTemplateStep hinzufÃ¼gen
            ITemplateWizardStep autoConfigStep = autoConfigTemplateStep;
            // The autoconfig step takes its info and resource keys from the start-up parameters,
            // not from itself.
            autoConfigStep.WizardStepInfoKey = startUpParam.AutoConfigInfoKey;
            autoConfigStep.WizardStepInfoResourceDataHandlerKey = startUpParam.ResourceDataHandlerKey;

            // The autoconfig step is registered in templateSteps only once; later calls reuse the
            // existing entry and keep its Checked state.
            var templateAutoConfig = templateSteps.FirstOrDefault(tmpl => tmpl.WizardStepKey.Equals(autoConfigStep.WizardStepKey));
            if (templateAutoConfig == null)
            {
                templateAutoConfig = new TemplateWizardStepInternal { TemplateWizardStep = autoConfigStep, Checked = true };
                templateSteps.Add(templateAutoConfig);
            }

            // After RemoveAllSteps this flag is false, so the autoconfig step is always re-added
            // last, after the startup steps.
            if (!templateAutoConfig.AddedToWizardWorkItem)
            {
                AddStepToWizardWorkItem(autoConfigStep);
            }
        }

        /// <summary>
        /// Removes all steps from wizard workitem.
        /// </summary>
        private void RemoveAllSteps()
        {
            wizardWorkItem.RemoveAllSteps();

            // Keeps the Added flags in line with the now empty wizard.
            templateSteps.ForEach(tmpl => tmpl.AddedToWizardWorkItem = false);
        }

        /// <summary>
        /// Sets the state to checked
        /// </summary>
        /// <param name="item">The template wizard step.</param>
        /// <param name="checkedState">State indicating wether the templatewizardstep is checked.</param>
        private void SetCheckedState(ITemplateWizardStep item, bool checkedState)
        {
            // First throws if no step with this key is registered, so the step must have been
            // added to templateSteps before.
            templateSteps.Where(tmpl => tmpl.WizardStepKey.Equals(item.WizardStepKey)).First().Checked = checkedState;
        }

        /// <summary>
        /// Sets the state to added
        /// </summary>
        /// <param name="item">The template wizard step.</param>
        /// <param name="addedState">State indicating wether the templatewizardstep is added to the wizard.</param>
        private void SetAddedState(ITemplateWizardStep item, bool addedState)
        {
            templateSteps.Where(tmpl => tmpl.WizardStepKey.Equals(item.WizardStepKey)).First().AddedToWizardWorkItem = addedState;
        }

        /// <summary>
        /// Adds the step to wizard work item.
        /// </summary>
        /// <param name="wizardStep">The wizard step.</param>
        private void AddStepToWizardWorkItem(ITemplateWizardStep wizardStep)
        {
            // Add step to workitem
            wizardWorkItem.AddStep(wizardStep.WizardStepKey, wizardStep.ResourceDataHandlerKey, wizardStep.WizardStepInfoKey, wizardStep.WizardStepInfoResourceDataHandlerKey, wizardStep.SmartPart.Value);
            // Requires the step to be in templateSteps already, otherwise SetAddedState throws.
            SetAddedState(wizardStep, true);

            // Select the new last step
            wizardWorkItem.FreezeCurrentStep = true;
            // Freezing keeps the current selection while the wizard shows the new steps.
            wizardWorkItem.ShowNewSteps(templateSteps.Count);
            wizardWorkItem.FreezeCurrentStep = false;
        }

        /// <summary>
        /// Builds the template XML.
        /// </summary>
        /// <returns>The template wizard <see cref="ActivityData"/>.</returns>
        private string BuildTemplateXml()
        {
            // Every registered step contributes its activity data, checked or not, in registration
            // order.
            return TemplateWizardSerializer.Serialize(new List<TemplateActivity>(templateSteps.ConvertAll(item => item.TemplateWizardStep.ActivityData)));
        }

        /// <summary>
        /// Creates the wizard workitem.
        /// </summary>
        private void CreateWizardWorkItem()
        {
            wizardWorkItem = (IWizardWorkItem)WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.WizardWorkItem");

            wizardWorkItem.Context = Context;
            wizardWorkItem.SetTitle(GetTitle());
            wizardWorkItem.SetStepTextMoreLines(true);
            wizardWorkItem.WizardStyle = WizardStyle.Navigation;
            // startUpParam must be set here; the parameterless Run path would fail with a null
            // reference.
            wizardWorkItem.HelpConfigurationExtension = startUpParam.HelpConfigurationExtension;

            if (!string.IsNullOrEmpty(startUpParam.FinishButtonKey))
            {
                wizardWorkItem.FinishButtonPresentationKey = startUpParam.FinishButtonKey;
                wizardWorkItem.FinishButtonPresentationResourceDataKey = startUpParam.ResourceDataHandlerKey;
            }

            // Applies the current behaviour now that the wizard exists.
            FinishButtonBehaviourChanged();

            wizardWorkItem.SetStepTextMoreLines(true);
            wizardWorkItem.Validating += wizardWorkItem_Validating;
            wizardWorkItem.WizardFinished += wizardWorkItem_WizardFinished;
            wizardWorkItem.WizardCanceled += wizardWorkItem_WizardCanceled;
            wizardWorkItem.StepSelected += wizardWorkItem_StepSelected;
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        private string GetTitle()
        {
            if (string.IsNullOrEmpty(startUpParam.TitleKey))
            {
                // Fallback title when no title key is given.
                return "Vorlageneditor";
            }

            return GetPresentation(startUpParam.TitleKey, startUpParam.ResourceDataHandlerKey).Text;
        }

        /// <summary>
        /// Saubermachen im Fehlerfall oder wenn der Benutzer den Wizard ohne eine Auswahl zu treffen verlÃ¤sst
        /// </summary>
        private void CleanUp()
        {
            RemoveAllSteps();

            // Leere Initialisierung des autoConfigTemplateStep bei Abbruch des Wizards
            if (templateWizardAutoConfigSmartPart != null)
            {
                autoConfigTemplateStep.Initialize(new List<ActivityData>());
            }
        }

        /// <summary>
        /// Finish button behaviour changed.
        /// </summary>
        private void FinishButtonBehaviourChanged()
        {
            // Auto enables the main action button and limits selection to middle steps; any other
            // value restores normal selection.
            wizardWorkItem.EnableMainActionButton(FinishButtonBehaviour == FinishButtonBehaviour.Auto);
            wizardWorkItem.WizardSelectionMode = FinishButtonBehaviour == FinishButtonBehaviour.Auto ? WizardSelectionMode.MiddleStepsOnly : WizardSelectionMode.Normal;
        }

        /// <summary>
        /// Called when [steps changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DataEventArgs{T}"/> instance containing the event data.</param>
        [EventSubscription("Torderel.Irw.SystemComponents.StandardUI.TemplateWizard.TemplateWizardStepsChanged")]
        public void OnStepsChanged(object sender, DataEventArgs<StringCollection> e)
        {
            UpdateWizard(() =>
            {
                InitializeForAutoConfiguration();
                foreach (var stepKey in e.Data)
                {
                    // Each key from the event must belong to an autoconfig step; First throws for
                    // an unknown key.
                    AddStepToWizardWorkItem(autoConfigSteps.First(item => item.WizardStepKey.Equals(stepKey)));
                }

                // Validierung und Summenauswertung auslÃ¶sen
                if (IsInitialized)
                {
                    wizardWorkItem.SelectStep(autoConfigTemplateStep.WizardStepKey, true);
                }
            });
        }

        /// <summary>
        /// Handles wizard step checked state modifications.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DataEventArgs{AutoConfigStep}"/> instance containing the event data.</param>
        [EventSubscription("Torderel.Irw.SystemComponents.StandardUI.TemplateWizard.AutoStepCheckedChanged")]
        public void OnAutoStepCheckedChanged(object sender, DataEventArgs<AutoConfigStep> e)
        {
            Guard.ArgumentNotNull(e, "Event args not set");
            Guard.ArgumentNotNull(e.Data, "Event args data not set");

            // The cast assumes every registered step is an autoconfig step, which AddWizardStep
            // enforces once any autoconfig step exists.
            var stepSelected = templateSteps.Select(tmpl => (ITemplateWizardAutoConfig)tmpl.TemplateWizardStep).First(item => item.WizardStepKey.Equals(e.Data.StepKey));

            SetCheckedState(stepSelected, e.Data.StepChecked);
            stepSelected.OnTemplateSelectionChanged(this, e.Data);

            // Validierung und Summenauswertung auslÃ¶sen
            if (IsInitialized)
            {
                // Reselecting the autoconfig step triggers validation and summary evaluation;
                // skipped while data is being loaded.
                wizardWorkItem.SelectStep(autoConfigTemplateStep.WizardStepKey, true);
            }
        }

        /// <summary>
        /// Called when [validating].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Torderel.Irw.SystemComponents.StandardUI.Interface.StepCancelEventArgs"/> instance containing the event data.</param>
        private void wizardWorkItem_Validating(object sender, StepCancelEventArgs e)
        {
            // Throws if the wizard validates a step key this work item never registered.
            var template = templateSteps.First(item => item.WizardStepKey.Equals(e.CurrentStepKey));
            var validationResult = template.TemplateWizardStep.ValidateStep(false);
            if (validationResult != null)
            {
                // A null result lets the step change proceed unchanged.
                e.Cancel = validationResult.PreventStepChange;
                if (validationResult.UpdateSteps != null)
                {
                    // Each update may reselect the current step, so validation can cascade into
                    // further step updates.
                    validationResult.UpdateSteps.ForEach(item => this.UpdateStep(item));
                }
            }
        }

        /// <summary>
        /// Handles the WizardFinish event of the wizardWorkItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void wizardWorkItem_WizardFinished(object sender, EventArgs e)
        {
            // falls noch ein Schritt nicht valide ist, den aktiven Schritt nicht wechseln
            var notValidatedStep = templateSteps.Where(item => item.Checked).FirstOrDefault(item => !item.TemplateWizardStep.ValidateStep(true).Validated);

            if (notValidatedStep != null)
            {
                wizardWorkItem.SelectStep(notValidatedStep.WizardStepKey, true);
            }
            else
            {
                // Set before closing so that Run sees Succeeded once the wizard returns.
                WorkItemResult = WorkItemResult.Succeeded;
                wizardWorkItem.CloseWizard();
            }
        }

        /// <summary>
        /// Handles the WizardCancle event of the wizardWorkItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void wizardWorkItem_WizardCanceled(object sender, EventArgs e)
        {
            WorkItemResult = WorkItemResult.Aborted;
        }

        /// <summary>
        /// Handles the step selection.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DataEventArgs{T}"/> instance containing the event data.</param>
        private void wizardWorkItem_StepSelected(object sender, DataEventArgs<string> e)
        {
            // Tracks the selection so Initialize and UpdateStep can reselect it to re-run
            // validation.
            currentStep = e.Data;
        }
    }
}

/*
 * Runs a wizard as a work item: a caller adds steps keyed by presentation key, sets presentation
 * and resource keys, then calls Run. OnInitialized creates the wizard's SDI shell workspace, and
 * OnRunStarted calls RunWizard, which writes the configuration into State, adds the wizard smart
 * part, shows the first step in the step workspace and shows the wizard. After that, most public
 * methods reach the wizard UI by writing State keys, while the Eventing part relays UI events back
 * out as this type's events. A close either goes through CloseWizard, guarded by WizardFinishing,
 * or through the closing handler, guarded by WizardCanceling. bFinished tells the two apart and is
 * what Run returns, and OnTerminated removes the parent service registration and drops references.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Diagnostics;
using System;
using Torderel.Framework.Collections;
using Torderel.Framework.EventModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    [WorkItem( "Torderel.Irw.SystemComponents.StandardUI.WizardWorkItem" ),
    TypeOptimizer]
    public sealed partial class WizardWorkItem : WorkItemBase, IWizardWorkItem
    {
        /// <summary>
        /// Holds the current step's smart part. It is only looked up in RunWizard, so SelectStep,
        /// ShowNewSteps and OnStepSelected rely on RunWizard having run before they show a step.
        /// </summary>
        IWorkspace stepWorkspace;
        /// <summary>
        /// The wizard's own SDI shell workspace, created in OnInitialized. Its Key decides whether
        /// cancel and CloseWizard close the whole shell or not.
        /// </summary>
        IShellWorkspace workspace;
        #region EventTopics

        /// <summary>
        /// Raised with EventArgs.Empty by RefreshButtonStates, under the application-wide
        /// publication scope declared here.
        /// </summary>
        [EventPublication("topic://Torderel.IrwBasis.SystemComponents.StandardUI.Wizard.RefreshButtonStates", PublicationScope.Application)]
        public event EventHandler PublishRefreshButtonStates;
        #endregion EventTopics

        ISmartPart wizardSmartPart;
        /// <summary>
        /// Set to true only in CloseWizard, after WizardFinishing was not canceled. The closing
        /// handler then skips WizardCanceling and WizardCanceled, and IWizardWorkItem.Run returns
        /// this flag, so false means the wizard ended some other way.
        /// </summary>
        bool bFinished;

        /// <summary>
        /// Modal starts as true. RunWizard is the only place that copies Modal and Topmost into
        /// State, so they must be changed before Run to take effect.
        /// </summary>
        public WizardWorkItem()
        {
            this.Modal = true;
        }

        /// <summary>
        /// Each wizard element has a presentation key and a resource data key. RunWizard passes
        /// both into State, where the resource key may be replaced by or fall back to
        /// wizardOwnerResourceDataKey.
        /// </summary>
        private string backButtonPresentationKey = "Torderel.Irw.SystemComponents.StandardUI.Wizard.Previous";
        private string backButtonPresentationResourceDataKey = "Torderel.Irw.Basis.SystemComponents.StandardUI";

        private string backgroundImagePresentationKey = "Torderel.Irw.SystemComponents.StandardUI.Wizard.Background";
        private string backgroundImagePresentationResourceDataKey = "Torderel.Irw.Basis.SystemComponents.StandardUI";

        private string cancelButtonPresentationKey = "Torderel.Irw.SystemComponents.StandardUI.Wizard.Cancel";
        private string cancelButtonPresentationResourceDataKey = "Torderel.Irw.Basis.SystemComponents.StandardUI";

        private string checkBoxPresentationKey = string.Empty;
        private string checkBoxPresentationResourceDataKey = "Torderel.Irw.Basis.SystemComponents.StandardUI";

        private string dropDownButtonDrop1PresentationKey = string.Empty;
        private string dropDownButtonDrop1ResourceDataKey = "Torderel.Irw.Basis.SystemComponents.StandardUI";

        private string dropDownButtonDrop2PresentationKey = string.Empty;
        private string dropDownButtonDrop2ResourceDataKey = "Torderel.Irw.Basis.SystemComponents.StandardUI";

        private string dropDownButtonDrop3PresentationKey = string.Empty;
        private string dropDownButtonDrop3ResourceDataKey = "Torderel.Irw.Basis.SystemComponents.StandardUI";

        private string finishButtonPresentationKey = "Torderel.Irw.SystemComponents.StandardUI.Wizard.Finish";
        private string finishButtonPresentationResourceDataKey = "Torderel.Irw.Basis.SystemComponents.StandardUI";

        private string helpButtonPresentationKey = string.Empty;
        private string helpButtonPresentationResourceDataKey = "Torderel.Irw.Basis.SystemComponents.StandardUI";

        private string nextButtonPresentationKey = "Torderel.Irw.SystemComponents.StandardUI.Wizard.Next";
        private string nextButtonPresentationResourceDataKey = "Torderel.Irw.Basis.SystemComponents.StandardUI";

        /// <summary>
        /// Steps keyed by presentation key, which AddStep requires to be unique. The instance is
        /// placed in State under StepDictionaryData, and its enumeration order is what RunWizard
        /// and ShowNewSteps treat as step order.
        /// </summary>
        private Dictionary<string, InternalShares.IWizardStep> stepDictionary = new Dictionary<string, InternalShares.IWizardStep>();

        /// <summary>
        /// Empty by default; RunWizard shows how a non-empty value overrides some resource data
        /// keys and backs up others.
        /// </summary>
        private string wizardOwnerResourceDataKey = String.Empty;

        private string wizardPresentationKey = "Torderel.Irw.SystemComponents.StandardUI.Wizard.Wizard";
        private string wizardPresentationResourceDataKey = "Torderel.Irw.Basis.SystemComponents.StandardUI";

        private string wizardSaveButtonPresentationKey = string.Empty;
        private string wizardSaveButtonPresentationResourceDataKey = "Torderel.Irw.Basis.SystemComponents.StandardUI";

        #region WorkItem overrides

        /// <summary>
        /// Builds the wizard's workspace before any run and shares its action source host with the
        /// parent work item.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            string workspaceKey = string.Empty;
            WorkItemBase parentWI = WorkItemBase.GetTopLevelWorkItem(this) as WorkItemBase;
            if (parentWI != null && !string.IsNullOrEmpty(parentWI.ActionKey))
            {
                // With a top-level work item whose ActionKey is "Orders", the key becomes
                // "WizardWorkspace_Orders". Without a top-level item or ActionKey, it stays empty
                // and is passed to CreateSdiWorkspace as is.
                workspaceKey = "WizardWorkspace_"+parentWI.ActionKey;
            }
            workspace = this.CreateSdiWorkspace(workspaceKey);
            // The workspace's IActionSourceHost is registered with the parent only if the parent
            // has none of its own, and the returned key is kept. A null key later tells
            // OnTerminated that nothing was registered here.
            if ((workspace.ActionSourceHost != null) && (this.Parent != null) && !this.Parent.Services.ContainsLocal(typeof(IActionSourceHost)))
            {
                dependencyResolutionLocatorKey = this.Parent.Services.RegisterDependency(typeof(IActionSourceHost), workspace.ActionSourceHost);
            }

        }
        #endregion

        /// <summary>
        /// Non-null only while this work item holds a registration in the parent's services;
        /// OnTerminated clears it after unregistering.
        /// </summary>
        private DependencyResolutionLocatorKey dependencyResolutionLocatorKey;

        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            this.RunWizard();
        }

        /// <summary>
        /// Unregisters the dependency while Parent is still reachable, then drops the workspace,
        /// smart part and step references and clears the listed events before base.OnTerminated.
        /// stepDictionary ends up null, so AddStep, SelectStep and ShowNewSteps must not be called
        /// after termination.
        /// </summary>
        protected override void OnTerminated()
        {
            if (dependencyResolutionLocatorKey != null && Parent != null)
            {
                Parent.Services.UnregisterDependency(dependencyResolutionLocatorKey);
                dependencyResolutionLocatorKey = null;
            }
            this.workspace = null;
            this.stepWorkspace = null;
            this.wizardSmartPart = null;
            this.stepDictionary.Clear();
            this.stepDictionary = null;
            this.StepSelected = null;
            this.WizardCanceling = null;
            this.WizardCanceled = null;
            this.WizardFinishing = null;
            this.WizardFinished = null;
            this.WizardSaved = null;
            base.OnTerminated();
        }

        #region Private Methods

        /// <summary>
        /// Every State key is written before AddNewSmartPart creates the wizard smart part, so the
        /// whole configuration is in place when that smart part is built. The method then shows the
        /// first step and finally the wizard itself.
        /// </summary>
        private void RunWizard()
        {
            Tracer.Information( TraceCategories.Default, "WizardWorkItem: RunWizard" );
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardShowModal"] = Modal;
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardTopmost"] = Topmost;
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.StepDictionaryData"] = stepDictionary;
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardPresentationKey"] = wizardPresentationKey;
            // For the wizard, background, help, cancel, back, next, finish and checkbox resource
            // keys, a wizardOwnerResourceDataKey different from "" wins. With owner key "Owner",
            // the cancel entry gets "Owner"; with the default empty owner key, it gets
            // cancelButtonPresentationResourceDataKey. A null owner key also differs from "" and
            // is passed through as null.
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardPresentationResourceDataKey"] = (wizardOwnerResourceDataKey != String.Empty ? wizardOwnerResourceDataKey : wizardPresentationResourceDataKey);
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSelectionMode"] = wizardSelectionMode;
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardStyle"] = this.style;
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.BackgroundImagePresentationKey"] = backgroundImagePresentationKey;
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.BackgroundImagePresentationResourceDataKey"] = (wizardOwnerResourceDataKey != String.Empty ? wizardOwnerResourceDataKey : backgroundImagePresentationResourceDataKey);
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.HelpButtonPresentationKey"] = helpButtonPresentationKey;
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.HelpButtonPresentationResourceDataKey"] = (wizardOwnerResourceDataKey != String.Empty ? wizardOwnerResourceDataKey : helpButtonPresentationResourceDataKey);
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.CancelButtonPresentationKey"] = cancelButtonPresentationKey;
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.CancelButtonPresentationResourceDataKey"] = (wizardOwnerResourceDataKey != String.Empty ? wizardOwnerResourceDataKey : cancelButtonPresentationResourceDataKey);
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.BackButtonPresentationKey"] = backButtonPresentationKey;
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.BackButtonPresentationResourceDataKey"] = (wizardOwnerResourceDataKey != String.Empty ? wizardOwnerResourceDataKey : backButtonPresentationResourceDataKey);
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.NextButtonPresentationKey"] = nextButtonPresentationKey;
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.NextButtonPresentationResourceDataKey"] = (wizardOwnerResourceDataKey != String.Empty ? wizardOwnerResourceDataKey : nextButtonPresentationResourceDataKey);
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.FinishButtonPresentationKey"] = finishButtonPresentationKey;
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.FinishButtonPresentationResourceDataKey"] = (wizardOwnerResourceDataKey != String.Empty ? wizardOwnerResourceDataKey : finishButtonPresentationResourceDataKey);
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.CheckBoxPresentationKey"] = checkBoxPresentationKey;
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.CheckBoxPresentationResourceDataKey"] = (wizardOwnerResourceDataKey != String.Empty ? wizardOwnerResourceDataKey : checkBoxPresentationResourceDataKey);
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.DropdownButtonDrop1PresentationKey"] = DropDownButtonDrop1PresentationKey;
            // The drop-down, save and user button keys use the opposite rule: their own resource
            // key wins, and the owner key is only the fallback when it is null or empty. The
            // drop-down and save keys start non-empty, so the owner key is ignored for them, while
            // the user button key starts null and falls back to the owner key.
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.DropdownButtonDrop1ResourceDataKey"] = (string.IsNullOrEmpty(this.DropDownButtonDrop1ResourceDataKey) ? wizardOwnerResourceDataKey : DropDownButtonDrop1ResourceDataKey);
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.DropdownButtonDrop2PresentationKey"] = DropDownButtonDrop2PresentationKey;
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.DropdownButtonDrop2ResourceDataKey"] = (string.IsNullOrEmpty(this.DropDownButtonDrop2ResourceDataKey) ? wizardOwnerResourceDataKey : DropDownButtonDrop2ResourceDataKey);
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.DropdownButtonDrop3PresentationKey"] = DropDownButtonDrop3PresentationKey;
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.DropdownButtonDrop3ResourceDataKey"] = (string.IsNullOrEmpty(this.DropDownButtonDrop3ResourceDataKey) ? wizardOwnerResourceDataKey : DropDownButtonDrop3ResourceDataKey);
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.SaveButtonPresentationKey"] = WizardSaveButtonPresentationKey;
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.SaveButtonPresentationResourceDataKey"] = (string.IsNullOrEmpty(this.wizardSaveButtonPresentationResourceDataKey) ? wizardOwnerResourceDataKey : wizardSaveButtonPresentationResourceDataKey);
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.UserButtonPresentationKey"] = WizardUserButtonPresentationKey;
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.UserButtonPresentationResourceDataKey"] = (string.IsNullOrEmpty(this.WizardUserButtonPresentationResourceDataKey) ? wizardOwnerResourceDataKey : WizardUserButtonPresentationResourceDataKey);
            // Largest step width and height, measured before any step is shown.
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.BiggestSizeSmartPart"] = this.GetBiggestSmartPartSize();
            this.State["Torderel.Irw.SystemComponents.StandardUI.Wizard.ViewNameExtension"] = ViewNameExtension;
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.HelpConfigurationExtension"] = HelpConfigurationExtension;
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardAllowMinimize"] = AllowMinimize;
            // Set to true only when nothing was written yet, so an EnableDropDownButton(false)
            // call made before Run survives.
            if (this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableDropDownButton"] == null)
                this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableDropDownButton"] = true;
            // A fresh Guid string is used as the smart part id, so the id does not repeat across
            // runs.
            wizardSmartPart = SmartPartManager.AddNewSmartPart( Guid.NewGuid().ToString(), "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.WizardSmartPart", this );
            // Read only after the wizard smart part is added; any step shown before this line
            // would hit a null stepWorkspace.
            stepWorkspace = Workspaces["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.WizardStepWorkspace"];

            // A set StartupStep goes through SelectStep and so also writes WizardSelectStep to
            // State; an unknown StartupStep shows no step. Otherwise the first step in enumeration
            // order is shown, and with no steps nothing is.
            if (!string.IsNullOrEmpty(StartupStep))
                SelectStep(StartupStep);
            else if (stepDictionary.Count > 0)
            {
                foreach (KeyValuePair<string, InternalShares.IWizardStep> item in stepDictionary)
                {
                    stepWorkspace.Show( item.Value.SmartPart );
                    break;
                }
            }
            // The workspace and wizard smart part are registered, and the closing handler
            // attached, before Show. The handler is therefore in place from the moment the wizard
            // is visible.
            this.RegisterTerminatingResponsibleItems( workspace, wizardSmartPart );

            this.TerminatingResponsibleSmartPartClosing += new EventHandler<WorkspaceCancelEventArgs>(WizardWorkItemTerminatingResponsibleSmartPartClosing);
            this.workspace.Show( this.wizardSmartPart );
        }

        /// <summary>
        /// Takes the largest width and the largest height independently over all steps, reading the
        /// adapter's PlatformObject when the smart part is an adapter. With steps of 300x200 and
        /// 250x400 (width x height), the result is 300x400. Steps that are not UserControls are
        /// skipped, and no steps give 0x0.
        /// </summary>
        private Size GetBiggestSmartPartSize()
        {
            var biggestSize = new Size(0, 0);
            foreach (var wizardStep in stepDictionary)
            {
                UserControl uc = wizardStep.Value.SmartPart.IsAdapter == true ? wizardStep.Value.SmartPart.PlatformObject as UserControl : wizardStep.Value.SmartPart as UserControl;
                if (uc != null)
                {
                    if (biggestSize.Height < uc.Height)
                        biggestSize.Height = uc.Height;
                    if (biggestSize.Width < uc.Width)
                        biggestSize.Width = uc.Width;
                }
            }
            return biggestSize;
        }

        /// <summary>
        /// After a successful CloseWizard nothing is raised. Otherwise a WizardCanceling subscriber
        /// may veto by setting Cancel, which sets e.Cancel and keeps the smart part open. Only an
        /// unvetoed close, or one with no WizardCanceling subscriber, raises WizardCanceled.
        /// </summary>
        private void WizardWorkItemTerminatingResponsibleSmartPartClosing(object sender, WorkspaceCancelEventArgs e)
        {
            if (!bFinished)
            {
                bool bContinue = true;
                if (WizardCanceling != null)
                {
                    CancelEventArgs _cancelEventArgs = new CancelEventArgs(false);

                    WizardCanceling(this, _cancelEventArgs);
                    if (_cancelEventArgs.Cancel == true)
                    {
                        bContinue = false;
                        e.Cancel = true;
                    }
                }
                if (bContinue)
                {
                    if (WizardCanceled != null)
                        WizardCanceled(this, EventArgs.Empty);
                }
            }
        }

        #endregion

        #region IWizardWorkItem Members

        /// <summary>
        /// Runs the work item, then reports whether the wizard ended through CloseWizard by reading
        /// bFinished after base.Run returns.
        /// </summary>
        bool IWizardWorkItem.Run()
        {
            base.Run();
            return this.bFinished;
        }
        
        /// <summary>
        /// All four keys must be non-empty and the smart part non-null. The step is keyed by
        /// presentationKeyStep, so adding the same key twice makes Dictionary.Add throw an
        /// ArgumentException.
        /// </summary>
        public void AddStep(string presentationKeyStep, string stepResourceDataHandlerKey, string presentationKeyStepInfo, string stepInfoResourceDataHandlerKey, ISmartPart stepSmartPart)
        {
            Guard.ArgumentNotNullOrEmptyString( presentationKeyStep, "presentationKeyStep" );
            Guard.ArgumentNotNullOrEmptyString( stepResourceDataHandlerKey, "stepResourceDataHandlerKey" );
            Guard.ArgumentNotNullOrEmptyString( presentationKeyStepInfo, "presentationKeyStepInfo" );
            Guard.ArgumentNotNullOrEmptyString( stepInfoResourceDataHandlerKey, "stepInfoResourceDataHandlerKey" );
            Guard.ArgumentNotNull( stepSmartPart, "stepSmartPart" );

            WizardStep newStep = new WizardStep( presentationKeyStep, 
                                                 stepResourceDataHandlerKey,
                                                 presentationKeyStepInfo, 
                                                 stepInfoResourceDataHandlerKey,
                                                 stepSmartPart,
                                                 true);

            this.stepDictionary.Add(presentationKeyStep, newStep);     
        }

        /// <summary>
        /// Clears the steps and flags ChangeStepDictionaryData only when there were steps, so a
        /// call on an empty wizard writes nothing to State.
        /// </summary>
        public void RemoveAllSteps()
        {
            if (stepDictionary.Count > 0)
            {
                stepDictionary.Clear();
                this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.ChangeStepDictionaryData"] = true;
            }
        }

        /// <summary>
        /// Always writes StepToActivate and ChangeStepDictionaryData, then shows the step at that
        /// zero-based position in enumeration order. With steps A, B, C and iStepToActivate 1, B is
        /// shown; a negative or too large index shows nothing.
        /// </summary>
        public void ShowNewSteps(int iStepToActivate)
        {
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.StepToActivate"] = iStepToActivate;
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.ChangeStepDictionaryData"] = true;
            if (stepDictionary.Count > 0)
            {
                int index = 0;
                foreach (KeyValuePair<string, InternalShares.IWizardStep> item in stepDictionary)
                {
                    if (index == iStepToActivate)
                    {
                        stepWorkspace.Show(item.Value.SmartPart);
                        break;
                    }
                    index++;
                }
            }
        }

        /// <summary>
        /// Like the other Enable and Set methods that follow, this only writes a State key; it
        /// leaves stepDictionary and the workspaces alone.
        /// </summary>
        public void EnableMainActionButton(bool enable)
        {
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableMainActionButton"] = enable;
        }

        public void EnableDropDownButton(bool enable)
        {
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableDropDownButton"] = enable;
        }

        /// <summary>
        /// Stores the pair as given, without touching stepDictionary or flagging
        /// ChangeStepDictionaryData, unlike the string overload.
        /// </summary>
        public void ChangeWizardStepVisibility(KeyValuePair<int, bool> kvp)
        {
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardStepVisibility"] = kvp;
        }

        /// <summary>
        /// Updates the step's Visible flag and flags ChangeStepDictionaryData only for a known key.
        /// Unknown keys, and the null dictionary left by OnTerminated, are ignored.
        /// </summary>
        public void ChangeWizardStepVisibility(string key, bool visible)
        {
            if (stepDictionary != null)
            {
                if (stepDictionary.ContainsKey(key))
                {
                    stepDictionary[key].Visible = visible;
                    this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.ChangeStepDictionaryData"] = true;
                }
            }
         
        }

        public void EnableSaveButton(bool enable)
        {
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableSaveButton"] = enable;
        }

        public void EnableUserButton(bool enable)
        {
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableUserButton"] = enable;
        }

        public void SetTitle(string text)
        {
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WindowTitle"] = text;
        }

        public void SetHeightStepInfo(int height)
        {
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.HeightStepInfo"] = height;
        }

        public void SetSplitterDistance(int splitterDistance)
        {
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.SplitterDistance"] = splitterDistance;
        }

        public void SetStepTextMoreLines(bool moreLines)
        {
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.StepTextMoreLines"] = moreLines;
        }

        /// <summary>
        /// Publishes the RefreshButtonStates topic; with no subscriber, nothing happens.
        /// </summary>
        public void RefreshButtonStates()
        {
            if ( PublishRefreshButtonStates != null )
                PublishRefreshButtonStates( this, EventArgs.Empty );
        }

        public bool Modal
        {
            get;
            set;
        }

        public bool Topmost
        {
            get;
            set;
        }

        public string ViewNameExtension
        {
            get;
            set;
        }

        /// <summary>
        /// State is written only when the value actually changes, so setting false on a fresh item
        /// writes no WizardFreezeCurrentStep key.
        /// </summary>
        private bool freezeCurrentStep = false;
        public bool FreezeCurrentStep
        {
            get
            {
                return this.freezeCurrentStep;
            }
            set
            {
                if (this.freezeCurrentStep != value)
                {
                    this.freezeCurrentStep = value;
                    this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardFreezeCurrentStep"] = value;
                }
            }
        }

        /// <summary>
        /// The key properties that follow only store values. RunWizard is the only reader that
        /// copies them into State, so they must be set before Run.
        /// </summary>
        public string WizardOwnerResourceDataKey
        {
            get { return this.wizardOwnerResourceDataKey; }
            set { this.wizardOwnerResourceDataKey = value; }
        }

        public string WizardPresentationKey
        {
            get { return this.wizardPresentationKey; }
            set { this.wizardPresentationKey = value; }
        }

        public string WizardPresentationResourceDataKey
        {
            get { return this.wizardPresentationResourceDataKey; }
            set { this.wizardPresentationResourceDataKey = value; }
        }

        public string BackgroundImagePresentationKey
        {
            get { return this.backgroundImagePresentationKey; }
            set { this.backgroundImagePresentationKey = value; }
        }

        public string BackgroundImagePresentationResourceDataKey
        {
            get { return this.backgroundImagePresentationResourceDataKey; }
            set { this.backgroundImagePresentationResourceDataKey = value; }
        }

        public string HelpButtonPresentationKey
        {
            get { return this.helpButtonPresentationKey; }
            set { this.helpButtonPresentationKey = value; }
        }

        public string HelpButtonPresentationResourceDataKey
        {
            get { return this.helpButtonPresentationResourceDataKey; }
            set { this.helpButtonPresentationResourceDataKey = value; }
        }

        public string CancelButtonPresentationKey
        {
            get { return this.cancelButtonPresentationKey; }
            set { this.cancelButtonPresentationKey = value; }
        }

        public string CancelButtonPresentationResourceDataKey
        {
            get { return this.cancelButtonPresentationResourceDataKey; }
            set { this.cancelButtonPresentationResourceDataKey = value; }
        }

        public string BackButtonPresentationKey
        {
            get { return this.backButtonPresentationKey; }
            set { this.backButtonPresentationKey = value; }
        }

        public string BackButtonPresentationResourceDataKey
        {
            get { return this.backButtonPresentationResourceDataKey; }
            set { this.backButtonPresentationResourceDataKey = value; }
        }

        public string NextButtonPresentationKey
        {
            get { return this.nextButtonPresentationKey; }
            set { this.nextButtonPresentationKey = value; }
        }

        public string WizardSaveButtonPresentationKey
        {
            get { return this.wizardSaveButtonPresentationKey; }
            set { this.wizardSaveButtonPresentationKey = value; }
        }

        public string WizardSaveButtonPresentationResourceDataKey
        {
            get { return this.wizardSaveButtonPresentationResourceDataKey; }
            set { this.wizardSaveButtonPresentationResourceDataKey = value; }
        }

        public string WizardUserButtonPresentationKey
        {
            get;
            set;
        }

        public string WizardUserButtonPresentationResourceDataKey
        {
            get;
            set;
        }

        public string NextButtonPresentationResourceDataKey
        {
            get { return this.nextButtonPresentationResourceDataKey; }
            set { this.nextButtonPresentationResourceDataKey = value; }
        }

        public string FinishButtonPresentationKey
        {
            get { return this.finishButtonPresentationKey; }
            set { this.finishButtonPresentationKey = value; }
        }

        public string FinishButtonPresentationResourceDataKey
        {
            get { return this.finishButtonPresentationResourceDataKey; }
            set { this.finishButtonPresentationResourceDataKey = value; }
        }

        public string CheckBoxPresentationKey
        {
            get { return this.checkBoxPresentationKey; }
            set { this.checkBoxPresentationKey = value; }
        }

        public string DropDownButtonDrop1PresentationKey
        {
            get { return this.dropDownButtonDrop1PresentationKey; }
            set { this.dropDownButtonDrop1PresentationKey = value; }
        }

        public string DropDownButtonDrop1ResourceDataKey
        {
            get { return this.dropDownButtonDrop1ResourceDataKey; }
            set { this.dropDownButtonDrop1ResourceDataKey = value; }
        }

        public string DropDownButtonDrop2PresentationKey
        {
            get { return this.dropDownButtonDrop2PresentationKey; }
            set { this.dropDownButtonDrop2PresentationKey = value; }
        }

        public string DropDownButtonDrop2ResourceDataKey
        {
            get { return this.dropDownButtonDrop2ResourceDataKey; }
            set { this.dropDownButtonDrop2ResourceDataKey = value; }
        }


        public string DropDownButtonDrop3PresentationKey
        {
            get { return this.dropDownButtonDrop3PresentationKey; }
            set { this.dropDownButtonDrop3PresentationKey = value; }
        }

        public string DropDownButtonDrop3ResourceDataKey
        {
            get { return this.dropDownButtonDrop3ResourceDataKey; }
            set { this.dropDownButtonDrop3ResourceDataKey = value; }
        }

        public string CheckBoxPresentationResourceDataKey
        {
            get { return checkBoxPresentationResourceDataKey; }
            set { this.checkBoxPresentationResourceDataKey = value; }
        }

        private WizardSelectionMode wizardSelectionMode;
        /// <summary>
        /// Unlike most settings, the setter writes State at once, so a change after Run also
        /// reaches State; RunWizard writes the same key again at start.
        /// </summary>
        public WizardSelectionMode WizardSelectionMode
        {
            get { return this.wizardSelectionMode; }
            set 
            { 
                this.wizardSelectionMode = value;
                this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSelectionMode"] = value;
            }
        }

        /// <summary>
        /// Presentation key of the step shown first; when empty, RunWizard shows the first step in
        /// enumeration order instead.
        /// </summary>
        public string StartupStep 
        { 
            get;
            set;
        }
       
        private WizardStyle style;

        /// <summary>
        /// Only RunWizard copies the style into State, so a change after Run is not passed on.
        /// </summary>
        public WizardStyle WizardStyle
        {
            get { return this.style; }
            set { this.style = value; }
        }

        /// <summary>
        /// BeginUpdate and EndUpdate set the same State key and do not count calls: one EndUpdate
        /// after two BeginUpdate calls already sets it false.
        /// </summary>
        public void BeginUpdate()
        {
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardBeginUpdate"] = true;
        }

        public void EndUpdate()
        {
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardBeginUpdate"] = false;
        }
        
        public string HelpConfigurationExtension
        {
            get;
            set;
        }

        public IShellWorkspace Workspace
        {
            get
            {
                return this.workspace;
            }
        }
        
        public bool AllowMinimize
        {
            get;
            set;
        }

        /// <summary>
        /// Finishes the wizard unless it is terminated or a WizardFinishing subscriber sets Cancel.
        /// bFinished is set before anything is closed, so if that close runs the closing handler,
        /// the handler skips the cancel events. A WinForms main window is closed through Form.Close
        /// and the method returns; otherwise the shell is closed through PresentationManager.
        /// </summary>
        public void CloseWizard()
        {
            if (Status != WorkItemStatus.Terminated)
            {
                bool bContinue = true;
                if (WizardFinishing != null)
                {
                    CancelEventArgs _cancelEventArgs = new CancelEventArgs(false);

                    WizardFinishing(this, _cancelEventArgs);
                    if (_cancelEventArgs.Cancel == true)
                    {
                        bContinue = false;
                    }
                }

                if (bContinue)
                {
                    bFinished = true;
                    // With the "Torderel.Irw.ShellWorkspace" key, or a null workspace, nothing is
                    // closed here and only bFinished is set.
                    if (workspace != null && workspace.Key != "Torderel.Irw.ShellWorkspace")
                    {
                        if (workspace.MainWindow != null && workspace.MainWindow.PlatformObject != null)
                        {
                            var form = workspace.MainWindow.PlatformObject as System.Windows.Forms.Form;
                            if(form != null)
                            {
                                form.Close();
                                return;
                            }
                        }
                        base.PresentationManager.CloseShell(workspace);
                    }
                }
            }
        }

        public void SelectStep(string presentationKey)
        {
            SelectStep(presentationKey, false);
        }

        /// <summary>
        /// skipValidation holds in State only while the step is shown and is reset to false
        /// afterwards, so it applies to this one selection. WizardSelectStep is written even for an
        /// unknown key, which is then not shown.
        /// </summary>
        public void SelectStep(string presentationKey, bool skipValidation)
        {
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSkipCurrentStepValidation"] = skipValidation;
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSelectStep"] = presentationKey;
            if (stepDictionary.ContainsKey(presentationKey))
            {
                stepWorkspace.Show(stepDictionary[presentationKey].SmartPart);
            }
            this.State["Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSkipCurrentStepValidation"] = false;
        }

        #endregion

        #region Event AccessProperties

        public event EventHandler<DataEventArgs<string>> StepSelected;

        /// <summary>
        /// A subscriber sets Cancel to keep the wizard open when it is closed without finishing.
        /// </summary>
        public event CancelEventHandler WizardCanceling;

        public event EventHandler WizardCanceled;

        /// <summary>
        /// A subscriber sets Cancel to stop CloseWizard; bFinished then stays false and nothing is
        /// closed.
        /// </summary>
        public event CancelEventHandler WizardFinishing;

        public event EventHandler WizardFinished;

        public event EventHandler WizardSaved;

        public event EventHandler WizardUserButtonClicked;

        public event EventHandler<DataEventArgs<bool>> CheckBoxCloseCheckedChanged;

        public event EventHandler<StepCancelEventArgs> Validating;

        public event EventHandler WizardOnLoaded;

        public event EventHandler<DataEventArgs<string>> WizardDropDownButtonClicked;
        #endregion
    }
}

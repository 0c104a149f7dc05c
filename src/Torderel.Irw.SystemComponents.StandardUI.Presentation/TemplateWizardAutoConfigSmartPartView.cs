/*
 * Builds a wizard page in Windows Forms with one checkbox for each option of each template wizard
 * step, or a single checkbox for a step that has no options. The boxes sit in a top-down flow
 * panel under named group boxes, and some sit inside named subgroups. The items dictionary is
 * shared by every handler. Checking a box re-evaluates option dependencies, sends the selected
 * step keys to the controller and reports the change. Bind must run from the injection method and
 * not the constructor, because it reads Controller. Initialize restores check states from activity
 * data, and ActivityData writes them back as name and "True"/"False" pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.SystemComponents.StandardUI.Presentation.Wizard.TemplateWizard;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares.Wizard;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    #region class TemplateWizardAutoConfigSmartPartView

	[TypeOptimizer]
    [ActionContext("View")]
    [SmartPart("Torderel.Irw.SystemComponents.StandardUI.InternalShares.TemplateWizardAutoConfigSmartPartSmartPart")]
    public class TemplateWizardAutoConfigSmartPartView : UserControlBase, ISmartPartInfoProvider, ITemplateWizardStep, ITemplateWizardAutoConfigView        
    {
        #region fields

        /// <summary>
        /// Keyed by option key, or by the step key for a step without options. Dictionary.Add
        /// throws on a duplicate, so keys must be unique across all steps.
        /// </summary>
        private readonly Dictionary<string, CheckBoxListItem> items = new Dictionary<string, CheckBoxListItem>();
        /// <summary>
        /// Stays null until InjectionMethod runs, so SmartPart returns null before injection.
        /// </summary>
        private Lazy<ISmartPart> lazySmartPart;

        private IContainer components;
        private SmartPartInfo smartPartInfo1;
        private FlowLayoutPanel flowLayoutPanel1;
        private ErrorProvider errorProvider1;
        private SmartPartInfoProvider infoProvider;

        /// <summary>
        /// Only boxes that are both enabled and checked count. A box disabled by a dependency does
        /// not count even if it is still ticked. The query is re-run on every enumeration.
        /// </summary>
        private IEnumerable<CheckBoxListItem> CheckedItems
        {
            get { return items.Values.Where(item => item.Enabled && item.Checked); }
        }

        #endregion

        #region constructor

        public TemplateWizardAutoConfigSmartPartView()
        {
            Tracer.Information(TraceCategories.Default, "TemplateWizardAutoConfigSmartPartView: ctor");
            InitializeComponent();
        }

        #endregion

        #region public methods

        /// <summary>
        /// Gets called when the item is created. The Controller property is not filled with values on the constructor.
        /// </summary>
        [InjectionMethod]
        public void InjectionMethod()
        {
            // The lambda runs only on the first read of SmartPart.Value, and the cast requires the
            // controller to derive from the framework Controller class.
            lazySmartPart = new Lazy<ISmartPart>(() => ((Torderel.Framework.PresentationModel.Controller)Controller).WorkItem.SmartParts.Get("Torderel.Irw.SystemComponents.StandardUI.InternalShares.TemplateWizardAutoConfigSmartPartSmartPart"));
            // Called here because Bind dereferences Controller, which is not yet set in the
            // constructor.
            Bind();
        }

        #endregion

        #region protected methods

        /// <summary>
        /// components owns the error provider and every group box, subgroup and checkbox created at
        /// runtime, so disposing it disposes them all.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region properties

        [CreateNew]
        public TemplateWizardAutoConfigSmartPartController Controller { get; set; }

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // Delegates to the designer-built provider that holds smartPartInfo1.
            return infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        public event EventHandler RefreshSmartPartInfo;

        #endregion

        #region private methods

        private void FireRefreshSmartPartInfo()
        {
            // Copying the delegate to a local means an unsubscribe between the null check and the
            // call cannot cause a null invocation.
            EventHandler handler = RefreshSmartPartInfo;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void CheckBoxListItem_CheckedChanged(object sender, EventArgs e)
        {
            // Dependencies are updated first so that boxes which just lost a dependency are
            // disabled before RefreshSteps counts CheckedItems. For example, if a step has options
            // a1 and a2 and a1 is unchecked while a2 stays checked, the step is still reported as
            // having a checked option.
            CheckStepDependencies();
            RefreshSteps();
            // The handler is only attached to CheckBoxListItem instances, so the cast is expected
            // to succeed.
            var cbListItem = sender as CheckBoxListItem;
            Controller.NotifyAutoStepCheckedChanged(cbListItem.StepKey, cbListItem.OptionKey, IsAnyOptionChecked(cbListItem.StepKey), cbListItem.Checked);
        }

        private bool IsAnyOptionChecked(string stepKey)
        {
            return CheckedItems.Any(item => item.StepKey == stepKey);
        }

        private void Bind()
        {
            // ConvertAll evaluates each projection, but CheckboxList is a deferred Select when the
            // step has options. Its checkboxes are therefore created inside AddControlsToPanel,
            // after their group box exists. Each step must also implement ITemplateWizardStep for
            // the cast to succeed.
            Controller.TemplateWizardSteps.ConvertAll(item => new { OptionGroup = item.OptionGroupKey, SubGroup = item.OptionSubgroupKey, ResourceDataHandlerKey = ((ITemplateWizardStep)item).ResourceDataHandlerKey, CheckboxList = ConvertToCheckBoxListItem(item) }).ForEach(item => AddControlsToPanel(item.OptionGroup, item.SubGroup, item.ResourceDataHandlerKey, item.CheckboxList));
        }
        
        private void AddControlsToPanel(string optionGroup, string optionSubGroup, string resourceDataHandlerKey, IEnumerable<CheckBoxListItem> item)
        {
            // The group box has to be in the panel before its checkboxes, because AddToFlowPanel
            // positions items relative to it.
            CreateGroupBox(optionGroup, resourceDataHandlerKey);
            
            item.ForEach(cbItem => AddCheckBox(cbItem, optionGroup, optionSubGroup, resourceDataHandlerKey));
        }

        private void AddCheckBox(CheckBoxListItem item, string optionGroup, string subGroupKey, string resourceDataHandlerKey)
        {
            // A duplicate option key throws here, before the box is placed or wired.
            items.Add(item.OptionKey, item);

            if (subGroupKey != null)
            {
                AddItemToSubGroup(optionGroup, subGroupKey, item, resourceDataHandlerKey);
            }
            else
            {
                AddToFlowPanel(item, optionGroup);
            }

            // The handler is wired last, so building the page fires no change notifications.
            item.CheckedChanged += CheckBoxListItem_CheckedChanged;
        }
        
        private void AddToFlowPanel(Control item, string optionGroup)
        {
            // The item is appended at the end first. If a later group box exists, it is moved
            // before that box, which makes it the last entry of its own group. For example, with
            // [G1, c1, G2, c2], adding c3 to G1 gives [G1, c1, c3, G2, c2].
            this.flowLayoutPanel1.Controls.Add(item);

            // A null or empty group name leaves the item at the end of the panel.
            if (!String.IsNullOrEmpty(optionGroup))
            {
                int groupIndex = this.flowLayoutPanel1.Controls.IndexOfKey(optionGroup);

                if (groupIndex >= 0)
                {
                    // The search starts just after the named group box, and Math.Min caps the
                    // start at the last index.
                    for (int i = Math.Min(groupIndex + 1, this.flowLayoutPanel1.Controls.Count - 1); i < this.flowLayoutPanel1.Controls.Count; i++)
                    {
                        // The exact type comparison means subgroups and checkboxes are passed over
                        // and only group boxes end the search.
                        if (this.flowLayoutPanel1.Controls[i].GetType() == typeof(ExtendedGroupBox))
                        { 
                            this.flowLayoutPanel1.Controls.SetChildIndex(item, i);
                            return;
                        }
                    }
                }
            }
        }

        private Control AddItemToSubGroup(string optionGroup, string subGroupKey, CheckBoxListItem item, string resourceDataHandlerKey)
        {
            var subgroup = GetSubGroup(optionGroup, subGroupKey, resourceDataHandlerKey);
            subgroup.Add(item);
            return subgroup;
        }

        private CheckBoxGroupControl GetSubGroup(string optionGroup, string subGroupKey, string resourceDataHandlerKey)
        {
            // Subgroups are found by Name in the container, regardless of option group, so a
            // subgroup key that recurs reuses the first subgroup created for it.
            var subgroup = components.Components.OfType<CheckBoxGroupControl>().FirstOrDefault(item => (item.Name == subGroupKey));

            if (subgroup == null)
            {
                subgroup = CreateSubGroup(subGroupKey, resourceDataHandlerKey);
                // A new subgroup is placed through AddToFlowPanel so that it lands at the end of
                // its option group, like a checkbox.
                AddToFlowPanel(subgroup, optionGroup);
            }
            return subgroup;
        }

        private CheckBoxGroupControl CreateSubGroup(string subGroupKey, string resourceDataHandlerKey)
        {
            CheckBoxGroupControl result = null;
            try
            {
                result = new CheckBoxGroupControl(Controller.WorkItemBase);
                result.Padding = new Padding (0);
                result.Margin = new Padding(12, 5, 0, 0);
                // The height is one line of text plus 4 pixels.
                result.Height = (FontHeight + 4);
                result.Text = GetPresentationText (subGroupKey, resourceDataHandlerKey);
                result.Name = subGroupKey;
                // Once added, the container owns the control. If construction fails before this
                // point, the catch disposes the partial control and rethrows.
                this.components.Add(result);
                return result;
            }
            catch
            {
                if (result != null)
                {
                    result.Dispose();
                }
                throw;
            }
        }

        private Control CreateGroupBox(string optionGroup, string resourceDataHandlerKey)
        {
            // Steps that share an option group share one group box, found by Name. A new box is
            // appended at the panel end, which starts a new group section.
            Control groupbox = components.Components.OfType<ExtendedGroupBox>().FirstOrDefault(item => item.Name == optionGroup);

            if (groupbox == null)
            {
                groupbox = AddGroupBox(optionGroup, resourceDataHandlerKey);
                this.flowLayoutPanel1.Controls.Add(groupbox);
            }
            return groupbox;
        }

        private Control AddGroupBox(string optionGroup, string resourceDataHandlerKey)
        {
            ExtendedGroupBox result = null;
            try
            {
                result = new ExtendedGroupBox();
                result.Padding = new Padding(0);
                result.Margin = new Padding(0, 10, 0, 0);
                // The width is taken from the panel's width at creation time, 100 pixels narrower.
                result.Width = flowLayoutPanel1.Width - 100;
                result.Height = (FontHeight + 4);
                result.Text = GetPresentationText(optionGroup, resourceDataHandlerKey);
                result.Anchor = AnchorStyles.None;
                // An empty group name produces empty text, so the box stays hidden but still keeps
                // its place in the panel order.
                result.Visible = !String.IsNullOrEmpty(result.Text);
                result.Name = optionGroup;
                this.components.Add(result);
                return result;
            }
            catch
            {
                if (result != null)
                {
                    result.Dispose();
                }
                throw;
            }
        }

        private IEnumerable<CheckBoxListItem> ConvertToCheckBoxListItem(ITemplateWizardAutoConfig autoConfig)
        {
            // Select is deferred, so the checkboxes are created only when the result is
            // enumerated.
            return autoConfig.StepOptions != null
                       ? autoConfig.StepOptions.Select(option => CreateCheckBoxItem(autoConfig, option.OptionKey, option.OptionDependency, components))
                       : new List<CheckBoxListItem> { CreateCheckBoxItem(autoConfig, ((ITemplateWizardStep)autoConfig).WizardStepKey, null, components) };
        }

        private CheckBoxListItem CreateCheckBoxItem(ITemplateWizardAutoConfig autoConfig, string optionKey, IEnumerable<OptionDependency> optionDependency, IContainer container)
        {
            CheckBoxListItem result = null;
            try
            {
                result = new CheckBoxListItem(Controller.WorkItemBase, optionDependency);
                result.StepKey = ((ITemplateWizardStep)autoConfig).WizardStepKey;
                result.OptionKey = optionKey;
                result.Text = GetPresentationText(optionKey, ((ITemplateWizardStep)autoConfig).ResourceDataHandlerKey);
                // A box with dependencies starts disabled, and CheckStepDependencies decides its
                // state afterwards. Count() enumerates the dependency sequence.
                result.Enabled = optionDependency == null || optionDependency.Count() == 0;
                result.AutoSize = true;
                result.Margin = new Padding(12, 5, 0, 0);
                container.Add(result);
                return result;
            }
            catch
            {
                if (result != null)
                {
                    result.Dispose();
                }
                throw;
            }
        }

        private void CheckStepDependencies()
        {
            // For every option that has dependencies, DisableByDependency receives the first
            // dependency whose box is disabled or unchecked, or null when all are satisfied. The
            // items indexer throws if an option key or dependency key has no box.
            Controller.TemplateWizardSteps.Where(wizardStep => wizardStep.StepOptions != null)
                                          .SelectMany(wizardStep => wizardStep.StepOptions.Where(option => option.OptionDependency != null && option.OptionDependency.Count() > 0))
                                          .ForEach(option => items[option.OptionKey].DisableByDependency(option.OptionDependency.FirstOrDefault(dep => !items[dep.DependencyKey].Enabled || !items[dep.DependencyKey].Checked)));
        }

        private List<ActivityData> BuildTemplateData()
        {
            // Every box produces an entry, including disabled ones, with a value of "True" or
            // "False" from bool.ToString.
            return items.ToList().ConvertAll(item => new ActivityData { Name = item.Key, Value = item.Value.Checked.ToString() });
        }

        private void RefreshSteps()
        {
            // The controller receives the distinct step keys of the enabled, checked boxes.
            Controller.AddSteps(GetSelectedSteps());
        }

        private IEnumerable<string> GetSelectedSteps()
        {
            return CheckedItems.Select(item => item.StepKey).Distinct();
        }

        /// <summary>
        /// An empty key returns an empty string without a lookup, and a null presentation text
        /// falls back to the key itself.
        /// </summary>
        private string GetPresentationText(string presentationKey, string resourceDataHanderlKey)
        {
            if (String.IsNullOrEmpty(presentationKey))
            {
                return String.Empty;
            }

            return Controller.WorkItemBase.GetPresentation(presentationKey, resourceDataHanderlKey).Text ?? presentationKey;
        }
        #endregion
        #region ITemplateWizardStep

        public string WizardStepKey
        {
            get { return "Torderel.Irw.SystemComponents.StandardUI.TemplateWizard.TemplateWizardAutoConfigPageText"; }
        }

        public string ResourceDataHandlerKey
        {
            get { return "Torderel.Irw.Basis.SystemComponents.StandardUI"; }
        }

        public Lazy<ISmartPart> SmartPart
        {
            get { return lazySmartPart; }
        }

        #endregion

        #region ITemplateWizardStepValidation

        public TemplateWizardValidationResult ValidateStep(bool finishing)
        {
            // As with CheckedItems, only enabled checked boxes count. First()
            // throws when there are no options.
            bool selected = CheckedItems.Any();

            // The error is attached to the first box in dictionary order, and an empty message
            // clears it.
            errorProvider1.SetError(items.Values.First(), selected ? String.Empty : "Es wurde kein Arbeitsschritt ausgewählt.");

            if (selected)
            {
                // The controller is notified only when validation passes.
                Controller.NotifyAutoConfigValidated();
            }

            return new TemplateWizardValidationResult { Validated = selected };
        }

        #endregion
        #region ITemplateActivity

        public TemplateActivity ActivityData
        {
            get
            {
                // Each read builds a new TemplateActivity from the current check states.
                return new TemplateActivity(BuildTemplateData())
                       {
                           Enabled = true,
                           ActivityKey = ActivityKey
                       };
            }
        }

        public void Initialize(IEnumerable<ActivityData> activityData)
        {
            items.Values.ForEach(item =>
                                 {
                                     // The handler is detached so that resetting each box does not
                                     // trigger a dependency check and a step refresh per box. The
                                     // controller is instead notified directly, with anyChecked
                                     // computed after the earlier boxes of the same step have been
                                     // cleared.
                                     item.CheckedChanged -= CheckBoxListItem_CheckedChanged;
                                     item.Checked = false;
                                     item.CheckedChanged += CheckBoxListItem_CheckedChanged;
                                     Controller.NotifyAutoStepCheckedChanged(item.StepKey, item.OptionKey, IsAnyOptionChecked(item.StepKey), item.Checked);
                                 });
            // With every box unchecked, every dependent option is re-evaluated against unchecked
            // dependencies.
            CheckStepDependencies();
            activityData.ForEach(ad =>
                                {
                                    if (items.ContainsKey(ad.Name))
                                    {
                                        // Names with no box are ignored. Setting Checked fires the
                                        // handler when the state changes. Convert.ToBoolean
                                        // accepts "True" or "False" in any case, returns false for
                                        // null and throws FormatException for other text.
                                        items[ad.Name].Checked = Convert.ToBoolean(ad.Value, System.Globalization.CultureInfo.CurrentCulture);
                                    }
                                });
            // This refresh covers the case where no restored value changed any box, so the handler
            // never ran.
            RefreshSteps();
        }

        public string ActivityKey
        {
            get { return "Torderel.Irw.SystemComponents.StandardUI.TemplateWizardWorkItem"; }
        }

        public string WizardStepInfoKey { get; set; }

        public string WizardStepInfoResourceDataHandlerKey { get; set; }

        public void Update(IEnumerable<ActivityData> activityData)
        {
        }

        #endregion

        #region ITemplateWizardAutoConfigView Members


        public void CheckStepOption(string optionKey, bool checkState)
        {
            // Unknown keys are ignored. A real state change fires the handler, so dependency
            // checks, the step refresh and the controller notification follow.
            if (items.ContainsKey(optionKey))
            {
                items[optionKey].Checked = checkState;
            }
        }

        #endregion

        #region designer

        /// <summary>
        /// The error provider is created with components, so it is disposed together with the
        /// runtime-created controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.smartPartInfo1 = new SmartPartInfo();
            this.infoProvider = new SmartPartInfoProvider();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.errorProvider1 = new ErrorProvider(this.components);
            ((ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // smartPartInfo1
            // 
            this.smartPartInfo1.Description = "";
            this.smartPartInfo1.Title = "TemplateWizardAutoConfigSmartPartView";
            // 
            // infoProvider
            // 
            this.infoProvider.Items.Add(this.smartPartInfo1);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.Dock = DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new Point(0, 0);
            this.flowLayoutPanel1.Margin = new Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new Padding(12);
            this.flowLayoutPanel1.Size = new Size(802, 550);
            this.flowLayoutPanel1.TabIndex = 3;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // TemplateWizardAutoConfigSmartPartView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "TemplateWizardAutoConfigSmartPartView";
            this.Size = new Size(802, 550);
            ((ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }

    #endregion
}

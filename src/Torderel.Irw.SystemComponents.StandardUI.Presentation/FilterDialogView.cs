/*
 * Builds the filter dialog in code: a name and comment panel at the top, a deck workspace filling
 * the middle for the filter editor, and a bottom row with the buttons and the check box. The
 * controller drives the view. Setting DialogController subscribes to its PropertyChanged, and
 * ShowControllerState copies the title, texts, read-only state, check box and button visibility
 * from it on each change. OK writes the trimmed name, the comment and the check box back into the
 * controller, then calls BroadcastOk; Cancel, activate and the check box call their broadcasts
 * directly. The click handlers dereference dialogController, so a controller must be set before
 * the user can click.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Presentation.Properties;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    /// <summary>
    /// The filter dialog: name and comment of the filter, the filter editor (shown by the extended
    /// filter work item in this view's workspace), the additional input check box and the buttons
    /// the dialog state asks for. The buttons hand on to the controller's broadcasts.
    /// </summary>
    [TypeOptimizer]
    [SmartPart("Torderel.Irw.SystemComponents.StandardUI.InternalShares.FilterDialogSmartPart")]
    public class FilterDialogView : UserControlBase
    {
        /// <summary>
        /// The key of the workspace the filter editor is shown in.
        /// </summary>
        public const string FilterModalViewWorkspace = "Torderel.Irw.SystemComponents.StandardUI.Workspaces.FilterModalView";

        private readonly IExtendedPresentationManager extendedPresentationManager;

        private readonly TableLayoutPanel namePanel;

        private readonly TextBox nameTextBox;

        private readonly TextBox commentTextBox;

        private readonly CheckBox additionalInputCheckBox;

        private readonly DeckWorkspace filterWorkspace;

        private readonly Button okButton;

        private readonly Button cancelButton;

        private readonly Button activateButton;

        private FilterDialogController dialogController;

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterDialogView"/> class.
        /// </summary>
        [InjectionConstructor]
        public FilterDialogView([ServiceDependency] IExtendedPresentationManager extendedPresentationManager)
        {
            this.extendedPresentationManager = extendedPresentationManager;
            this.nameTextBox = new TextBox { Dock = DockStyle.Fill, Name = "nameTextBox" };
            this.commentTextBox = new TextBox { Dock = DockStyle.Fill, Name = "commentTextBox" };
            // Labels go in column 0 and text boxes in column 1. AutoSize lets PreferredSize.Height
            // count toward the view's minimum height in ShowControllerState.
            this.namePanel = new TableLayoutPanel { ColumnCount = 2, RowCount = 2, Dock = DockStyle.Top, AutoSize = true };
            this.namePanel.Controls.Add(new Label { Text = Resources.FilterCaption, AutoSize = true }, 0, 0);
            this.namePanel.Controls.Add(this.nameTextBox, 1, 0);
            this.namePanel.Controls.Add(new Label { Text = Resources.FilterKommentarCaption, AutoSize = true }, 0, 1);
            this.namePanel.Controls.Add(this.commentTextBox, 1, 1);
            this.filterWorkspace = new DeckWorkspace { Dock = DockStyle.Fill, Name = FilterModalViewWorkspace };
            this.additionalInputCheckBox = new CheckBox { Text = Resources.NachtraeglichEingabe, AutoSize = true, Name = "additionalInputCheckBox" };
            this.okButton = new Button { Text = Resources.Ok, Name = "okButton" };
            this.cancelButton = new Button { Text = Resources.Cancel, Name = "cancelButton" };
            this.activateButton = new Button { Text = Resources.FilterAnwenden, AutoSize = true, Name = "activateButton" };
            // RightToLeft flow puts the first control added at the right edge, so from the right
            // the order is Cancel, OK, activate, then the check box.
            FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttonPanel.Controls.Add(this.cancelButton);
            buttonPanel.Controls.Add(this.okButton);
            buttonPanel.Controls.Add(this.activateButton);
            buttonPanel.Controls.Add(this.additionalInputCheckBox);
            // WinForms docks the last control added first, so the bottom button row and the top
            // name panel claim their edges before the Fill workspace takes the rest.
            this.Controls.Add(this.filterWorkspace);
            this.Controls.Add(this.namePanel);
            this.Controls.Add(buttonPanel);
            this.Name = "FilterDialogView";

            // Recomputed on every keystroke, so OK stays disabled while a required name is blank.
            this.nameTextBox.TextChanged += (sender, e) => this.okButton.Enabled = this.CanConfirm();
            this.okButton.Click += this.OkButtonClick;
            this.cancelButton.Click += (sender, e) => this.dialogController.BroadcastCancel();
            this.activateButton.Click += (sender, e) => this.dialogController.BroadcastFilterExecute();
            // This also fires when ShowControllerState changes Checked to the controller's value,
            // so a state change can broadcast additional input back to the controller.
            this.additionalInputCheckBox.CheckedChanged += (sender, e) => this.dialogController.BroadcastAdditionalInput(this.additionalInputCheckBox.Checked);
        }

        /// <summary>
        /// Gets or sets the controller that holds the dialog state and raises its events.
        /// </summary>
        [CreateNew]
        public FilterDialogController DialogController
        {
            get
            {
                return this.dialogController;
            }

            set
            {
                // Detaching the old controller stops it from repainting this view after it is
                // replaced.
                if (this.dialogController != null)
                {
                    this.dialogController.PropertyChanged -= this.ControllerPropertyChanged;
                }

                this.dialogController = value;
                if (value != null)
                {
                    value.PropertyChanged += this.ControllerPropertyChanged;
                    // The new state is shown at once rather than at the first PropertyChanged. A
                    // null controller leaves the controls as they were.
                    this.ShowControllerState();
                }
            }
        }

        /// <summary>
        /// Registers the filter editor's workspace with the view's work item, so the extended
        /// filter work item finds it under its default workspace key.
        /// </summary>
        public override void OnBuiltUp(string id)
        {
            base.OnBuiltUp(id);
            if (this.WorkItem != null)
            {
                // The workspace only gets a work item when the view was built up inside one.
                this.filterWorkspace.WorkItem = this.WorkItem;
            }
        }

        /// <summary>
        /// Enables OK again after the editable filter was reset.
        /// </summary>
        public void ActivateOkButton(object sender, EventArgs e)
        {
            this.okButton.Enabled = this.CanConfirm();
        }

        private bool CanConfirm()
        {
            // For example, with ShowFilterName true and a name of "  ", the trim leaves it empty,
            // the result is false and OK is disabled. With ShowFilterName false any name passes,
            // and before a controller is set the result is true.
            return this.dialogController == null || !this.dialogController.ShowFilterName || !string.IsNullOrEmpty(this.nameTextBox.Text.Trim());
        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            // The trim matches CanConfirm, so " A " is stored as "A"; the comment is kept as
            // typed. All three values are set before BroadcastOk so that receivers read the final
            // input.
            this.dialogController.FilterName = this.nameTextBox.Text.Trim();
            this.dialogController.FilterComment = this.commentTextBox.Text;
            this.dialogController.AdditionalInput = this.additionalInputCheckBox.Checked;
            this.dialogController.BroadcastOk();
        }

        private void ControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every property change, whatever its name, reapplies the whole state.
            this.ShowControllerState();
        }

        private void ShowControllerState()
        {
            FilterDialogController controller = this.dialogController;
            // Buttons is a flags value; each visibility below tests its bits.
            FilterDialogButtons buttons = controller.Buttons;
            this.Text = controller.Title;
            this.namePanel.Visible = controller.ShowFilterName;
            this.nameTextBox.Text = controller.FilterName ?? string.Empty;
            this.commentTextBox.Text = controller.FilterComment ?? string.Empty;
            this.nameTextBox.ReadOnly = controller.ReadOnly;
            this.commentTextBox.ReadOnly = controller.ReadOnly;
            this.additionalInputCheckBox.Checked = controller.AdditionalInput;
            // The check box shows when either the controller flag or the CheckBoxAdditionalInput
            // bit asks for it.
            this.additionalInputCheckBox.Visible = controller.ShowAdditionalInput || (buttons & FilterDialogButtons.CheckBoxAdditionalInput) != 0;
            this.okButton.Visible = (buttons & (FilterDialogButtons.Ok | FilterDialogButtons.Save)) != 0;
            // For example, Ok | Cancel shows OK and Cancel and hides activate. Save alone shows
            // both OK and Cancel, and None still shows Cancel by itself.
            this.cancelButton.Visible = buttons == FilterDialogButtons.None || (buttons & FilterDialogButtons.Cancel) != 0 || (buttons & FilterDialogButtons.Save) != 0;
            this.activateButton.Visible = (buttons & (FilterDialogButtons.ActivateFilter | FilterDialogButtons.Find)) != 0;
            // Re-evaluated here because ShowFilterName or the name may just have changed.
            this.okButton.Enabled = this.CanConfirm();
            // Both sizes must be positive. Zero or less in either keeps the default sizing.
            if (controller.WorkspaceWidth > 0 && controller.WorkspaceHeight > 0)
            {
                // This keeps the editor at least as large as the controller asks.
                this.filterWorkspace.MinimumSize = new System.Drawing.Size(controller.WorkspaceWidth, controller.WorkspaceHeight);

                // The dialog's window takes the size of the view: the editor's, the name's and the buttons' rows.
                this.MinimumSize = new System.Drawing.Size(controller.WorkspaceWidth, controller.WorkspaceHeight + this.namePanel.PreferredSize.Height + (2 * this.okButton.Height));
            }
        }
    }
}

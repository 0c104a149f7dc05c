using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Presentation.Properties;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    /// <summary>
    /// The single selection dialog: the prompt and one radio button per option of the setup. OK
    /// (or a double click on an option) ends it with the chosen option, Cancel without one.
    /// </summary>
    [TypeOptimizer]
    [SmartPart("Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardSelectionSmartPart")]
    public class StandardSelectionView : UserControlBase
    {
        private readonly Label promptLabel;

        private readonly FlowLayoutPanel optionPanel;

        private readonly Button okButton;

        private readonly Button cancelButton;

        private readonly List<RadioButton> optionButtons = new List<RadioButton>();

        private StandardSelectionController controller;

        /// <summary>
        /// Initializes a new instance of the <see cref="StandardSelectionView"/> class.
        /// </summary>
        public StandardSelectionView()
        {
            this.promptLabel = new Label { AutoSize = true, Dock = DockStyle.Top, Name = "promptLabel" };
            this.optionPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Name = "optionPanel" };
            this.okButton = new Button { Text = Resources.Ok, Name = "okButton" };
            this.cancelButton = new Button { Text = Resources.Cancel, Name = "cancelButton" };
            FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttonPanel.Controls.Add(this.cancelButton);
            buttonPanel.Controls.Add(this.okButton);
            this.Controls.Add(this.optionPanel);
            this.Controls.Add(this.promptLabel);
            this.Controls.Add(buttonPanel);
            this.okButton.Click += (sender, e) => this.Close(WorkItemResult.Ok);
            this.cancelButton.Click += (sender, e) => this.Close(WorkItemResult.Canceled);
            this.Name = "StandardSelectionView";
        }

        /// <summary>
        /// Gets or sets the controller; setting it shows the setup the controller holds.
        /// </summary>
        [CreateNew]
        public StandardSelectionController Controller
        {
            get
            {
                return this.controller;
            }

            set
            {
                this.controller = value;
                this.ShowSetup(value == null ? null : value.DialogSetup);
            }
        }

        /// <summary>
        /// Gets the index of the option checked, or -1.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return this.optionButtons.FindIndex(button => button.Checked);
            }
        }

        /// <summary>
        /// Checks the option with the index (for the keyboard and for tests).
        /// </summary>
        public void Select(int index)
        {
            this.optionButtons[index].Checked = true;
        }

        /// <summary>
        /// Ends the dialog: OK hands on the option checked, any other result none.
        /// </summary>
        public void Close(WorkItemResult result)
        {
            bool confirmed = result == WorkItemResult.Ok && this.SelectedIndex >= 0;
            this.controller.DialogResult = new StandardSelectionDialogResult
            {
                Result = confirmed ? WorkItemResult.Ok : WorkItemResult.Canceled,
                SelectedIndex = confirmed ? this.SelectedIndex : -1
            };
            this.controller.OnStandardSelectionDialogClosing();
        }

        private void ShowSetup(StandardSelectionDialogSetup setup)
        {
            this.optionPanel.Controls.Clear();
            this.optionButtons.Clear();
            if (setup == null)
            {
                return;
            }

            this.Text = setup.Title;
            this.promptLabel.Text = setup.Text;
            for (int i = 0; i < setup.Options.Count; i++)
            {
                DblClickRadioButton option = new DblClickRadioButton { Text = setup.Options[i], AutoSize = true, Checked = i == setup.SelectedIndex };
                option.DoubleClick += (sender, e) => this.Close(WorkItemResult.Ok);
                this.optionButtons.Add(option);
                this.optionPanel.Controls.Add(option);
            }
        }
    }
}

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using Torderel.Framework.PresentationModel.Help;
    using Torderel.Irw.Windows.Help.RuntimeDesigner.Properties;

    /// <summary>
    /// Lists the help states of all help data handlers with their current values and lets the user pick
    /// one value of one state.
    /// </summary>
    internal sealed class HelpStatesSelectionForm : Form
    {
        private readonly ListView listViewHelpStates = new ListView();

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpStatesSelectionForm"/> class.
        /// </summary>
        /// <param name="helpDataIssues">the help data whose help manager holds the states</param>
        public HelpStatesSelectionForm(HelpDataIssues helpDataIssues)
        {
            Text = Resources.HelpState;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(500, 370);

            listViewHelpStates.View = View.Details;
            listViewHelpStates.FullRowSelect = true;
            listViewHelpStates.MultiSelect = false;
            listViewHelpStates.HideSelection = false;
            listViewHelpStates.SetBounds(10, 10, 480, 316);
            listViewHelpStates.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listViewHelpStates.Columns.Add(Resources.HelpState, 160);
            listViewHelpStates.Columns.Add(Resources.HelpStateKey, 150);
            listViewHelpStates.Columns.Add(Resources.HelpStateValue, 150);

            var buttonOk = new Button { Text = Resources.OkButton, DialogResult = DialogResult.OK, Size = new Size(75, 24), Location = new Point(334, 336) };
            var buttonCancel = new Button { Text = Resources.CancelButton, DialogResult = DialogResult.Cancel, Size = new Size(75, 24), Location = new Point(415, 336) };
            buttonOk.Anchor = buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.Enabled = false;
            listViewHelpStates.SelectedIndexChanged += (sender, e) => buttonOk.Enabled = listViewHelpStates.SelectedItems.Count > 0;
            listViewHelpStates.DoubleClick += (sender, e) =>
            {
                if (listViewHelpStates.SelectedItems.Count > 0)
                {
                    DialogResult = DialogResult.OK;
                }
            };

            Controls.AddRange(new Control[] { listViewHelpStates, buttonOk, buttonCancel });
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;

            FillHelpStates(helpDataIssues == null ? null : helpDataIssues.HelpManager);
        }

        /// <summary>
        /// Gets the help state of the selected row, or null.
        /// </summary>
        public HelpState SelectedHelpState
        {
            get { return SelectedEntry.Key; }
        }

        /// <summary>
        /// Gets the key of the selected value within <see cref="SelectedHelpState"/>, or null.
        /// </summary>
        public string SelectedStateKey
        {
            get { return SelectedEntry.Value; }
        }

        private KeyValuePair<HelpState, string> SelectedEntry
        {
            get
            {
                return listViewHelpStates.SelectedItems.Count > 0
                    ? (KeyValuePair<HelpState, string>)listViewHelpStates.SelectedItems[0].Tag
                    : new KeyValuePair<HelpState, string>();
            }
        }

        /// <summary>
        /// One row per value of every help state; a state standing in several handlers is listed once.
        /// </summary>
        private void FillHelpStates(IHelpManager helpManager)
        {
            if (helpManager == null || helpManager.HelpDataHandlers == null)
            {
                return;
            }

            var listed = new HashSet<string>();
            foreach (IHelpDataHandler helpDataHandler in helpManager.HelpDataHandlers)
            {
                foreach (KeyValuePair<string, HelpState> pair in helpDataHandler.HelpStates)
                {
                    HelpState helpState = pair.Value;
                    if (helpState == null || !listed.Add(helpState.Key))
                    {
                        continue;
                    }

                    foreach (KeyValuePair<string, object> value in helpState.State)
                    {
                        var item = new ListViewItem(new[] { helpState.Key, value.Key, System.Convert.ToString(value.Value, CultureInfo.CurrentCulture) });
                        item.Tag = new KeyValuePair<HelpState, string>(helpState, value.Key);
                        listViewHelpStates.Items.Add(item);
                    }
                }
            }
        }
    }
}

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.Help;
    using Torderel.Irw.Windows.Help.RuntimeDesigner.Properties;

    /// <summary>
    /// Shows the help link references of one help info in their order with the help state conditions of
    /// the selected reference; the reference's properties can be edited and conditions deleted. The
    /// dialog works on the help info directly.
    /// </summary>
    internal sealed class HelpLinkRefsOrderAndConditonsForm : Form
    {
        private readonly ListBox listBoxHelpLinkRefs = new ListBox();
        private readonly ListBox listBoxConditions = new ListBox();
        private readonly PropertyGrid propertyGridHelpLinkRef = new PropertyGrid();
        private readonly Button buttonDeleteCondition = new Button();

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpLinkRefsOrderAndConditonsForm"/> class.
        /// </summary>
        /// <param name="helpDataIssues">the help data being edited</param>
        /// <param name="helpInfo">the help info whose references are shown</param>
        /// <param name="workItem">the work item of the runtime designer</param>
        /// <param name="selectedHelpLinkRef">the reference selected first, or null for the first one</param>
        public HelpLinkRefsOrderAndConditonsForm(HelpDataIssues helpDataIssues, IHelpInfo helpInfo, UIWorkItem workItem, IHelpLinkRef selectedHelpLinkRef)
        {
            Text = Resources.RtdHelpLinkRefsOrderAndConditons;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(640, 420);

            var labelRefs = new Label { Text = Resources.HelpLinkRefs, Location = new Point(10, 8), Size = new Size(300, 18) };
            listBoxHelpLinkRefs.SetBounds(10, 28, 300, 200);
            var labelConditions = new Label { Text = Resources.HelpStateConditions, Location = new Point(10, 236), Size = new Size(300, 18) };
            listBoxConditions.SetBounds(10, 256, 300, 120);
            buttonDeleteCondition.Text = Resources.DeleteHelpStateCondition;
            buttonDeleteCondition.SetBounds(10, 384, 180, 26);
            buttonDeleteCondition.Enabled = false;
            propertyGridHelpLinkRef.SetBounds(320, 28, 310, 348);
            propertyGridHelpLinkRef.ToolbarVisible = false;
            var buttonClose = new Button { Text = Resources.CloseButton, DialogResult = DialogResult.OK, Location = new Point(555, 384), Size = new Size(75, 26) };

            Controls.AddRange(new Control[] { labelRefs, listBoxHelpLinkRefs, labelConditions, listBoxConditions, buttonDeleteCondition, propertyGridHelpLinkRef, buttonClose });
            AcceptButton = buttonClose;
            CancelButton = buttonClose;

            listBoxHelpLinkRefs.SelectedIndexChanged += (sender, e) => ShowHelpLinkRef(SelectedHelpLinkRef);
            listBoxConditions.SelectedIndexChanged += (sender, e) => buttonDeleteCondition.Enabled = listBoxConditions.SelectedItem != null;
            buttonDeleteCondition.Click += (sender, e) => DeleteSelectedCondition();
            propertyGridHelpLinkRef.PropertyValueChanged += (sender, e) =>
            {
                Modified = true;
                listBoxHelpLinkRefs.Items[listBoxHelpLinkRefs.SelectedIndex] = listBoxHelpLinkRefs.SelectedItem;
            };

            if (helpInfo != null && helpInfo.HelpLinkRefs != null)
            {
                foreach (IHelpLinkRef helpLinkRef in helpInfo.HelpLinkRefs)
                {
                    listBoxHelpLinkRefs.Items.Add(new HelpLinkRefItem(helpLinkRef));
                }
            }

            for (int i = 0; i < listBoxHelpLinkRefs.Items.Count; i++)
            {
                if (selectedHelpLinkRef == null || ((HelpLinkRefItem)listBoxHelpLinkRefs.Items[i]).HelpLinkRef == selectedHelpLinkRef)
                {
                    listBoxHelpLinkRefs.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the help info was changed in the dialog.
        /// </summary>
        public bool Modified { get; private set; }

        /// <summary>
        /// Gets the reference selected last in the dialog, or null.
        /// </summary>
        public IHelpLinkRef LastSelectedHelpLinkRef { get; private set; }

        private IHelpLinkRef SelectedHelpLinkRef
        {
            get
            {
                var item = listBoxHelpLinkRefs.SelectedItem as HelpLinkRefItem;
                return item == null ? null : item.HelpLinkRef;
            }
        }

        private void ShowHelpLinkRef(IHelpLinkRef helpLinkRef)
        {
            if (helpLinkRef != null)
            {
                LastSelectedHelpLinkRef = helpLinkRef;
            }

            propertyGridHelpLinkRef.SelectedObject = helpLinkRef;
            listBoxConditions.Items.Clear();
            if (helpLinkRef != null && helpLinkRef.HelpStateConditions != null)
            {
                foreach (IHelpStateCondition condition in helpLinkRef.HelpStateConditions)
                {
                    listBoxConditions.Items.Add(condition);
                }
            }

            buttonDeleteCondition.Enabled = false;
        }

        private void DeleteSelectedCondition()
        {
            IHelpLinkRef helpLinkRef = SelectedHelpLinkRef;
            var condition = listBoxConditions.SelectedItem as IHelpStateCondition;
            if (helpLinkRef != null && condition != null && helpLinkRef.HelpStateConditions.Remove(condition))
            {
                Modified = true;
                ShowHelpLinkRef(helpLinkRef);
            }
        }

        /// <summary>
        /// A reference in the list, shown with its position, presentation and help link.
        /// </summary>
        private sealed class HelpLinkRefItem
        {
            public HelpLinkRefItem(IHelpLinkRef helpLinkRef)
            {
                HelpLinkRef = helpLinkRef;
            }

            public IHelpLinkRef HelpLinkRef { get; private set; }

            public override string ToString()
            {
                return string.Format(
                    CultureInfo.CurrentCulture,
                    "{0} - {1}",
                    HelpLinkRef.PresentationRef,
                    HelpLinkRef.HelpLink == null ? HelpLinkRef.Key : HelpLinkRef.HelpLink.Key);
            }
        }
    }
}

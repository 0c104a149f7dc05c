namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    using System.Drawing;
    using System.Windows.Forms;
    using Torderel.Irw.Windows.Help.RuntimeDesigner.Properties;

    /// <summary>
    /// Asks for the old help key whose help data is moved to the current help key of the top control.
    /// </summary>
    internal sealed class ReplaceHelpKeyForm : Form
    {
        private readonly TextBox textBoxHelpKeyReplacing = new TextBox();
        private readonly TextBox textBoxHelpKeyCurrent = new TextBox();

        /// <summary>
        /// Initializes a new instance of the <see cref="ReplaceHelpKeyForm"/> class.
        /// </summary>
        public ReplaceHelpKeyForm()
        {
            Text = Resources.ReplaceHelpKey;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(460, 130);

            var labelReplacing = new Label { Text = Resources.EnterOldHelpKey, Location = new Point(10, 10), Size = new Size(440, 18) };
            textBoxHelpKeyReplacing.SetBounds(10, 28, 440, 20);
            var labelCurrent = new Label { Text = Resources.NewCurrentHelpKey, Location = new Point(10, 52), Size = new Size(440, 18) };
            textBoxHelpKeyCurrent.SetBounds(10, 70, 440, 20);
            textBoxHelpKeyCurrent.ReadOnly = true;

            var buttonOk = new Button { Text = Resources.OkButton, DialogResult = DialogResult.OK, Location = new Point(290, 98), Size = new Size(75, 24) };
            var buttonCancel = new Button { Text = Resources.CancelButton, DialogResult = DialogResult.Cancel, Location = new Point(375, 98), Size = new Size(75, 24) };
            // OK is only offered once an old key has been entered.
            buttonOk.Enabled = false;
            textBoxHelpKeyReplacing.TextChanged += (sender, e) => buttonOk.Enabled = HelpKeyReplacing.Length > 0;

            Controls.AddRange(new Control[] { labelReplacing, textBoxHelpKeyReplacing, labelCurrent, textBoxHelpKeyCurrent, buttonOk, buttonCancel });
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// Gets or sets the help key of the top control, which takes over the help data.
        /// </summary>
        public string HelpKeyCurrent
        {
            get { return textBoxHelpKeyCurrent.Text; }
            set { textBoxHelpKeyCurrent.Text = value; }
        }

        /// <summary>
        /// Gets the old help key entered by the user, without surrounding blanks.
        /// </summary>
        public string HelpKeyReplacing
        {
            get { return textBoxHelpKeyReplacing.Text.Trim(); }
        }
    }
}

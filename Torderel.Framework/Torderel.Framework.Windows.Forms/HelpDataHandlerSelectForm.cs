using System;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel.Help;

namespace Torderel.Framework.Windows.Forms
{
    /// <summary>
    ///     A dialog that lets the user choose one of the help data handlers of the help manager (by key); OK
    ///     accepts the choice.
    /// </summary>
    public class HelpDataHandlerSelectForm : Form
    {
        private readonly ComboBox handlers;

        /// <summary>
        ///     Creates the dialog.
        /// </summary>
        public HelpDataHandlerSelectForm()
        {
            this.Text = "Hilfedaten-Handler auswählen";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new System.Drawing.Size(310, 80);
            this.handlers = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 10, Top = 12, Width = 290 };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 144, Top = 45, Width = 75 };
            var cancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Left = 225, Top = 45, Width = 75 };
            this.Controls.AddRange(new Control[] { this.handlers, ok, cancel });
            this.AcceptButton = ok;
            this.CancelButton = cancel;
        }

        /// <summary>Gets or sets the help manager whose data handlers are offered.</summary>
        public IHelpManager HelpManager { get; set; }

        /// <summary>Gets or sets the key of the handler chosen when the dialog opens.</summary>
        public string InitialHelpDataHandlerKey { get; set; }

        /// <summary>Gets the key of the chosen handler, or null.</summary>
        public string SelectedHelpDataHandlerKey
        {
            get { return this.handlers.SelectedItem as string; }
        }

        /// <inheritdoc />
        protected override void OnLoad(EventArgs e)
        {
            this.handlers.Items.Clear();
            if (this.HelpManager != null)
            {
                foreach (IHelpDataHandler handler in this.HelpManager.HelpDataHandlers)
                {
                    this.handlers.Items.Add(handler.Key);
                }
            }

            int initial = this.InitialHelpDataHandlerKey == null ? -1 : this.handlers.Items.IndexOf(this.InitialHelpDataHandlerKey);
            this.handlers.SelectedIndex = initial >= 0 ? initial : (this.handlers.Items.Count > 0 ? 0 : -1);
            base.OnLoad(e);
        }
    }
}

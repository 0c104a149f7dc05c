using System.ComponentModel;
using System.Windows.Forms;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    /// <summary>
    /// The empty smart part of the tool window explorers: it shows only the display text that its
    /// controller takes from the shared state, and follows the text when the state changes.
    /// </summary>
    [TypeOptimizer]
    [SmartPart("Torderel.Irw.SystemComponents.StandardUI.InternalShares.EmptySmartPart")]
    public class EmptyView : UserControlBase
    {
        /// <summary>
        /// The name under which the controller reports a new display text.
        /// </summary>
        private const string DisplayTextChanged = "Torderel.Irw.SystemComponents.Presentation.EmptyView.DisplayTextChanged";

        private readonly Label displayLabel;

        private EmptyViewController controller;

        /// <summary>
        /// Initializes a new instance of the <see cref="EmptyView"/> class.
        /// </summary>
        public EmptyView()
        {
            this.displayLabel = new Label();
            this.SuspendLayout();
            this.displayLabel.Dock = DockStyle.Fill;
            this.displayLabel.Name = "displayLabel";
            this.displayLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Controls.Add(this.displayLabel);
            this.Name = "EmptyView";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Gets or sets the controller that holds the display text.
        /// </summary>
        [CreateNew]
        public EmptyViewController Controller
        {
            get
            {
                return this.controller;
            }

            set
            {
                if (this.controller != null)
                {
                    this.controller.PropertyChanged -= this.ControllerPropertyChanged;
                }

                this.controller = value;
                if (this.controller != null)
                {
                    this.controller.PropertyChanged += this.ControllerPropertyChanged;
                    this.displayLabel.Text = this.controller.DisplayText;
                }
            }
        }

        /// <summary>
        /// Gets the text shown.
        /// </summary>
        public string DisplayText
        {
            get
            {
                return this.displayLabel.Text;
            }
        }

        private void ControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == DisplayTextChanged)
            {
                this.displayLabel.Text = this.controller.DisplayText;
            }
        }
    }
}

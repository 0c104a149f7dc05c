using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     A button that opens a menu: a user control around a drop-down button (its <see cref="InnerControl"/>)
    ///     whose menu comes from a command bar host.
    /// </summary>
    public class ExtendedDropDownButton : UserControl, IExtendedDflContext
    {
        private readonly UltraDropDownButton button;

        private UIWorkItem ownerWorkItem;

        /// <summary>
        ///     Creates the button.
        /// </summary>
        public ExtendedDropDownButton()
        {
            this.button = new UltraDropDownButton { Dock = DockStyle.Fill };
            this.Controls.Add(this.button);
        }

        /// <summary>Gets the inner drop-down button.</summary>
        [Browsable(false)]
        public Control InnerControl
        {
            get { return this.button; }
        }

        /// <summary>Gets or sets the host of the button's menu.</summary>
        [DefaultValue(null)]
        public ICommandBarHost CommandBarHost { get; set; }

        /// <summary>
        /// Gets or sets the work item the button works for; a button without a host of its popup gets one from the
        /// owner's command bar manager.
        /// </summary>
        [DefaultValue(null)]
        public UIWorkItem OwnerWorkItem
        {
            get
            {
                return this.ownerWorkItem;
            }

            set
            {
                this.ownerWorkItem = value;
                ICommandBarManager commandBarManager = value == null ? null : value.Services.Get<ICommandBarManager>();
                if (this.CommandBarHost == null && commandBarManager != null)
                {
                    this.CommandBarHost = commandBarManager.AddNewHost(null, value);
                }
            }
        }

        /// <summary>Gets or sets the button's image.</summary>
        [DefaultValue(null)]
        public System.Drawing.Image Image
        {
            get { return this.button.Image; }
            set { this.button.Image = value; }
        }

        /// <summary>Gets or sets the button's text.</summary>
        [Browsable(true)]
        public override string Text
        {
            get { return this.button.Text; }
            set { this.button.Text = value; }
        }
    }
}

using System;
using System.ComponentModel;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Help;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     A button that shows the context help of the view it stands on.
    /// </summary>
    public class HelpButton : Button
    {
        /// <summary>
        ///     Creates the button.
        /// </summary>
        public HelpButton()
        {
            this.Text = "?";
        }

        /// <summary>Gets or sets the help manager whose provider shows the help.</summary>
        [DefaultValue(null)]
        public IHelpManager HelpManager { get; set; }

        /// <summary>Gets or sets the work item of the view.</summary>
        [DefaultValue(null)]
        public UIWorkItem WorkItem { get; set; }

        /// <inheritdoc />
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            IHelpManager manager = this.HelpManager;
            if (manager != null && manager.HelpProvider != null)
            {
                // The help belongs to the view the button stands on.
                manager.HelpProvider.ActivateContextHelp((object)this.Parent ?? this);
            }
        }
    }
}

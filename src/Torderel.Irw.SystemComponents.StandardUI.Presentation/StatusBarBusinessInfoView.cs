using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.Skinning;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    /// <summary>
    /// The business info panel of the status bar: one line of text, as wide as the text needs.
    /// </summary>
    [TypeOptimizer]
    [SmartPart("Torderel.Irw.SystemComponents.StandardUI.InternalShares.StatusBarBusinessInfoView")]
    public class StatusBarBusinessInfoView : UserControl, IStatusBarBusinessInfoView
    {
        private readonly Label infoLabel;

        private ISkinningManager skinningManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusBarBusinessInfoView"/> class.
        /// </summary>
        [InjectionConstructor]
        public StatusBarBusinessInfoView([ServiceDependency] ISkinningManager skinningManager)
        {
            this.skinningManager = skinningManager;
            this.infoLabel = new Label();
            this.infoLabel.AutoSize = true;
            this.infoLabel.Dock = DockStyle.Left;
            this.infoLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.Controls.Add(this.infoLabel);
            this.Name = "StatusBarBusinessInfoView";
            this.skinningManager.ApplySkin(this.infoLabel);
        }

        /// <summary>
        /// Gets or sets the business info shown.
        /// </summary>
        public string BusinessInfo
        {
            get
            {
                return this.infoLabel.Text;
            }

            set
            {
                this.infoLabel.Text = value;
            }
        }

        /// <summary>
        /// Makes the panel as wide as its text.
        /// </summary>
        public void ResizeMe()
        {
            this.Width = this.infoLabel.PreferredWidth + this.Padding.Horizontal;
        }

        /// <summary>
        /// Releases the skin of the label.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.skinningManager != null)
            {
                this.skinningManager.ReleaseSkin(this.infoLabel);
                this.skinningManager = null;
            }

            base.Dispose(disposing);
        }
    }
}

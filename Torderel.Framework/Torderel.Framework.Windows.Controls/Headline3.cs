using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     A third-level headline of a view: a bold label with a line under it.
    /// </summary>
    public class Headline3 : Label, IExtendedDflContext
    {
        /// <summary>
        ///     Creates the headline.
        /// </summary>
        public Headline3()
        {
            this.Font = new Font(this.Font, FontStyle.Bold);
        }

        /// <summary>Gets or sets the work item of the view.</summary>
        [DefaultValue(null)]
        public UIWorkItem OwnerWorkItem { get; set; }

        /// <inheritdoc />
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, this.Height - 1, this.Width, this.Height - 1);
        }
    }
}

using System;
using System.Windows.Forms;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.StateModel;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.Kernel;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation
{
    /// <summary>
    /// The view of <c>UnlockAccessLocksWorkItem</c>: the connection whose access rights are in the way (the one the last
    /// refused access permit named, or the one chosen in the lock display) and the user asking; it asks the work item
    /// to end that connection, or to close.
    /// </summary>
    [SmartPart("Torderel.Irw.SystemComponents.Common.DataAccessDependent.InternalShares.UnlockAccessLocksSmartPart")]
    public class UnlockAccessLocksView : UserControlBase, ISmartPartInfoProvider
    {
        private readonly TextBox connectionId = new TextBox { Dock = DockStyle.Top };
        private readonly Label user = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 24 };
        private readonly SmartPartInfoProvider infoProvider = new SmartPartInfoProvider();

        public UnlockAccessLocksView()
        {
            var unlock = new Button { Text = "Sperren aufheben", Width = 140, Dock = DockStyle.Right };
            var close = new Button { Text = "Schließen", Width = 100, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(unlock);
            buttons.Controls.Add(close);
            unlock.Click += (s, e) => this.Controller.OnUnlock(this.connectionId.Text.Trim());
            close.Click += (s, e) => this.Controller.OnClose();
            this.Controls.Add(buttons);
            this.Controls.Add(this.connectionId);
            this.Controls.Add(new Label { Text = "Verbindung, deren Zugriffssperren aufgehoben werden:", Dock = DockStyle.Top, AutoSize = false, Height = 24 });
            this.Controls.Add(this.user);
            this.Size = new System.Drawing.Size(460, 130);
            this.infoProvider.Items.Add(new WindowSmartPartInfo { Title = "Zugriffssperren aufheben", Modal = true, StartPosition = FormStartPosition.CenterScreen });
            this.infoProvider.Items.Add(new SmartPartInfo { Title = "Zugriffssperren aufheben" });
        }

        [CreateNew]
        public UnlockAccessLocksController Controller { get; set; }

        /// <summary>Fired by the framework when its view is shown: the state's connection and user.</summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.connectionId.Text = this.Controller.ConnectionId ?? string.Empty;
            this.user.Text = "Benutzer: " + this.Controller.User;
        }

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        /// <summary>Raised when the view's smart part info changes (its title stays as it is).</summary>
#pragma warning disable 67
        public event EventHandler RefreshSmartPartInfo;
#pragma warning restore 67
    }

    /// <summary>
    /// The controller of <see cref="UnlockAccessLocksView"/>: the work item's state, and the events it hands the
    /// connection to end or the close request on with.
    /// </summary>
    public sealed class UnlockAccessLocksController : ControllerBase
    {
        [EventPublication("topic://Torderel.Irw.SystemComponents.Common.DataAccessDependent.SmartParts.UnlockAccessLock", PublicationScope.WorkItem)]
        public event EventHandler<DataEventArgs<string>> UnlockAccessLock;

        [EventPublication("topic://Torderel.Irw.SystemComponents.Common.DataAccessDependent.SmartParts.RequestClose", PublicationScope.WorkItem)]
        public event EventHandler RequestClose;

        [State("ConnectionId")]
        public string ConnectionId { get; set; }

        [State("Torderel.Irw.SystemComponents.Common.DataAccessDependent.InternalShares.User")]
        public string User { get; set; }

        public void OnUnlock(string connectionId)
        {
            if (this.UnlockAccessLock != null && connectionId.Length > 0)
            {
                this.UnlockAccessLock(this, new DataEventArgs<string>(connectionId));
            }
        }

        public void OnClose()
        {
            if (this.RequestClose != null)
            {
                this.RequestClose(this, EventArgs.Empty);
            }
        }
    }
}

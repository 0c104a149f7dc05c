/*
 * Shows the operating-system user name, domain and machine in a property grid. It also shows the
 * current thread's principal, with its identity name and authentication flag. All values come from
 * one UserInfo snapshot taken in the constructor and are not refreshed while the window is open.
 * Unlike the other diagnostic dialogs, this one has no work item and closes only through its
 * button or Escape.
 */
using System;
using System.Drawing;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Shows who runs the program: the operating system user and the principal the program's
    /// security checks see, in a property grid that can be explored further.
    /// </summary>
    internal class UserInfoForm : Form
    {
        public UserInfoForm()
        {
            this.Text = "User info";
            this.Size = new Size(500, 450);
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;

            PropertyGrid propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, Name = "propertyGridUserInfo", ToolbarVisible = false };
            propertyGrid.SelectedObject = new UserInfo();

            Button buttonClose = new Button { Text = "Close", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            this.Controls.Add(propertyGrid);
            this.Controls.Add(buttonClose);
            // CancelButton lets Escape close the form with DialogResult.Cancel.
            this.CancelButton = buttonClose;
        }

        /// <summary>
        /// The values shown, read when the form opens.
        /// </summary>
        private sealed class UserInfo
        {
            public UserInfo()
            {
                UserName = Environment.UserName;
                UserDomainName = Environment.UserDomainName;
                MachineName = Environment.MachineName;
                IPrincipal principal = Thread.CurrentPrincipal;
                Principal = principal;
                // A null principal, or a principal without an identity, yields an empty name here
                // and false below instead of throwing.
                PrincipalName = principal != null && principal.Identity != null ? principal.Identity.Name : string.Empty;
                IsAuthenticated = principal != null && principal.Identity != null && principal.Identity.IsAuthenticated;
            }

            public string UserName { get; private set; }

            public string UserDomainName { get; private set; }

            public string MachineName { get; private set; }

            public string PrincipalName { get; private set; }

            public bool IsAuthenticated { get; private set; }

            public IPrincipal Principal { get; private set; }
        }
    }
}

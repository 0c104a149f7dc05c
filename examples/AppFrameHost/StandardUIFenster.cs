using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace AppFrameHost
{
    /// <summary>
    /// The customers' window: a view of three panels (search, customers, note) in the example's window, with
    /// StandardUI's window menu (its menu bar "Ansicht > Nächster Bereich" and toolbar) on the view and StandardUI's
    /// move focus, which moves the keyboard focus from panel to panel; the note takes the focus only while a customer
    /// is chosen.
    /// </summary>
    [WorkItem(Key)]
    public sealed class KundenfensterWorkItem : WorkItemBase
    {
        /// <summary>The key of the use case.</summary>
        public const string Key = "AppFrameHost.KundenfensterWorkItem";

        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            IWorkItemManager workItemManager = this.Services.Get<IWorkItemManager>(true);
            ISmartPart smartPart = this.SmartPartManager.AddNewSmartPart("Kundenfenster", KundenfensterView.Key, this);
            var view = (KundenfensterView)smartPart.PlatformObject;
            view.ShowRows();
            IShellWorkspace workspace = this.CreateSdiWorkspace();
            var windowMenu = (IStandardWindowMenuWorkItem)workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenuWorkItem");
            windowMenu.IncludeMenuBarItem("View.GoToNextPanel");
            windowMenu.Run(workspace, smartPart);

            // Move focus after the window menu: its status of the panel action comes after the menu's default status.
            var moveFocus = (IMoveFocusWorkItem)workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.MoveFocusWorkItem");
            for (int panel = 1; panel <= KundenfensterView.Panels; panel++)
            {
                moveFocus.MoveFocusItems.Add(new MoveFocusItem(view, panel, ControlFocusStatus.AutomaticTransferFocus));
            }

            moveFocus.Run(smartPart);
            moveFocus.UpdateStatus();

            workspace.Show(smartPart);
        }
    }

    /// <summary>
    /// The panels of the customers' window, known to move focus by number: 1 the search, 2 the customers, 3 the note of
    /// the customer chosen (it can't take the focus while none is chosen).
    /// </summary>
    [SmartPart(Key)]
    public class KundenfensterView : UserControlBase, IExtendedFocus, ISmartPartInfoProvider
    {
        /// <summary>The smart part key.</summary>
        public const string Key = "AppFrameHost.KundenfensterView";

        /// <summary>The number of panels.</summary>
        public const int Panels = 3;

        private readonly TextBox suche = new TextBox { Name = "suche", Dock = DockStyle.Top };

        private readonly ListBox kunden = new ListBox { Name = "kunden", Dock = DockStyle.Fill };

        private readonly TextBox notiz = new TextBox { Name = "notiz", Dock = DockStyle.Bottom, Multiline = true, Height = 60, Enabled = false };

        public KundenfensterView()
        {
            this.Controls.Add(this.kunden);
            this.Controls.Add(this.notiz);
            this.Controls.Add(this.suche);
            this.kunden.SelectedIndexChanged += (sender, e) => this.notiz.Enabled = this.kunden.SelectedIndex >= 0;
            this.Size = new Size(400, 300);
        }

        /// <inheritdoc />
        public event EventHandler RefreshSmartPartInfo;

        /// <summary>The window's title.</summary>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            return new SmartPartInfo { Title = "Kundenfenster" };
        }

        /// <summary>Lists the customers as they are now.</summary>
        public void ShowRows()
        {
            this.kunden.Items.Clear();
            this.kunden.Items.AddRange(KundenListe.Read().Select(k => (object)(k.Nummer + "  " + k.Name)).ToArray());
        }

        public int GetFocusedControl()
        {
            return Enumerable.Range(1, Panels).FirstOrDefault(this.HasFocus);
        }

        public bool HasFocus(int focusControl)
        {
            return this.Panel(focusControl).Focused;
        }

        public bool CanFocusChange(int focusControl)
        {
            return this.Panel(focusControl).CanFocus;
        }

        public void ChangeFocusControl(int focusControl, ControlFocusStatus focusStatus)
        {
            this.Panel(focusControl).Focus();
        }

        private Control Panel(int focusControl)
        {
            switch (focusControl)
            {
                case 1:
                    return this.suche;
                case 2:
                    return this.kunden;
                case 3:
                    return this.notiz;
                default:
                    throw new ArgumentOutOfRangeException("focusControl");
            }
        }
    }
}

// Stands in for Infragistics.Win.UltraWinDock (the Infragistics docking manager): tool windows docked on a host
// form's sides in WinForms panels, each pane a control with its key, text and docked state, and the pane events
// (displayed, button click, flyout, dock-state toggle) that the project's tool window code listens to.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
    /// <summary>How a pane is shown.</summary>
    public enum DockedState
    {
        Docked = 0,
        Floating = 1
    }

    /// <summary>The caption buttons of a pane.</summary>
    public enum PaneButton
    {
        Close = 0,
        Pin = 1,
        Maximize = 2,
        Menu = 3
    }

    /// <summary>The settings of a pane; each may be left at its default.</summary>
    public class PaneSettings
    {
        /// <summary>Whether the pane may float.</summary>
        public DefaultableBoolean AllowFloating { get; set; }

        /// <summary>Whether the pane may be closed.</summary>
        public DefaultableBoolean AllowClose { get; set; }

        /// <summary>Whether the pane may be pinned (auto-hidden).</summary>
        public DefaultableBoolean AllowPin { get; set; }

        /// <summary>The colours of the caption while the pane is active.</summary>
        public Appearance ActiveCaptionAppearance { get; } = new Appearance();

        /// <summary>The colours of the caption while the pane is inactive.</summary>
        public Appearance CaptionAppearance { get; } = new Appearance();
    }

    /// <summary>A pane of the dock manager: a control pane or a group of panes.</summary>
    public abstract class DockablePaneBase
    {
        private readonly PaneSettings settings = new PaneSettings();

        /// <summary>The key of the pane.</summary>
        public string Key { get; set; }

        /// <summary>The caption of the pane.</summary>
        public string Text { get; set; }

        /// <summary>The settings of the pane.</summary>
        public PaneSettings Settings
        {
            get { return this.settings; }
        }

        /// <summary>The dock manager the pane belongs to.</summary>
        public UltraDockManager Manager { get; internal set; }

        /// <summary>The group pane of the dock area the pane is in.</summary>
        public DockableGroupPane DockAreaPane { get; internal set; }

        /// <summary>Whether the pane is docked or floating.</summary>
        public DockedState DockedState { get; internal set; }
    }

    /// <summary>A group of panes sharing one dock area.</summary>
    public class DockableGroupPane : DockablePaneBase
    {
        private readonly List<DockablePaneBase> panes = new List<DockablePaneBase>();

        /// <summary>The panes of the group.</summary>
        public List<DockablePaneBase> Panes
        {
            get { return this.panes; }
        }
    }

    /// <summary>A pane that shows one control.</summary>
    public class DockableControlPane : DockablePaneBase
    {
        /// <summary>Makes a pane for the control.</summary>
        public DockableControlPane(string key, string text, Control control)
        {
            this.Key = key;
            this.Text = text;
            this.Control = control;
        }

        /// <summary>The control the pane shows.</summary>
        public Control Control { get; private set; }

        /// <summary>The window that holds the control.</summary>
        public DockableWindow DockableWindow { get; internal set; }

        /// <summary>Whether the pane holds the focus.</summary>
        public bool IsActive
        {
            get { return this.DockableWindow != null && this.DockableWindow.ContainsFocus; }
        }

        /// <summary>Whether the pane was closed (hidden).</summary>
        public bool Closed
        {
            get { return this.DockableWindow == null || !this.DockableWindow.Visible; }
        }

        /// <summary>Shows a closed pane again.</summary>
        public void Show()
        {
            if (this.DockableWindow != null)
            {
                this.DockableWindow.Visible = true;
            }
        }

        /// <summary>Floats the docked pane or docks the floating one.</summary>
        public void ToggleDockState()
        {
            if (this.Manager != null)
            {
                this.Manager.ToggleDockState(this);
            }
        }

        /// <summary>Shows the pane and gives it the focus; a pane whose control is the page of a tab control (not a
        /// window of a dock manager) selects that page.</summary>
        public void Activate()
        {
            if (this.DockableWindow == null)
            {
                var tabs = this.Control.Parent as TabControl;
                if (tabs != null && this.Control is TabPage)
                {
                    tabs.SelectedTab = (TabPage)this.Control;
                    this.Control.Focus();
                }

                return;
            }

            this.DockableWindow.Visible = true;
            this.DockableWindow.BringToFront();
            this.Control.Focus();
            if (this.Manager != null)
            {
                this.Manager.OnPaneDisplayed(this);
            }
        }
    }

    /// <summary>The window a control pane lives in.</summary>
    public class DockableWindow : Panel
    {
        private readonly UIElement mainUIElement = new UIElement();

        internal DockableWindow(UltraDockManager manager, DockableControlPane pane)
        {
            this.Pane = pane;
            this.mainUIElement.UltraControl = manager;
        }

        /// <summary>The pane the window shows.</summary>
        public DockableControlPane Pane { get; private set; }

        /// <summary>The window's element; its UltraControl is the dock manager.</summary>
        public UIElement MainUIElement
        {
            get { return this.mainUIElement; }
        }
    }

    /// <summary>Data of pane events.</summary>
    public class PaneEventArgs : EventArgs
    {
        /// <summary>Makes the data.</summary>
        public PaneEventArgs(DockablePaneBase pane)
        {
            this.Pane = pane;
        }

        /// <summary>The pane.</summary>
        public DockablePaneBase Pane { get; private set; }
    }

    /// <summary>Data of cancelable pane events.</summary>
    public class CancelablePaneEventArgs : CancelEventArgs
    {
        /// <summary>Makes the data.</summary>
        public CancelablePaneEventArgs(DockablePaneBase pane)
        {
            this.Pane = pane;
        }

        /// <summary>The pane.</summary>
        public DockablePaneBase Pane { get; private set; }
    }

    /// <summary>Data of control pane events.</summary>
    public class ControlPaneEventArgs : EventArgs
    {
        /// <summary>Makes the data.</summary>
        public ControlPaneEventArgs(DockableControlPane pane)
        {
            this.Pane = pane;
        }

        /// <summary>The pane.</summary>
        public DockableControlPane Pane { get; private set; }
    }

    /// <summary>Data of cancelable control pane events.</summary>
    public class CancelableControlPaneEventArgs : CancelEventArgs
    {
        /// <summary>Makes the data.</summary>
        public CancelableControlPaneEventArgs(DockableControlPane pane)
        {
            this.Pane = pane;
        }

        /// <summary>The pane.</summary>
        public DockableControlPane Pane { get; private set; }
    }

    /// <summary>Data of a pane button click.</summary>
    public class PaneButtonEventArgs : EventArgs
    {
        /// <summary>Makes the data.</summary>
        public PaneButtonEventArgs(DockableControlPane pane, PaneButton button)
        {
            this.Pane = pane;
            this.Button = button;
        }

        /// <summary>The pane.</summary>
        public DockableControlPane Pane { get; private set; }

        /// <summary>The button clicked.</summary>
        public PaneButton Button { get; private set; }
    }

    /// <summary>Data of the pane displayed event.</summary>
    public class PaneDisplayedEventArgs : EventArgs
    {
        /// <summary>Makes the data.</summary>
        public PaneDisplayedEventArgs(DockableControlPane pane)
        {
            this.Pane = pane;
        }

        /// <summary>The pane that was displayed.</summary>
        public DockableControlPane Pane { get; private set; }
    }

    /// <summary>Handles the pane displayed event.</summary>
    public delegate void PaneDisplayedEventHandler(object sender, PaneDisplayedEventArgs e);

    /// <summary>Handles pane button clicks.</summary>
    public delegate void PaneButtonEventHandler(object sender, PaneButtonEventArgs e);

    /// <summary>Handles cancelable pane events.</summary>
    public delegate void CancelablePaneEventHandler(object sender, CancelablePaneEventArgs e);

    /// <summary>Handles control pane events.</summary>
    public delegate void ControlPaneEventHandler(object sender, ControlPaneEventArgs e);

    /// <summary>Handles cancelable control pane events.</summary>
    public delegate void CancelableControlPaneEventHandler(object sender, CancelableControlPaneEventArgs e);

    /// <summary>
    /// Docks control panes on the sides of its host control; each side is a dock area (a panel) whose panes are
    /// stacked, each pane a captioned window holding its control.
    /// </summary>
    public class UltraDockManager : Component
    {
        private readonly PaneSettings defaultPaneSettings = new PaneSettings();
        private readonly List<DockableControlPane> controlPanes = new List<DockableControlPane>();
        private readonly Dictionary<DockStyle, DockableGroupPane> areas = new Dictionary<DockStyle, DockableGroupPane>();
        private readonly Dictionary<DockableGroupPane, Panel> areaPanels = new Dictionary<DockableGroupPane, Panel>();

        /// <summary>Raised when a pane was shown.</summary>
        public event PaneDisplayedEventHandler PaneDisplayed;

        /// <summary>Raised after a pane's caption button was clicked.</summary>
        public event PaneButtonEventHandler AfterPaneButtonClick;

        /// <summary>Raised before a pane switches between docked and floating.</summary>
        public event CancelablePaneEventHandler BeforeToggleDockState;

        /// <summary>Raised after an auto-hidden pane's flyout closed.</summary>
        public event ControlPaneEventHandler AfterHideFlyout;

        /// <summary>Raised before an auto-hidden pane's flyout opens.</summary>
        public event CancelableControlPaneEventHandler BeforeShowFlyout;

        /// <summary>The control whose sides the panes dock to.</summary>
        public Control HostControl { get; set; }

        /// <summary>The settings a pane uses where its own are left at default.</summary>
        public PaneSettings DefaultPaneSettings
        {
            get { return this.defaultPaneSettings; }
        }

        /// <summary>All control panes.</summary>
        public IList<DockableControlPane> ControlPanes
        {
            get { return this.controlPanes; }
        }

        /// <summary>Docks the control as a new pane on the given side of the host control.</summary>
        public DockableControlPane DockControl(Control control, string key, string text, DockStyle side)
        {
            var pane = new DockableControlPane(key, text, control) { Manager = this };
            DockableGroupPane area;
            if (!this.areas.TryGetValue(side, out area))
            {
                area = new DockableGroupPane { Key = side.ToString(), Manager = this };
                var areaPanel = new Panel { Dock = side, Width = 250, Height = 200 };
                this.areas[side] = area;
                this.areaPanels[area] = areaPanel;
                if (this.HostControl != null)
                {
                    this.HostControl.Controls.Add(areaPanel);
                }
            }

            pane.DockAreaPane = area;
            area.Panes.Add(pane);
            var window = new DockableWindow(this, pane) { Dock = DockStyle.Fill };
            var caption = new Label { Text = text, Dock = DockStyle.Top, Height = 20, BackColor = SystemColors.ActiveCaption, ForeColor = SystemColors.ActiveCaptionText };
            var close = new Button { Text = "x", Dock = DockStyle.Right, Width = 20, FlatStyle = FlatStyle.Flat };
            close.Click += (s, e) => this.ClosePane(pane);
            caption.Controls.Add(close);
            window.Enter += (s, e) => ApplyCaptionAppearance(caption, pane.Settings.ActiveCaptionAppearance, SystemColors.ActiveCaption, SystemColors.ActiveCaptionText);
            window.Leave += (s, e) => ApplyCaptionAppearance(caption, pane.Settings.CaptionAppearance, SystemColors.InactiveCaption, SystemColors.InactiveCaptionText);
            control.Dock = DockStyle.Fill;
            window.Controls.Add(control);
            window.Controls.Add(caption);
            pane.DockableWindow = window;
            this.areaPanels[area].Controls.Add(window);
            this.controlPanes.Add(pane);
            this.OnPaneDisplayed(pane);
            return pane;
        }

        private static void ApplyCaptionAppearance(Label caption, Appearance appearance, Color back, Color fore)
        {
            caption.BackColor = appearance.BackColor.IsEmpty ? back : appearance.BackColor;
            caption.ForeColor = appearance.ForeColor.IsEmpty ? fore : appearance.ForeColor;
        }

        /// <summary>Floats the pane in a window of its own, or docks it back; the toggle can be refused.</summary>
        public void ToggleDockState(DockableControlPane pane)
        {
            var args = new CancelablePaneEventArgs(pane);
            CancelablePaneEventHandler handler = this.BeforeToggleDockState;
            if (handler != null)
            {
                handler(this, args);
            }

            if (args.Cancel || pane.DockableWindow == null)
            {
                return;
            }

            if (pane.DockedState == DockedState.Docked)
            {
                var form = new Form { Text = pane.Text, FormBorderStyle = FormBorderStyle.SizableToolWindow, ShowInTaskbar = false };
                form.Controls.Add(pane.DockableWindow);
                form.FormClosing += (s, e) =>
                {
                    e.Cancel = true;
                    this.ToggleDockState(pane);
                };
                pane.DockedState = DockedState.Floating;
                form.Show(this.HostControl == null ? null : this.HostControl.FindForm());
            }
            else
            {
                Form form = pane.DockableWindow.FindForm();
                this.areaPanels[pane.DockAreaPane].Controls.Add(pane.DockableWindow);
                pane.DockedState = DockedState.Docked;
                if (form != null)
                {
                    form.Dispose();
                }
            }
        }

        private void ClosePane(DockableControlPane pane)
        {
            pane.DockableWindow.Visible = false;
            PaneButtonEventHandler handler = this.AfterPaneButtonClick;
            if (handler != null)
            {
                handler(this, new PaneButtonEventArgs(pane, PaneButton.Close));
            }
        }

        internal void OnPaneDisplayed(DockableControlPane pane)
        {
            PaneDisplayedEventHandler handler = this.PaneDisplayed;
            if (handler != null)
            {
                handler(this, new PaneDisplayedEventArgs(pane));
            }
        }
    }
}

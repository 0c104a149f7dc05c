// Stands in for Infragistics.Win.UltraWinToolbars (the Infragistics toolbars and menus manager): a component that
// owns tools (buttons, state buttons, control containers) shown as WinForms ToolStrip items, with the shared
// properties (visible, enabled, images) that the project's command bar code sets and reads.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>An appearance with an image.</summary>
    public class ToolAppearance : Appearance
    {
        /// <summary>The image shown.</summary>
        public Image Image { get; set; }
    }

    /// <summary>The appearances of a tool at one image size.</summary>
    public class AppearancesHolder
    {
        private readonly ToolAppearance appearance = new ToolAppearance();
        private readonly ToolAppearance pressedAppearance = new ToolAppearance();

        /// <summary>The normal appearance.</summary>
        public ToolAppearance Appearance
        {
            get { return this.appearance; }
        }

        /// <summary>The appearance while pressed.</summary>
        public ToolAppearance PressedAppearance
        {
            get { return this.pressedAppearance; }
        }
    }

    /// <summary>The properties all instances of a tool share.</summary>
    public class SharedProps
    {
        private readonly ToolBase tool;
        private readonly AppearancesHolder appearancesSmall = new AppearancesHolder();
        private readonly AppearancesHolder appearancesLarge = new AppearancesHolder();

        internal SharedProps(ToolBase tool)
        {
            this.tool = tool;
        }

        /// <summary>The caption of the tool.</summary>
        public string Caption
        {
            get { return this.tool.Item.Text; }
            set { this.tool.Item.Text = value; }
        }

        /// <summary>Whether the tool is shown.</summary>
        public bool Visible
        {
            get { return this.tool.Item.Available; }
            set { this.tool.Item.Available = value; }
        }

        /// <summary>Whether the tool can be used.</summary>
        public bool Enabled
        {
            get { return this.tool.Item.Enabled; }
            set { this.tool.Item.Enabled = value; }
        }

        /// <summary>The small-image appearances; the normal image is the one the tool shows.</summary>
        public AppearancesHolder AppearancesSmall
        {
            get { return this.appearancesSmall; }
        }

        /// <summary>The large-image appearances.</summary>
        public AppearancesHolder AppearancesLarge
        {
            get { return this.appearancesLarge; }
        }
    }

    /// <summary>A tool: a command shown as a tool strip item.</summary>
    public abstract class ToolBase
    {
        private readonly SharedProps sharedProps;

        /// <summary>Makes the tool with its key.</summary>
        protected ToolBase(string key, ToolStripItem item)
        {
            this.Key = key;
            this.Item = item;
            item.Name = key;
            this.sharedProps = new SharedProps(this);
            item.Paint += (s, e) =>
            {
                Image image = this.sharedProps.AppearancesSmall.Appearance.Image;
                if (item.Image != image)
                {
                    item.Image = image;
                }
            };
        }

        /// <summary>The key of the tool.</summary>
        public string Key { get; private set; }

        /// <summary>The properties shared by all instances.</summary>
        public SharedProps SharedProps
        {
            get { return this.sharedProps; }
        }

        /// <summary>The tool strip item that shows the tool.</summary>
        public ToolStripItem Item { get; private set; }
    }

    /// <summary>A push button tool.</summary>
    public class ButtonTool : ToolBase
    {
        /// <summary>Makes the tool.</summary>
        public ButtonTool(string key)
            : base(key, new ToolStripButton())
        {
        }
    }

    /// <summary>A tool that opens a menu of tools; a drop-down button opens it below itself.</summary>
    public class PopupMenuTool : ToolBase, Infragistics.Win.Misc.IPopupItem
    {
        /// <summary>Makes the tool.</summary>
        public PopupMenuTool(string key)
            : base(key, new ToolStripDropDownButton())
        {
        }

        /// <summary>Opens the menu at the point of the owner.</summary>
        public void Open(Control owner, Point location)
        {
            // Opened by itself, not below its item (which lies on no tool strip).
            ToolStripDropDown dropDown = ((ToolStripDropDownItem)this.Item).DropDown;
            dropDown.OwnerItem = null;
            dropDown.Show(owner, location);
        }
    }

    /// <summary>A button tool that stays pressed while checked.</summary>
    public class StateButtonTool : ToolBase
    {
        /// <summary>Makes the tool.</summary>
        public StateButtonTool(string key)
            : base(key, new ToolStripButton { CheckOnClick = true })
        {
        }

        /// <summary>Whether the tool is checked.</summary>
        public bool Checked
        {
            get { return ((ToolStripButton)this.Item).Checked; }
            set { ((ToolStripButton)this.Item).Checked = value; }
        }
    }

    /// <summary>A tool that shows a control.</summary>
    public class ControlContainerTool : ToolBase
    {
        /// <summary>Makes the tool.</summary>
        public ControlContainerTool(string key, Control control)
            : base(key, new ToolStripControlHost(control))
        {
        }

        /// <summary>The control the tool shows.</summary>
        public Control Control
        {
            get { return ((ToolStripControlHost)this.Item).Control; }
        }
    }

    /// <summary>Owns the tools and the tool strip that shows them on its dock within control.</summary>
    public class UltraToolbarsManager : Component
    {
        private readonly List<ToolBase> tools = new List<ToolBase>();
        private readonly ToolStrip toolStrip = new ToolStrip();
        private Control dockWithinContainer;

        /// <summary>The tools.</summary>
        public IList<ToolBase> Tools
        {
            get { return this.tools; }
        }

        /// <summary>The control the tool strip is docked in.</summary>
        public Control DockWithinContainer
        {
            get { return this.dockWithinContainer; }
            set
            {
                if (this.dockWithinContainer != null)
                {
                    this.dockWithinContainer.Controls.Remove(this.toolStrip);
                }

                this.dockWithinContainer = value;
                if (value != null)
                {
                    value.Controls.Add(this.toolStrip);
                }
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.toolStrip.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}

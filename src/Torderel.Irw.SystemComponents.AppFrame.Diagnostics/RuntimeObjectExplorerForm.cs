/*
 * Window that shows one object in the explorer's property grid and can open further windows for
 * the object's attributes, its interfaces, or the selected grid item. The constructor builds the
 * designer controls, then the grid, then subscribes to the parent work item's Terminated event so
 * the window closes with it; Dispose removes that subscription. On Load the window extends its
 * title, restores the saved layout and only then sets the grid's object. On FormClosed it saves
 * the layout once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Torderel.Framework.WorkItemModel;

using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer;


namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    internal partial class RuntimeObjectExplorerForm : Form
    {
        private readonly object exploreObject;
        private readonly WorkItem parentWorkItem;
        /// <summary>
        /// Set after the first save, so a repeated FormClosed does not save settings again.
        /// </summary>
        private bool isClosed;
        
        /// <summary>
        /// Created in code rather than by the designer; the form owns it and disposes it in
        /// Dispose.
        /// </summary>
        private PropertyGridRuntimeObjectExplorer propertyGrid;

        
        public RuntimeObjectExplorerForm
            (
            WorkItem parentWorkItem,
            object objectToExplore)
        {
            this.parentWorkItem = parentWorkItem;
            exploreObject = objectToExplore;

            InitializeComponent();

            // Must run after InitializeComponent, because it uses contextMenuStripPropertyGrid and
            // splitContainer1.Panel1, which are created there.
            CreatePropertyGrid();

            // This handler keeps the form referenced from the work item until Dispose unsubscribes
            // it.
            this.parentWorkItem.Terminated += OnParentWorkItemTerminated;
        }

        
        protected override void Dispose(bool disposing)
        {
            // The grid is set to null after disposal, so a second Dispose call skips it.
            if (disposing && (!IsDisposed) && (propertyGrid != null))
            {
                propertyGrid.Dispose();
                propertyGrid = null;
            }

            if (disposing)
            {
                parentWorkItem.Terminated -= OnParentWorkItemTerminated;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        
        /// <summary>
        /// Set by the caller before the form is shown; it goes into the title on Load and is passed
        /// on to the child windows.
        /// </summary>
        public string ObjectName { get; set; }

        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            Close();
        }

        private void ButtonCloseClick(object sender, EventArgs e)
        {
            Close();
        }

        private void RuntimeObjectExplorerFormLoad(object sender, EventArgs e)
        {
            // Example: with ObjectName "Order" and a non-null object, the title becomes "Runtime
            // Object Explorer - Order ,Type: " plus the result of Helpers.GetObjectName and ")".
            // With no ObjectName, the title is left unchanged.
            if (!string.IsNullOrEmpty(ObjectName))
            {
                Text += " - " + ObjectName;

                if (exploreObject != null)
                {
                    Text += " ,Type: " + Helpers.GetObjectName(exploreObject) + ")";
                }
            }

            // Settings are applied before SelectedObject is set, so the label width and help
            // visibility are in place when the grid first shows the object.
            LoadSettings();

            propertyGrid.SelectedObject = exploreObject;
        }

        private void RuntimeObjectExplorerFormFormClosed(
            object sender,
            FormClosedEventArgs e)
        {
            if (isClosed == false)
            {
                SaveSettings();
                isClosed = true;
            }
        }

        private void LinkLabelAttributesLinkClicked(
            object sender,
            LinkLabelLinkClickedEventArgs e)
        {
            // With no object to explore, this link does nothing.
            if (exploreObject != null)
            {
                // The dialog is modal and is disposed once it closes.
                using (var f = new AttributesForm(parentWorkItem, exploreObject))
                {
                    f.ObjectName = ObjectName;
                    f.ShowDialog(this);
                }
            }
        }
        
        private void LinkLabelInterfacesLinkClicked(
            object sender,
            LinkLabelLinkClickedEventArgs e)
        {
            if (exploreObject != null)
            {
                using (var f = new InterfacesForm(parentWorkItem, exploreObject))
                {
                    f.ObjectName = ObjectName;
                    f.ShowDialog(this);
                }
            }
        }

        private void LinkLabelPropertiesLinkClicked(
            object sender,
            LinkLabelLinkClickedEventArgs e)
        {
            // The link shares the context-menu handler and passes empty event arguments.
            ViewPropertyToolStripMenuItemClick(sender, EventArgs.Empty);
        }
        
        /// <summary>
        /// Picks what to explore from the selected grid item's value. The raw value is the default;
        /// a SimpleChildDescriptor yields its RealValue, and a MethodEditingConverter or
        /// MethodPropertyValueHolder yields the method's MonitoredObject, with later checks
        /// overriding earlier ones. If the grid has no selected object, nothing happens.
        /// </summary>
        private void ViewPropertyToolStripMenuItemClick(object sender, EventArgs e)
        {
            if (propertyGrid.SelectedObject != null)
            {
                if (propertyGrid.SelectedGridItem != null)
                {
                    // A null item value only shows a message and opens no window.
                    if (propertyGrid.SelectedGridItem.Value == null)
                    {
                        MessageBox.Show(
                            this,
                            "Selected grid item is null!",
                            "Show selected grid item",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                        return;
                    }

                    object objectToExplore;

                    var descriptor = propertyGrid.SelectedGridItem.Value as RuntimeObjectExplorer.Utils.SimpleChildDescriptor;
                    if (descriptor != null)
                    {
                        objectToExplore = descriptor.RealValue;
                    }
                    else
                    {
                        objectToExplore = propertyGrid.SelectedGridItem.Value;
                    }

                    var methodEditingConverter =
                        propertyGrid.SelectedGridItem.Value as RuntimeObjectExplorer.Tabs.Methods.MethodEditingConverter;
                    if (methodEditingConverter != null)
                    {
                        objectToExplore = methodEditingConverter.Method.MonitoredObject;
                    }
                    
                    var methodPropertyValueHolder =
                        propertyGrid.SelectedGridItem.Value as RuntimeObjectExplorer.Tabs.Methods.MethodPropertyValueHolder;
                    if (methodPropertyValueHolder != null)
                    {
                        objectToExplore = methodPropertyValueHolder.Method.MonitoredObject;
                    }
                    
                    // The nested window shares parentWorkItem, so terminating the work item closes
                    // every open window in the chain.
                    using (var f = new RuntimeObjectExplorerForm(parentWorkItem, objectToExplore))
                    {
                        // The grid item's label becomes the nested window's ObjectName and
                        // therefore part of its title.
                        f.ObjectName = propertyGrid.SelectedGridItem.Label;
                        f.ShowDialog(this);
                    }
                }
                else
                {
                    MessageBox.Show(this, "No grid item is selected", "Show selected grid item", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void LinkLabelShowOrHideHelpLinkClicked(
            object sender,
            LinkLabelLinkClickedEventArgs e)
        {
            // The link text is kept in step with the new help state.
            propertyGrid.HelpVisible = !propertyGrid.HelpVisible;
            linkLabelShowOrHideHelp.Text = propertyGrid.HelpVisible ? "Hide Help-Area" : "Show Help-Area";
        }
   
        
        /// <summary>
        /// The grid shows events, fields and methods but neither properties nor process info,
        /// sorted by category. Its right-click menu offers the same action as the properties link.
        /// </summary>
        private void CreatePropertyGrid()
        {
            propertyGrid = new RuntimeObjectExplorer.PropertyGridRuntimeObjectExplorer
            {
                TabIndex = 0,
                CommandsActiveLinkColor = SystemColors.ActiveCaption,
                CommandsDisabledLinkColor = SystemColors.ControlDark,
                CommandsLinkColor = SystemColors.ActiveCaption,
                Dock = DockStyle.Fill,
                Location = new Point(0, 0),
                Name = "propertyGrid",
                PropertySort = PropertySort.Categorized,
                ShowProperties = false,
                ShowEvents = true,
                ShowFields = true,
                ShowMethods = true,
                ShowProcessInfo = false,
                ShowAllProperties = true,
                ContextMenuStrip = contextMenuStripPropertyGrid,
                LineColor = Color.FromArgb(165, 200, 130),
                HelpBackColor = Color.FromArgb(165, 200, 130),
                HelpForeColor = Color.DarkBlue,
            };

            splitContainer1.Panel1.Controls.Add(propertyGrid);
        }

        /// <summary>
        /// Any exception while loading or applying settings is swallowed. The form then keeps
        /// whatever was already applied, falling back to designer defaults for the rest.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                var settings = new RuntimeObjectExplorerSettings();
                settings.Load();
                
                // Manual is needed so that the saved Location is used instead of centring on the
                // parent.
                this.StartPosition = FormStartPosition.Manual;
                this.Location = settings.Location;
                this.Size = settings.Size;
                WindowState = settings.WindowState;

                Helpers.SetPropertyGridLabelWidth(propertyGrid, settings.PropertyGridControlWidth);
                propertyGrid.HelpVisible = settings.HelpVisible;
                linkLabelShowOrHideHelp.Text = propertyGrid.HelpVisible ? "Hide Help-Area" : "Show Help-Area";
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stores the window's bounds, window state, grid label width and help visibility. Errors
        /// are swallowed so that a failed save does not escape the FormClosed handler.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                var settings = new RuntimeObjectExplorerSettings
                {
                    Location = Location,
                    Size = Size,
                    WindowState = WindowState,
                    PropertyGridControlWidth = Helpers.GetPropertyGridLabelWidth(propertyGrid),
                    HelpVisible = propertyGrid.HelpVisible
                };

                settings.Save();
            }
            catch (Exception)
            {
            }
        }
    }
}

using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;

using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Fields;
using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Methods;
using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Events;
using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.ProcessInfo;
using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Properties;
using System.Diagnostics.CodeAnalysis;


namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer
{
    /// <summary>
    /// PropertyGrid that adds reflection tabs, relabels its toolbar and can answer IUIService
    /// requests with its own proxy.
    /// </summary>
    internal class PropertyGridRuntimeObjectExplorer : PropertyGrid
    {
	    #region Diagnose-Fenster

        #region Variables
        protected PropertyGridServiceProxy ServiceProxy;

        private ToolStrip propertyGridToolstrip;
        private Control propertyGridView;

        private bool supportOwnExceptionMessage;

        #endregion

        #region Constructor
        public PropertyGridRuntimeObjectExplorer()
        {
            // The tab flags are read only in OnCreateControl. Changing them after the control is
            // created does not change the tabs. The process info tab is off by default.
            this.ShowProperties = true;
            this.ShowEvents = true;
            this.ShowFields = true;
            this.ShowMethods = true;
            this.ShowAllProperties = true;
            this.ShowProcessInfo = false;
                
            InitializeComponent();
            // Runs in the constructor, so the toolstrip and grid view fields are set before any
            // tab or toolbar work.
            Init();
        }
        #endregion

        #region dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Komponenten-Designer-generierter Code

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private Container components = null;

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            this.SuspendLayout();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Capability to show commands.
        /// </summary>
        public override bool CanShowCommands
        {
            get
            {
                // Commands are always offered. The getter of CommandsVisibleIfAvailable also
                // always reports true, whatever value was set.
                return true;
            }
        }
        /// <summary>
        /// Commandstrip visible or not.
        /// </summary>
        public override bool CommandsVisibleIfAvailable
        {
            get
            {
                return true;
            }
            set
            {
                base.CommandsVisibleIfAvailable = value;
            }
        }

        
        /// <summary>
        /// Properties tab visible or not.
        /// </summary>
        public bool ShowProperties
        {
            get;
            set;
        }

        /// <summary>
        /// Tab for all properties visible or not.
        /// </summary>
        public bool ShowAllProperties
        {
            get;
            set;
            }

        /// <summary>
        /// Fields tab visible or not.
        /// </summary>
        public bool ShowFields
        {
            get;
            set;
        }

        /// <summary>
        /// Events tab visible or not.
        /// </summary>
        public bool ShowEvents
        {
            get;
            set;
        }

        /// <summary>
        /// Methods tab visible or not.
        /// </summary>
        public bool ShowMethods
        {
            get;
            set;
        }

        /// <summary>
        /// ProcessInfo tab visible or not.
        /// </summary>
        public bool ShowProcessInfo
        {
            get;
            set;
        }


        #region Overrides
        protected override void OnCreateControl()
	    {
            this.DrawFlatToolbar = true;
            this.HelpVisible = true;

            base.OnCreateControl();
            
            if (this.ShowAllProperties)
            {
                // Tabs are added after base.OnCreateControl and in this order.
                this.PropertyTabs.AddTabType(typeof(Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Properties.AllPropertiesTab));
            }

            // Porperties standardmäßig vorhanden    

			//Methoden-Tab hinzufügen
            if (this.ShowMethods)
            {
                this.PropertyTabs.AddTabType(typeof(Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Methods.MethodsTab));
            }
			
			//Fields-Tab hinzufügen
            if (this.ShowFields) 
            {
              this.PropertyTabs.AddTabType(typeof(Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Fields.AllFieldsTab));
            }

			//Events-Tab hinzufügen
              if (this.ShowEvents)
            {
              this.PropertyTabs.AddTabType(typeof(Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Events.InstanceEventsTab));
              }

			//ProcessInfo-Tab hinzufügen
              if (this.ShowProcessInfo)
              {
                  this.PropertyTabs.AddTabType(typeof(Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.ProcessInfo.ProcessInfoTab));
              }

            // Must follow the tab additions. The last toolbar item is found through Items.Count -
            // 1, and every added tab shifts that position.
            ManipulateToolStripItems();

            if (!this.ShowProperties)
            {
                try
                {
                    // delete properties tab / switch to methodtab
                    if (this.propertyGridToolstrip != null)
                    {
                        // Position 3 is the button labelled "Properties" by
                        // ManipulateToolStripItems. After it is removed, the next tab moves into
                        // position 3 and is clicked so it becomes active. The clicked tab is the
                        // first one added, for example "All properties" when that tab is shown.
                        this.propertyGridToolstrip.Items[3].Visible = false;
                        this.propertyGridToolstrip.Items.Remove(this.propertyGridToolstrip.Items[3]);
                        // A click happens only if another item now sits at position 3.
                        if (this.propertyGridToolstrip.Items.Count > 3) this.propertyGridToolstrip.Items[3].PerformClick();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Selects a specific tab of the PropertyGridRuntimeObjectExplorer.
        /// </summary>
        /// <param name="tabText">The tab, that should be selected.</param>
        public void SelectTab(string tabText)
        {
            // Clicks the first item whose Text matches exactly, for example "Properties". Nothing
            // happens if no item matches. This needs the toolstrip that Init located.
            foreach (ToolStripItem item in this.propertyGridToolstrip.Items)
            {
                if (item.Text == tabText)
                {
                    item.PerformClick();
                    break;
                }
            }
        }

        #endregion
        #region nachinitialize

        /// <summary>
        /// Looks up the toolstrip and the grid view among the child controls.
        /// </summary>
        private void Init()
        {
            foreach (Control control in this.Controls)
            {
                // Child controls are matched by their runtime type name, ignoring case. A field
                // stays null when no child matches.
                if (control.GetType().Name.ToUpper() == "TOOLSTRIP")
                {
                    this.propertyGridToolstrip = control as ToolStrip;
                }
                if (control.GetType().Name.ToUpper() == "PROPERTYGRIDVIEW")
                {
                    this.propertyGridView = control;
                }
            }
        }

	    #endregion

        #region toolstrip

        /// <summary>
        /// Modifies the toolstrip items by setting texts, images and click handlers.
        /// </summary>
        private void ManipulateToolStripItems()
        {
            try
            {
                // manipulate toolstrip items
                if (this.propertyGridToolstrip != null)
                {
                    // x is the item position. Positions 0 and 1 are the sort buttons, 3 is the
                    // properties tab, and all others keep their labels. With only four items, the
                    // last-item rule below overwrites the "Properties" text.
                    int x = 0;
                    foreach (ToolStripItem item in this.propertyGridToolstrip.Items)
                    {
                        switch (x)
                        {
                            case 0:
                                item.Text = "Sort categorized";
                                item.ToolTipText = "Sort categorized";
                                item.Click += new EventHandler(this.ToolStripItemCategorizedClick);
                                break;
                            case 1:
                                item.Text = "Sort alphabetic";
                                item.ToolTipText = "Sort alphabetic";
                                item.Click += new EventHandler(this.ToolStripItemAlphabeticClick);
                                break;
                            case 3:
                                item.Text = "Properties";
                                item.ToolTipText = "Properties";
                                // GetManifestResourceStream returns null if this exact resource
                                // name is not embedded. Image.FromStream then throws, and the
                                // catch stops the relabelling of the later items.
                                item.Image = Image.FromStream(GetType().Assembly.GetManifestResourceStream("Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Resources.View.PropertiesPanel_Image.png"));
                                break;
                        }
                        // The last item, whatever its position, is relabelled and hidden.
                        if (x == this.propertyGridToolstrip.Items.Count - 1)
                            {
                            item.Text = "Property pages...";
                            item.ToolTipText = "Property pages...";
                            item.Visible = false;
                        }
                        x++;
                    }
                }
            }
            catch (Exception) 
            {
            }

        }

        /// <summary>
        /// Switches the sort order to categorized.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolStripItemCategorizedClick(object sender, EventArgs e)
        {
            PropertySort = PropertySort.Categorized;
            this.Refresh();
        }

        /// <summary>
        /// Switches the sort order to alphabetical.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolStripItemAlphabeticClick(object sender, EventArgs e)
        {
            PropertySort = PropertySort.Alphabetical;
            this.Refresh();
        }

        #endregion

        #region Other

        /// <summary>
        /// Displays type, parent and text of the grid view's edit control in a messagebox.
        /// </summary>
        public void ShowViewItems()
        {
            // Needs the grid view that Init located. Only the first matching edit control is
            // reported.
            foreach (Control control in this.propertyGridView.Controls)
            {
                if (control.GetType().Name.ToUpper() == "GRIDVIEWEDIT")               
                {
                    MessageBox.Show(control.GetType().Name.ToUpper()+"\n"+control.Parent+"\n"+control.Text+"\n");
                    break;
                }
            }
        }


		/// <summary>
		/// Replaces the service provider of the internal grid view with an own service proxy.
		/// </summary>
        public void AddOwnErrorService()
        {
            // GetServiceInternal returns the proxy for IUIService only once this flag is set.
            this.supportOwnExceptionMessage = true;
            this.ServiceProxy = new PropertyGridServiceProxy(this);
            // get call of messageBox to own ServiceProvider
            Type mytypeObj = typeof(PropertyGrid);

            // get gridView
            FieldInfo gridView = mytypeObj.GetField("gridView", BindingFlags.NonPublic | BindingFlags.Instance);
            // "gridView" and "serviceProvider" are private members of the framework's
            // PropertyGrid. If either is absent, GetField returns null and the next access throws.
            object gridValue = gridView.GetValue(this);

            // get serviceProvider
            FieldInfo serviceProviderField = gridView.FieldType.GetField("serviceProvider", BindingFlags.NonPublic | BindingFlags.Instance);
            // From here on, the grid view asks the proxy for services instead of its own provider.
            serviceProviderField.SetValue(gridValue, this.ServiceProxy);
        }

        /// <summary>
        /// Delegates to GetServiceInternal.
        /// </summary>
        /// <param name="service"></param>
        /// <returns></returns>
        protected override object GetService(Type service)
        {
            return GetServiceInternal(service);
        }

		/// <summary>
		/// Gets a service with the specified type; returns the own proxy for IUIService if enabled.
		/// </summary>
		/// <param name="service"></param>
		/// <returns></returns>
        public object GetServiceInternal(Type service)
        {
            // Until AddOwnErrorService has run, every request goes to the base lookup.
            if (service == typeof(System.Windows.Forms.Design.IUIService) && supportOwnExceptionMessage)
            {
                return this.ServiceProxy;
            }
            return base.GetService(service);

        }
        #endregion

	    #endregion

    }
}

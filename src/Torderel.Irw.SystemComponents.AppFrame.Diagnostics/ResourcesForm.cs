/*
 * Lists in a grid the resources that the resource data manager's handlers expose, one row per key
 * with its value, runtime type, source assembly and handler key. The form load and the Refresh
 * button both rebuild the table and then rewrite the header label. That order matters because the
 * label shows the row count that the rebuild leaves behind. The form closes itself when the owning
 * work item terminates.
 */
using Torderel.Framework.Windows.Controls;
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Torderel.Framework.Collections;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    internal partial class ResourcesForm : Form
    {
        #region Fields

        private readonly WorkItem parentWorkItem;
        private readonly IResourceDataManager resourceDataManager;
        private ToolTip refreshToolTip;
        /// <summary>
        /// Counts the rows added by the last InitExtendedGrid run; it is reset at the start of that
        /// run and read by InitWelcomeText.
        /// </summary>
        private int resourceCounter;

        #endregion Fields


        #region Construction and Destruction

        #region Ctor

        public ResourcesForm(WorkItem parentWorkItem)
        {
            this.parentWorkItem = parentWorkItem;
            this.InitializeComponent();

            this.refreshToolTip = new ToolTip();
            this.refreshToolTip.SetToolTip(this.buttonRefresh, "Refresh");

            this.extendedGridResources.UseDefaultColors = false;
            this.extendedGridResources.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
            this.extendedGridResources.SelectionBackColor = Color.FromArgb(165, 200, 130);

            // Treated as optional: if this is null, the grid is left unbound and the label reports
            // that no manager was found.
            this.resourceDataManager = this.parentWorkItem.Services.Get<IResourceDataManager>();

            // Closing on termination keeps the form from outliving the work item that supplied the
            // resource service.
            this.parentWorkItem.Terminated += OnParentWorkItemTerminated;
        }

        #endregion Ctor

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // The tooltip is created in code rather than added to components, so it has to be
            // disposed here on its own.
            if (disposing && !this.IsDisposed)
            {
                if (this.refreshToolTip != null)
                {
                    this.refreshToolTip.Dispose();
                    this.refreshToolTip = null;
                }
            }

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Dispose

        #endregion Construction and Destruction

        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            this.Close();
        }

        #region Event Handler

        private void ResourcesFormLoad(object sender, EventArgs e)
        {
            this.InitExtendedGrid();
            this.InitWelcomeText();
        }

        private void ButtonRefreshClick(object sender, EventArgs e)
        {
            this.InitExtendedGrid();
            this.InitWelcomeText();
        }

        private void ButtonCloseClick(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion Event Handler


        #region Private Method

        /// <summary>
        /// For example, three handlers yielding 10, 0 and 5 non-null objects give "15 Resources in
        /// ResourceDataManager found."
        /// </summary>
        private void InitWelcomeText()
        {
            this.labelWelcome.Text = resourceDataManager != null
                                         ? string.Format(CultureInfo.InvariantCulture,
                                                         "{0} Resources in ResourceDataManager found.",
                                                         this.resourceCounter)
                                         : "No ResourceDataManager found!";
        }

        private void InitExtendedGrid()
        {
            // The count is reset before the null check, so a missing manager leaves it at zero.
            this.resourceCounter = 0;

            if (this.resourceDataManager != null)
            {
                var resourceDataSet = new DataSet();

                // Type and Value are typed columns so they hold the runtime Type and the object
                // itself; the other three columns default to strings.
                var dataTableResources = new DataTable();
                dataTableResources.Columns.Add("ResourceKey");
                dataTableResources.Columns.Add("Type", typeof(Type));
                dataTableResources.Columns.Add("Value", typeof(object));
                dataTableResources.Columns.Add("Assembly");
                dataTableResources.Columns.Add("ResourceDataHandlerKey");

                foreach (IResourceDataHandler resourceDataHandler in this.resourceDataManager.ResourceDataHandlers)
                {
                    // Each handler is read through private instance fields found by name. A
                    // handler type without an internResourceManager field, or whose field holds
                    // something other than a ResourceManager, contributes no rows.
                    FieldInfo fieldInfoResourceManager = resourceDataHandler.GetType().GetField("internResourceManager",
                                                                                                BindingFlags.NonPublic |
                                                                                                BindingFlags.Instance);
                    if (fieldInfoResourceManager != null)
                    {
                        var resourceManager = fieldInfoResourceManager.GetValue(resourceDataHandler) as ResourceManager;
                        if (resourceManager != null)
                        {
                            // This stays empty for handlers without a resourceAssembly field, so
                            // their rows show a blank Assembly cell.
                            var resourceManagerAssemblyInfo = string.Empty;

                            FieldInfo fieldInfoResourceAssembly = resourceDataHandler.GetType().GetField("resourceAssembly",
                                                                                                         BindingFlags.NonPublic |
                                                                                                         BindingFlags.Instance);
                            if (fieldInfoResourceAssembly != null)
                            {
                                resourceManagerAssemblyInfo = ((Assembly) fieldInfoResourceAssembly.GetValue(resourceDataHandler)).ManifestModule.
                                    ToString();
                            }

                            // createIfNotExists and tryParents are both true, so the set is loaded
                            // on demand and falls back to parent cultures; a null set skips the
                            // handler.
                            var resourceSet = resourceManager.GetResourceSet(CultureInfo.CurrentCulture, true, true);
                            if (resourceSet != null)
                            {
                                System.Collections.IDictionaryEnumerator tableEnumerator = resourceSet.GetEnumerator();
                                while (tableEnumerator.MoveNext())
                                {
                                    // Values come from GetObject, which resolves against the
                                    // current UI culture, while the keys come from the
                                    // CurrentCulture set above. Keys whose object is null are left
                                    // out and not counted.
                                    var obj = resourceManager.GetObject(tableEnumerator.Key as String);
                                    if (obj != null)
                                    {
                                        dataTableResources.Rows.Add(tableEnumerator.Key.ToString(), obj.GetType(),
                                                                    obj,
                                                                    resourceManagerAssemblyInfo,
                                                                    resourceDataHandler.Key);
                                        this.resourceCounter++;
                                    }
                                }
                            }
                        }
                    }
                }

                resourceDataSet.Tables.Add(dataTableResources);
                this.extendedGridResources.DataSource = resourceDataSet;
                // Column settings follow each new DataSource assignment, so they are reapplied on
                // every load and refresh.
                this.extendedGridResources.GetColumn(0, "ResourceKey").Width = 200;
                this.extendedGridResources.GetColumn(0, "Value").Width = 200;

                // After binding, Icon values in the bound rows are replaced with Icon.ToBitmap
                // results. The Type cell still says Icon, so such a row shows typeof(Icon) next to
                // a Bitmap value.
                foreach (GridRow gridRow in this.extendedGridResources.GetRows())
                {
                    if (gridRow.IsDataRow)
                    {
                        var rowType = ((DataRowView) gridRow.BindedObject).Row["Type"] as Type;
                        if (rowType != null && rowType == typeof(Icon))
                        {
                            var bitmap = ((Icon) ((DataRowView) gridRow.BindedObject).Row["Value"]).ToBitmap();
                            ((DataRowView) gridRow.BindedObject).Row["Value"] = bitmap;
                        }
                    }
                }

                // Rows are sorted by ResourceKey alone, so rows from different handlers are
                // interleaved by key instead of staying in handler order.
                this.extendedGridResources.AddSortedColumns(0, new[] {"ResourceKey"});
            }
        }

        #endregion Private Method
    }
}

/*
 * Shows the building blocks held in the work item state as a tree and publishes global events just
 * before and just after the selection changes, the second one carrying the selected BausteinNode.
 * The tree is not part of the designer layout. OnLoad creates it in CreateUi and then fills it in
 * FuelleTree, which also sets up a context menu to collapse or expand all nodes and applies the
 * skin. Each tree node's Tag holds its BausteinNode, which is how the selection handler gets the
 * data back. Dispose detaches the skin and the handlers from the tree before the designer
 * components are released.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using BorderStyle = System.Windows.Forms.BorderStyle;
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.Collections;
    using Torderel.Framework.PresentationModel.CommandBars;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.ResourceDataModel;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.Windows.Controls;
    using Torderel.Framework.Windows.Forms;
    using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Business.BSV;
    using Torderel.Irw.Windows.Forms.ViewBinding;

    [ActionContext("View")]
    [SmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVVerwaltungSmartPart")]
    public partial class IrwDruckBSVVerwaltungView : UserControlBase, ISmartPartInfoProvider
    {
        #region Fields
        /// <summary>
        /// Created in CreateUi during OnLoad and set back to null in Dispose, which is why
        /// FuelleTree and Dispose check it for null.
        /// </summary>
        private ExtendedTree treeBausteine;
        private WindowSmartPartInfo windowSmartPartInfo;
        /// <summary>
        /// Context-menu host from LoadContextMenu. Its CommandBarHostEvent is routed to
        /// OnToolButtonClicked.
        /// </summary>
        private ICommandBarHost mCommandBarHost;
        private ICommandBarControlTemplate mContextMenuContainer;
        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor function
        /// </summary>
        public IrwDruckBSVVerwaltungView()
        {
            Tracer.Information(TraceCategories.Default, "IrwDruckBSVVerwaltungView: ctor");
            InitializeComponent();

            // Needs smartPartInfo and infoProvider from InitializeComponent, so these two calls
            // must stay in this order.
            InitializeSmartPartInfos();
        }

        #region ResourceDataManager

        /// <summary>
        /// Filled by property injection, so it is not yet set while the constructor runs. Nothing
        /// in the constructor reads it.
        /// </summary>
        [ServiceDependency(Type = typeof(IResourceDataManager))]
        public IResourceDataManager ResourceDataManager { get; set; }

        #endregion ResourceDataManager
        #endregion

        #region EventHandlers

        /// <summary>
        /// Wird ausgelöst, um die Funktionalität zum Aktualisieren der Informationen über das Smart Part anzufordern. 
        /// </summary>
        public event EventHandler RefreshSmartPartInfo;

        #endregion

        #region Events

        /// <summary>
        /// Dieses Ereignis wird ausgelöst, bevor ein neuer Unterpunkt im BSV-Schlüsseltree ausgewählt wird.
        /// </summary>
        [EventPublication("IRWDruck.BSV.BeforeSelectedBausteinChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs> BeforeSelectedBausteinChanged;

        /// <summary>
        /// Dieses Ereignis wird ausgelöst, wenn ein neuer Unterpunkt im BSV-Schlüsseltree ausgewählt wird.
        /// </summary>
        [EventPublication("IRWDruck.BSV.SelectedBausteinChanged", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<BausteinNode>> SelectedBausteinChanged;

        #endregion

        #region Methods

        #region Implementation of ISmartPartInfoProvider

        /// <summary>
        /// Holt die Informationen über das Smart Part.
        /// </summary>
        /// <param name="smartPartInfoType">Der Smart Part-Informationstyp.</param>
        /// <returns>Die Informationen über das Smart Part.</returns>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // infoProvider holds the designer's smartPartInfo and zoneSmartPartInfo1 (zone
            // BSVVerwaltung, docked to fill), plus the windowSmartPartInfo from
            // InitializeSmartPartInfos.
            return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // This block runs whether or not disposing is true, but only once, because the field
            // is cleared at its end.
            if (treeBausteine != null)
            {
                this.SkinningManager.ReleaseSkin(treeBausteine);
                treeBausteine.AfterSelect -= TreeBausteineAfterSelect;
                treeBausteine.BeforeSelect -= TreeBausteineBeforeSelect;
                // FuelleTree always calls LoadContextMenu after the tree exists, but if AddNewHost
                // threw or returned null the field stays null here.
                if (mCommandBarHost != null) mCommandBarHost.CommandBarHostEvent -= OnToolButtonClicked;
                treeBausteine = null;
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Löst das LoadEvent aus.
        /// </summary>
        /// <param name="e">Die übergebenen EventArgs.</param>
        protected override void OnLoad(EventArgs e)
        {
            FireRefreshSmartPartInfo();
            base.OnLoad(e);

            // CreateUi must come before FuelleTree, which returns early while the tree does not
            // exist.
            CreateUi();
            FuelleTree();
        }

        private void CreateUi()
        {
            // OwnerWorkItem ties the tree to this view's WorkItem. The tree is added to Controls
            // only after its properties and handlers are set and its handle is created.
            treeBausteine = new ExtendedTree
            {
                Name = "treeBausteine",
                AllowDrop = true,
                SelectionType = ExtendedTree.SelectType.Single,
                OwnerWorkItem = WorkItem,
                ShowNodeDefaultImages = true,
                Margin = new Padding(10, 10, 10, 10),
                Location = new System.Drawing.Point(0, 0),
                Dock = DockStyle.Fill
            };

            treeBausteine.AfterSelect += TreeBausteineAfterSelect;
            treeBausteine.BeforeSelect += TreeBausteineBeforeSelect;
            treeBausteine.ExecutableNodes = false;
            treeBausteine.BorderStyle = BorderStyle.None;
            treeBausteine.ShowPlusMinus = true;
            treeBausteine.SelectionBehavior = ExtendedTree.SelectBehavior.AlwaysOneSelected;
            treeBausteine.CreateControl();
            Controls.Add(treeBausteine);
        }

        private void LoadContextMenu()
        {
            try
            {
                // The host key is fixed. If this call throws, the catch below swallows it and
                // mCommandBarHost keeps its earlier value.
                mCommandBarHost = CommandBarManager.AddNewHost("treeBausteine.ContextMenue", WorkItem);
                // Removing before adding keeps OnToolButtonClicked attached only once to this
                // host.
                mCommandBarHost.CommandBarHostEvent -= OnToolButtonClicked;
                mCommandBarHost.CommandBarHostEvent += OnToolButtonClicked;

                if (mCommandBarHost != null)
                {
                    // The popup's key, treeBausteine, is the name AttachContextMenu uses below to
                    // show it on this view.
                    mContextMenuContainer = mCommandBarHost.AddNewControlTemplate("treeBausteine", "treeBausteine", CommandBarControlTemplateStyle.ContainerPopUp);
                    if (mContextMenuContainer != null)
                    {
                        // The button keys must equal the case labels in OnToolButtonClicked. The
                        // second argument is the text the user sees.
                        ICommandBarControlTemplate controlTemplate = mCommandBarHost.AddNewControlTemplate("treeBausteine.Collapse", "Alle Knoten zuklappen", CommandBarControlTemplateStyle.Button);
                        if (controlTemplate != null) mContextMenuContainer.AddControlTemplate(controlTemplate);
                        ICommandBarControlTemplate controlTemplateExpand = mCommandBarHost.AddNewControlTemplate("treeBausteine.ExpandAll", "Alle Knoten aufklappen", CommandBarControlTemplateStyle.Button);
                        if (controlTemplateExpand != null) mContextMenuContainer.AddControlTemplate(controlTemplateExpand);
                    }
                    mCommandBarHost.AttachContextMenu(this, "treeBausteine");
                }
            }

            catch (Exception)
            {
                //	CommandBarHost schon vorhanden
            }
        }

        private void OnToolButtonClicked(object sender, CommandBarHostEventArgs e)
        {
            // Keys of other templates on the same host fall through and do nothing.
            switch (e.ControlTemplate.Key)
            {
                case "treeBausteine.Collapse":
                    treeBausteine.CollapseAll();
                    break;

                case "treeBausteine.ExpandAll":
                    treeBausteine.ExpandAll();
                    break;
            }
        }

        private void FireRefreshSmartPartInfo()
        {
            var eventhandler = RefreshSmartPartInfo;
            if (eventhandler != null)
            {
                eventhandler(this, EventArgs.Empty);
            }
        }

        private void FuelleTree()
        {
            // Returns early if CreateUi has not built the tree yet or Dispose has already cleared
            // it.
            if (treeBausteine == null) return; 

            treeBausteine.Nodes.Clear();
            // The state must hold a List<BausteinNode> under this key, because the cast accepts no
            // other collection type.
            List<BausteinNode> bausteinNode = (List<BausteinNode>)WorkItem.State["Torderel.Irw.SystemComponents.IrwDruck.BSV.TreeNodeCollection"];
            // Fills from the roots down. Expanding, attaching the menu and skinning come
            // afterwards, so they see every node.
            AddNodeCollection(bausteinNode, treeBausteine.Nodes);
            treeBausteine.ExpandAll();
            LoadContextMenu();

            this.SkinningManager.ApplySkin(treeBausteine);
            treeBausteine.Refresh();
        }

        private void AddNodeCollection(IEnumerable<BausteinNode> nodes, ExtendedTreeNodesCollection parentNodeCollection)
        {
            foreach (BausteinNode bausteinNode in nodes)
            {
                // A node is added when it has no parent, or when its parent's ShowBausteineOnNode
                // is false. Otherwise it is skipped with its whole subtree, because recursion
                // happens only for added nodes. Example: root A has ShowBausteineOnNode true and
                // child B with ParentNode A, so neither B nor B's children appear.
                if (bausteinNode.ParentNode == null || !bausteinNode.ParentNode.ShowBausteineOnNode)
                {
                    var newTreeNode = parentNodeCollection.Add(bausteinNode.Key, bausteinNode.Text);
                    if (bausteinNode.ChildItems != null)
                    {
                        AddNodeCollection(bausteinNode.ChildItems, newTreeNode.Nodes);
                    }

                    // Tag is set before Selected, so a selection raised here already finds the
                    // BausteinNode that TreeBausteineAfterSelect publishes.
                    newTreeNode.Tag = bausteinNode;
                    newTreeNode.Selected = bausteinNode.SelectOnLoad;
                }
            }

        }

        private void InitializeSmartPartInfos()
        {
            // Fixed title, the same as in the designer. The window info takes it over for a modal,
            // sizable dialog of at least 800 by 600, centred on its parent.
            smartPartInfo.Title = "Bausteine verwalten";
            this.windowSmartPartInfo = new WindowSmartPartInfo
            {
                Title = this.smartPartInfo.Title,
                BorderStyle = FormBorderStyle.Sizable,
                MaximizeBox = true,
                MinimizeBox = false,
                Modal = true,
                MinimumSize = new System.Drawing.Size(800, 600),
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterParent
            };

            this.infoProvider.Items.Add(this.windowSmartPartInfo);
        }

        private void TreeBausteineAfterSelect(object sender, ExtendedTreeEventArgs e)
        {
            // Only the first selected node counts.
            if (treeBausteine.SelectedNodes != null && treeBausteine.SelectedNodes.Count > 0)
            {
                // The exact type comparison lets through only a BausteinNode itself, not a derived
                // type. Any other Tag goes to the else branch.
                if (treeBausteine.SelectedNodes[0].Tag != null && treeBausteine.SelectedNodes[0].Tag.GetType() == typeof(BausteinNode))
                {
                    var bausteinNode = (BausteinNode)treeBausteine.SelectedNodes[0].Tag;
                    SelectedBausteinChanged(this, new DataEventArgs<BausteinNode>(bausteinNode));
                }
                else
                {
                    // Subscribers still get a change, but with a new, empty BausteinNode instead
                    // of data from the tree.
                    SelectedBausteinChanged(this, new DataEventArgs<BausteinNode>(new BausteinNode()));
                }
            }
        }

        private void TreeBausteineBeforeSelect(object sender, ExtendedTreeCancelEventArgs e)
        {
            // Fires only when a node is already selected, so the first selection after filling
            // raises no BeforeSelectedBausteinChanged. It passes null as the event data.
            if (treeBausteine.SelectedNodes.Count > 0)
            {
                BeforeSelectedBausteinChanged(this, null);
            }
        }

        private void treeBausteine_DragDrop(object sender, DragEventArgs e)
        {
        }

        private void treeBausteine_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        private void TreeBausteineSelectionDragStart(object sender, EventArgs e)
        {
            // The drag data is the sender object itself, offered only as a copy.
            this.DoDragDrop(sender, DragDropEffects.Copy);
        }
        #endregion
    }
}

/*
 * Sets up a modal dialog view for arranging category entries: it wires its side buttons to named
 * action sources, refreshes action routes before those buttons act, skins its two trees, and
 * passes tab changes, searches, add and OK to the controller's Broadcast methods. The trees and
 * their binding sources are set up in OnCreateControl. OnLoad then gets the action host and
 * skinning manager from the controller's work item, and Dispose later removes the action bindings
 * that OnLoad creates.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Presentation
{
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.MicroParts.ItemExplorer;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.PresentationModel.Skinning;
    using Torderel.Framework.Windows.Controls;
    using Torderel.Framework.Windows.Forms;
    using Torderel.Framework.Windows.Forms.Binding;
    using Torderel.Irw.Windows.Forms.ViewBinding;
    using System;
    using System.Windows.Forms;

    [SmartPart("Torderel.Irw.SystemComponents.AppFrame.InternalShares.CustomizeCategorySmartPart"), ActionContext("View")]
    public partial class CustomizeCategoryView : UserControlBase , ISmartPartInfoProvider
    {
        /// <summary>
        /// Set after the first paint of extendedTree1, so the skin is released and reapplied on
        /// that paint only.
        /// </summary>
        private bool applySkinExtendedTree1;
        private BindingSource bsMainMenu;
        private BindingSource bsTree;
        private ExtendedTreeViewBinding explorerTreeBindingMainMenu;
        private ExtendedTreeViewBinding explorerTreeBindingTree;
        /// <summary>
        /// Both extTree and sp are captured once in OnLoad from the deck workspace's active smart
        /// part. They stay null if no item explorer is active then.
        /// </summary>
        private ExtendedTree extTree;
        private ISkinningManager sMgr;
        private IItemExplorerSmartPart sp;
        /// <summary>
        /// Each source and its target and status bindings form a group that OnLoad creates and
        /// Dispose removes and disposes.
        /// </summary>
        private IActionSource actionSourceMoveUp;
        private IActionTargetBinding actionTargetBindingMoveUp;
        private IActionStatusBinding actionStatusBindingMoveUp;
        private IActionSource actionSourceMoveDown;
        private IActionTargetBinding actionTargetBindingMoveDown;
        private IActionStatusBinding actionStatusBindingMoveDown;
        private IActionSource actionSourceDelete;
        private IActionTargetBinding actionTargetBindingDelete;
        private IActionStatusBinding actionStatusBindingDelete;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            IActionSourceHost service = this.Controller.WorkItem.Services.Get<IActionSourceHost>();
            // Reuses an action source the host already holds under this name, and creates one only
            // if none exists.
            this.actionSourceMoveUp = service.GetActionSource("Tree.MoveUp") ?? service.AddNewActionSource("Tree.MoveUp");
            // Enables the button when the action is executable; the target binding then routes the
            // button's Click to the action.
            this.actionStatusBindingMoveUp = this.actionSourceMoveUp.AddNewActionStatusBinding(this.btnUp, "Enabled", "Executable");
            this.actionTargetBindingMoveUp = this.actionSourceMoveUp.AddNewActionTargetBinding(this.btnUp, "Click");
            this.actionSourceMoveDown = service.GetActionSource("Tree.MoveDown") ?? service.AddNewActionSource("Tree.MoveDown");
            this.actionStatusBindingMoveDown = this.actionSourceMoveDown.AddNewActionStatusBinding(this.btnDown, "Enabled", "Executable");
            this.actionTargetBindingMoveDown = this.actionSourceMoveDown.AddNewActionTargetBinding(this.btnDown, "Click");
            this.actionSourceDelete = service.GetActionSource("Tree.Delete") ?? service.AddNewActionSource("Tree.Delete");
            // btnLeft carries the "Tree.Delete" action, not a move.
            this.actionStatusBindingDelete = this.actionSourceDelete.AddNewActionStatusBinding(this.btnLeft, "Enabled", "Executable");
            this.actionTargetBindingDelete = this.actionSourceDelete.AddNewActionTargetBinding(this.btnLeft, "Click");

            // MouseDown comes before Click, so the routes are refreshed by the time the bound
            // action handles the click. btnRight is not included here; it is wired to BtnLeftClick
            // instead.
            btnLeft.MouseDown += new MouseEventHandler(this.BtnLeftMouseDown);
            btnDown.MouseDown += new MouseEventHandler(this.BtnLeftMouseDown);
            btnUp.MouseDown += new MouseEventHandler(this.BtnLeftMouseDown);

            this.sMgr = this.Controller.WorkItem.Services.Get<ISkinningManager>();
            // Releasing before applying makes the skin apply afresh even if one was already set.
            sMgr.ReleaseSkin(this.extendedTree1);
            sMgr.ReleaseSkin(this.extendedTree2);
            sMgr.ApplySkin(this.extendedTree1);
            sMgr.ApplySkin(this.extendedTree2);
            this.sp = this.deckWorkspaceItemExplorerOverview.ActiveSmartPart as IItemExplorerSmartPart;
            if (this.sp != null)
            {
                this.extTree = this.sp.ExplorerTree as ExtendedTree;
            }
        }

        private void BtnLeftMouseDown(object sender, MouseEventArgs e)
        {
            if (this.sp != null)
            {
                // Routes are refreshed from the explorer tree, then its owner work item, then this
                // view's work item.
                base.ActionManager.UpdateActionStatusRoutes(this.sp.ExplorerTree);
                base.ActionManager.UpdateActionTargetRoutes(this.sp.ExplorerTree);
                if ((this.extTree != null) && (this.extTree.OwnerWorkItem != null))
                {
                    base.ActionManager.UpdateActionStatusRoutes(this.extTree.OwnerWorkItem);
                    base.ActionManager.UpdateActionTargetRoutes(this.extTree.OwnerWorkItem);
                }
            }
            base.ActionManager.UpdateActionStatusRoutes(base.WorkItem);
            base.ActionManager.UpdateActionTargetRoutes(base.WorkItem);
        }

        /// <summary>
        /// Wired to btnRight's Click; asks the controller to broadcast an add.
        /// </summary>
        private void BtnLeftClick(object sender, EventArgs e)
        {
            Controller.BroadcastAdd();
        }

        private void TabWorkspace1Selected(object sender, TabControlEventArgs e)
        {
            // tabPage3 ("Menü") is added first and gets index 0, and tabPage2 ("Übersicht") gets
            // index 1.
            Controller.BroadcastTabChanged(e.TabPageIndex);
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            Controller.BroadcastOk();
        }

        private void ExtendedTree1Paint(object sender, PaintEventArgs e)
        {
            if (!this.applySkinExtendedTree1)
            {
                sMgr.ReleaseSkin(extendedTree1);
                sMgr.ApplySkin(this.extendedTree1);
                this.applySkinExtendedTree1 = true;
            }
        }

        private void TxtSearchTextChanged(object sender, EventArgs e)
        {
            // txtSearch sits on the Menü tab with extendedTree2, so its binding source bsMainMenu
            // is suspended while the controller handles the text. Binding resumes afterwards.
            this.bsMainMenu.SuspendBinding();
            Controller.BroadcastSearch(this.txtSearch.Text);
            this.bsMainMenu.ResumeBinding();
        }

        private void TxtSearch2TextChanged(object sender, EventArgs e)
        {
            // txtSearch2 pairs with extendedTree1's source bsTree but calls the same
            // BroadcastSearch.
            this.bsTree.SuspendBinding();
            Controller.BroadcastSearch(this.txtSearch2.Text);
            this.bsTree.ResumeBinding();
        }


        #region ISmartPartInfoProvider Members

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // Returns the matching entry from the designer's provider, which holds a SmartPartInfo
            // and a WindowSmartPartInfo.
            return infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        #endregion

        #region RefreshSmartPartInfo Event

        /// <summary>
        /// Occurs when the smart part info should be refreshed.
        /// </summary>
        public event EventHandler RefreshSmartPartInfo;

        /// <summary>
        /// Fires the RefreshSmartPartInfo event.
        /// </summary>
        private void FireRefreshSmartPartInfo()
        {
            // The local copy keeps the handler from changing between the null check and the call.
            EventHandler handler = this.RefreshSmartPartInfo;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}

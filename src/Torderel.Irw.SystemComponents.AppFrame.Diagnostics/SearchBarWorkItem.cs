/*
 * Builds a searchable list of menu actions and hosts the search view. When run, the work item
 * finds the diagnostics cockpit smart part, creates or reuses the search view, and shows it in the
 * cockpit's search workspace. Each ScanMenuStructureAndSetToState call walks the standard menu bar
 * recursively. It turns every enabled leaf template into a MenuActionObject whose path joins menu
 * names with " > ", and stores the list in State under "Search_MenuStructure", where the view
 * reads it.
 */
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Collections;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    [WorkItem("Torderel.Irw.AppFrame.Diagnostics.DiagnosticsSearchBarWorkItem", GlobalSingleton = true)]
    public sealed class SearchBarWorkItem : ApplicationWorkItemBase
    {
        /// <summary>
        /// Name of the command bar whose menus are scanned; the first bar with this name across all
        /// hosts is used.
        /// </summary>
        private const string StandardMenuBarName = "StandardMenuBar";

        private readonly IActionManager actionManager;
        private ISmartPart searchSmartPart;
        private IWorkspace workspace;
        private ISmartPart diagnosticsSmartPart;
        /// <summary>
        /// Result of the latest scan; the same list object is also placed in State.
        /// </summary>
        private IList<MenuActionObject> actionObjList;

        private readonly global::Torderel.Framework.PresentationModel.CommandBars.ICommandBarManager commandBarManager;
        private ICommandBar menuCommandBar;

        /// <summary>
        /// Both services are injected, and Guard checks that neither is null.
        /// </summary>
        [InjectionConstructor]
        public SearchBarWorkItem(
            [ServiceDependency] IActionManager actionManager,
            [ServiceDependency] global::Torderel.Framework.PresentationModel.CommandBars.ICommandBarManager commandBarManager)
        {
            Guard.ArgumentNotNull(actionManager, "actionManager");
            Guard.ArgumentNotNull(commandBarManager, "commandBarManager");
            this.actionManager = actionManager;
            this.commandBarManager = commandBarManager;
        }

        /// <summary>
        /// Takes the first smart part whose key names the cockpit and reads its
        /// SearchDeckWorkspace. A search view whose control has been disposed is removed from the
        /// manager and dropped, so a fresh one is created; a live one is reused and shown again.
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();

            // Get the DiagnosticsCockpitView
            for (int i = 0; i < this.SmartPartManager.SmartParts.Count; i++)
            {
                if (this.SmartPartManager.SmartParts[i].Key == "Torderel.Irw.Application.DiagnosticsCockpitSmartPart")
                {
                    this.diagnosticsSmartPart = this.SmartPartManager.SmartParts[i];
                    break;
                }
            }

            this.workspace = ((DiagnosticsCockpitView)this.diagnosticsSmartPart.PlatformObject).SearchDeckWorkspace;
            if (this.searchSmartPart != null
                && this.searchSmartPart.PlatformObject != null
                && ((UserControl)this.searchSmartPart.PlatformObject).IsDisposed)
            {
                this.SmartPartManager.RemoveSmartPart(this.searchSmartPart, this);
                this.searchSmartPart = null;
            }

            if (this.searchSmartPart == null)
            {
                this.searchSmartPart = this.SmartPartManager.AddNewSmartPart("Torderel.Irw.Application.DiagnosticsSearchSmartPart",
                                                                                "Torderel.Irw.Application.DiagnosticsSearchSmartPart",
                                                                                this);
            }

            this.workspace.Show(this.searchSmartPart);
        }

        #region Properties (Private)
        /// <summary>
        /// Lazily resolved; while no bar named StandardMenuBar exists the field stays null and each
        /// access searches again.
        /// </summary>
        private ICommandBar MenuCommandBar
        {
            get
            {
                if (this.menuCommandBar == null)
                {
                    LoadMenuCommandBar();
                }

                return this.menuCommandBar;
            }
        }
        #endregion

        #region Methods (Internal)
        /// <summary>
        /// Rescans on every call, so menu changes between calls are picked up; the view calls this
        /// right before binding the stored list.
        /// </summary>
        internal void ScanMenuStructureAndSetToState()
        {
            this.actionObjList = this.GetCommandBarItems(this.MenuCommandBar);
            State["Search_MenuStructure"] = this.actionObjList;
        }
        #endregion

        #region Methods (Private)


        /// <summary>
        /// Returns at the first match, so later bars and hosts are not examined.
        /// </summary>
        private void LoadMenuCommandBar()
        {
            foreach (ICommandBarHost barHost in this.commandBarManager.CommandBarHosts)
            {
                var bar = barHost.CommandBars;
                foreach (ICommandBar b in bar)
                {
                    if (b.Name == StandardMenuBarName)
                    {
                        this.menuCommandBar = b;
                        return;
                    }
                }

                if (this.menuCommandBar != null)
                    break;
            }

        }

  
        /// <summary>
        /// Entry point for a top-level bar. Three top-level menus are excluded by exact name,
        /// including their '&amp;' prefix. Every other top-level control contributes its leaves,
        /// prefixed with its own name. Afterwards all '&amp;' characters are removed from each
        /// path, e.g. '&amp;Tools &gt; &amp;Options' becomes 'Tools &gt; Options'.
        /// </summary>
        private IList<MenuActionObject> GetCommandBarItems(ICommandBar commandBar)
        {
            var actionObjList = new List<MenuActionObject>();
            foreach (var subTemplate in commandBar.Controls)
            {
                if (subTemplate.ControlTemplate.Name == "&Bearbeiten"
                    || subTemplate.ControlTemplate.Name == "&Ansicht"
                    || subTemplate.ControlTemplate.Name == "&Fenster")
                {
                    continue;
                }

                var suList = this.GetCommandBarItems(subTemplate);

                foreach (var menuActionObject in suList)
                {
                    actionObjList.Add(new MenuActionObject(menuActionObject.Action, subTemplate.ControlTemplate.Name + " > " + menuActionObject.FullMenuPath, menuActionObject.Image));
                }
            }

            for (int i = 0; i < actionObjList.Count; i++)
            {
                actionObjList[i].FullMenuPath = actionObjList[i].FullMenuPath.Replace("&", "");
            }

            return actionObjList;
        }


        /// <summary>
        /// Collects the leaves of one top-level control's enabled child templates without adding a
        /// prefix; the calling overload prepends the control's name.
        /// </summary>
        private IList<MenuActionObject> GetCommandBarItems(ICommandBarControl commandBarControl)
        {
            var actionObjList = new List<MenuActionObject>();
            foreach (var subTemplate in commandBarControl.ControlTemplate.ControlTemplates)
            {
                if(subTemplate.Enabled == false)
                {
                    continue;
                }

                var suList = this.GetControlTemplateItems(subTemplate);

                foreach (var menuActionObject in suList)
                {
                    actionObjList.Add(menuActionObject);
                }
            }

            return actionObjList;
        }

        /// <summary>
        /// Recursive step. A disabled template yields an empty list, so its whole subtree is
        /// skipped. A template with no children is a leaf: its key selects both the action and the
        /// optional presentation image. A template with children prefixes its name to each
        /// descendant path, so 'Export' with leaves 'CSV' and 'XML' yields 'Export &gt; CSV' and
        /// 'Export &gt; XML'.
        /// </summary>
        private IList<MenuActionObject> GetControlTemplateItems(ICommandBarControlTemplate template)
        {
            var actionObjList = new List<MenuActionObject>();
            if(template.Enabled == false)
            {
                return actionObjList;
            }

            if(template.ControlTemplates.Count == 0)
            {
                string name = template.Name;
                IAction action = this.actionManager.GetAction(template.Key);
                IPresentation presentation = this.PresentationManager.GetPresentation(template.Key, this);

                // Without a presentation or an image, the object is created from action and name
                // only.
                if (presentation != null && presentation.Image != null)
                {
                    actionObjList.Add(new MenuActionObject(action, name, presentation.Image));
                }
                else
                {
                    actionObjList.Add(new MenuActionObject(action, name));
                }
            }
            else
            {
                foreach (var subTemplate in template.ControlTemplates)
                {
                    var suList = this.GetControlTemplateItems(subTemplate);

                    foreach (var menuActionObject in suList)
                    {
                        actionObjList.Add(new MenuActionObject(menuActionObject.Action, template.Name + " > " + menuActionObject.FullMenuPath, menuActionObject.Image));
                    }
                }
            }

            return actionObjList;
        }
        #endregion
    }
}

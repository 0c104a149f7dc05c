/*
 * Runs a report designer for a fixed RDL report. Starting the run resolves a workspace: a new SDI
 * shell workspace when Modal is true, otherwise the workspace registered under
 * DefaultWorkspaceKey. It then writes the designer flags into the shared State and calls DoEdit.
 * DoEdit gets the designer work item from the WorkItemManager, copies Context and the workspace
 * key onto it, splits the report href into application, base name and report name, and loads the
 * report through the injected report server. It runs and terminates the designer, and then a
 * WM_CLOSE message is posted to the application's first open form.
 */
using System;
using System.Xml.XPath;
using System.Windows.Forms;
using Aspose.Words;

using Torderel.Framework.Interop.WinApi.WindowsMgt;

using Torderel.Framework.Windows.Controls.Interface;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;

using Torderel.Irw.SystemComponents.IrwDruck.Presentation;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;

using Torderel.Irw.Kernel;
using TraceCategories = Torderel.Framework.Diagnostics.TraceCategories;

namespace Torderel.Irw.SystemComponents.IrwDruck.Workflow
{
    [WorkItem("Torderel.Irw.SystemComponents.IrwDruck.IrwDruckDesignerTestWorkItem")]
    [ActionContext("WorkItem")]
    public class IrwDruckDesignerTestWorkItem : WorkItemBase
    {
        /// <summary>
        /// Assigned on the first run, either from Workspaces or from CreateSdiWorkspace, and
        /// cleared in Dispose.
        /// </summary>
        private IWorkspace m_Workspace = null;

        private ISmartPart m_IrwDruckDesignerSmartPart = null;

        private IReportServer m_ReportServer = null;
        /// <summary>
        /// Injected service; GetReport reads the report definition from it.
        /// </summary>
        [ServiceDependency(Type = typeof(IReportServer))]
        public IReportServer ReportServer
        {
            get { return m_ReportServer; }
            set { m_ReportServer = value; }
        }

        /// <summary>
        /// Eigenschaft liest das Kennzeichen, ob der Designer in einem eigenen, modalen Fenster erscheinen soll.
        /// </summary>
        public bool Modal
        {
            get
            {
                // A missing or non-bool State entry makes the read or the unboxing cast throw; the
                // catch then yields true, so the designer defaults to its own modal window.
                try
                {
                    return (bool)State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.Modal"];
                }
                catch
                {
                    return true;
                }
            }
            set { State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.Modal"] = value; }
        }

        /// <summary>
        /// Eigenschaft liest bzw. schreibt die in den Designer zu uebertragende Label
        /// </summary>
        public string Label
        {
            // RunIrwDruckDesigner copies this value into State under the key "Label".
            get;
            set;
        }

        private IWorkItemManager m_WorkItemManager = null;
        /// <summary>
        /// Injected service; DoEdit uses it to get the designer work item.
        /// </summary>
        [ServiceDependency(Type = typeof(IWorkItemManager))]
        public IWorkItemManager WorkItemManager
        {
            get { return m_WorkItemManager; }
            set { m_WorkItemManager = value; }
        }

        #region Construction    

        /// <summary>
        /// Konstruktor für den IrwDruckDesignerTestWorkItem
        /// </summary>
        [InjectionConstructor]
        public IrwDruckDesignerTestWorkItem()
            : base()
        {
        }
        #endregion

        #region Destruction
        /// <summary>
        /// Freigabe von Services    
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check keeps a second Dispose call from unhooking the handlers again.
            // Only a shell workspace had handlers attached, so the type test comes before
            // unhooking.
            if (disposing && !IsDisposed)
            {
                if (m_Workspace is IShellWorkspace)
                {
                    IShellWorkspace shellWorkspace = m_Workspace as IShellWorkspace;
                    shellWorkspace.ShellWorkspaceClosing -= ShellWorkspaceClosing;
                    shellWorkspace.SmartPartClosing -= ShellWorkspaceSmartPartClosing;
                }

                m_IrwDruckDesignerSmartPart = null;
                m_Workspace = null;
                m_ReportServer = null;
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Workflowfluss

        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            // Opening the designer is part of starting the run, so Run alone is enough to launch
            // it.
            RunIrwDruckDesigner();
        }

        /// <summary>Wird aufgerufen, bevor der WorkItem beendet wird.</summary>
        protected override void OnTerminated()
        {
            Tracer.Information(TraceCategories.Default, "IrwDruckDesignerWorkItem: OnTerminated");
            base.OnTerminated();
        }
        #endregion

        #region Designer

        private void RunIrwDruckDesigner()
        {
            Tracer.Information(TraceCategories.Default, "IrwDruckDesignerWorkItem: RunIrwDruckDesigner");
            // The workspace is resolved only once; later runs reuse the stored instance.
            if (m_Workspace == null)
            {
                if (Modal == false)
                {
                    // Non-modal use needs a workspace key; an empty key fails here, before
                    // Workspaces.Get is reached.
                    if (DefaultWorkspaceKey.Length == 0)
                    {
                        throw new DefaultWorkspaceKeyEmptyException("RunErstellungWorkItem");
                    }
                    m_Workspace = Workspaces.Get(DefaultWorkspaceKey);
                }
                else
                {
                    // Modal use gets a dedicated shell workspace titled "Designer". Its closing
                    // event is wired to ShellWorkspaceClosing, so closing that window terminates
                    // this work item.
                    m_Workspace = CreateSdiWorkspace();
                    (m_Workspace as IShellWorkspace).Title = "Designer";
                    (m_Workspace as IShellWorkspace).ShellWorkspaceClosed += IrwDruckDesignerTestWorkItem_ShellWorkspaceClosed;
                    (m_Workspace as IShellWorkspace).ShellWorkspaceClosing += ShellWorkspaceClosing;
                    (m_Workspace as IShellWorkspace).SmartPartClosing += ShellWorkspaceSmartPartClosing;
                }
            }
            // Reached when neither branch produced a workspace, for example when Workspaces.Get
            // finds nothing under the key.
            if (m_Workspace == null)
            {
                throw new DefaultWorkspaceKeyNotExistsException();
            }

            // The link bar is enabled only when the parent work item is an IrwDruckWorkItem. The
            // changed flag is reset before every edit.
            State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.WithLinkbar"] = Parent is IrwDruckWorkItem ? true : false;
            State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.ReportChanged"] = false;

            State["Label"] = Label;

            DoEdit();

            // CloseIRW runs only after DoEdit has run and terminated the designer.
            CloseIRW();

        }

        private void CloseIRW()
        {
            // With no open forms nothing is sent. Otherwise WM_CLOSE is posted, not sent, to the
            // first form, so the close is queued on that form's message loop rather than handled
            // inside this call.
            if (System.Windows.Forms.Application.OpenForms.Count > 0)
            {
                Windowing.PostMessage(System.Windows.Forms.Application.OpenForms[0].Handle, Windowing.Msg.WM_CLOSE, 0, 0);
            }
        }

        private void IrwDruckDesignerTestWorkItem_ShellWorkspaceClosed(object sender, WorkspaceEventArgs e)
        {
        }

        private void ShellWorkspaceSmartPartClosing(object sender, WorkspaceCancelEventArgs e)
        {
        }

        /// <summary>
        /// Closing the modal shell window ends this work item as well.
        /// </summary>
        private void ShellWorkspaceClosing(object sender, WorkspaceCancelEventArgs e)
        {
            Terminate();
        }
        #endregion

        #region Public service methods
        ///<summary>
        /// modal aufgerufener Designer
        ///</summary>
        public void DoEdit()
        {
            // designer
            var designerwi = (WorkItemBase)WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.IrwDruck.IrwDruckDesignerWorkItem");

            // The designer inherits this item's context and workspace key, so it resolves its
            // workspace the same way.
            designerwi.Context = Context;
            designerwi.DefaultWorkspaceKey = DefaultWorkspaceKey;
            var svc = (IIrwDruckDesignerWorkItem)designerwi;
            // The designer is always opened modally with a fixed label; this item's own Label
            // property is not passed on.
            svc.Modal = true;

            svc.Label = "Listbild";

            //  format - report laden 
            IXPathNavigable _navi = null;


            // Worked example: splitting on '/' gives "fibu" and "MahnPCFormularVereinfacht.rdl".
            // Application becomes "fibu", and with only two segments both BasisName and ReportName
            // become the second segment.
            string href = "fibu/MahnPCFormularVereinfacht.rdl";

            Guard.ArgumentNotNull(href, "DoEdit: no href-Node");
            var _href = MakeHref(href);
            svc.Application = _href[0];
            svc.BasisName = _href[1];
            // A third segment, when present, supplies a report name that differs from the base
            // name.
            svc.ReportName = _href.Length == 3 ? _href[2] : _href[1];

            // For a two-segment href the report server returns the navigable document. Its resolve
            // mode is set to Resolve before Report.Create builds the RDL report object from it.
            _navi = GetReport(href);
            (_navi.CreateNavigator() as XPathNavigatorEx).DocEx.ResolveMode = XmlDocumentEx.ResolveModes.Resolve;
            svc.RDLReport = Report.Create(_navi, false);

            // Designer aufrufen
            designerwi.Terminated += designerwi_Terminated;
            // Run is followed directly by Terminate; the Terminated event fires into
            // designerwi_Terminated.
            designerwi.Run();
            designerwi.Terminate();
        }

        private IXPathNavigable GetReport(string href)
        {
            IXPathNavigable _navi = null;
            string[] _href = MakeHref(href);
            // Only a two-segment href is loaded from the report server. A three-segment href
            // returns null, and any other count fails the guard.
            if (_href.Length == 2)
            {
                _navi = ReportServer.GetReportNavigable(href);
            }
            else if (_href.Length != 3)
            {
                Guard.ArgumentMatchesCondition(false, "href has to be 'appname/reportname[/iname]'");
            }
            return _navi;
        }

        private string[] MakeHref(string href = null)
        {

            // A null or empty href yields null instead of an empty array.
            if (string.IsNullOrEmpty(href))
            {
                return null;
            }

            // RemoveEmptyEntries makes leading, trailing and doubled slashes harmless, so
            // "/fibu//x.rdl/" still gives two segments.
            var _href = href.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            Guard.ArgumentMatchesCondition(_href.Length == 2 || _href.Length == 3, "href has to be 'appname/reportname[/iname]'");

            return _href;
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Subscribed in DoEdit; it performs no work when the designer ends.
        /// </summary>
        private void designerwi_Terminated(object sender, EventArgs e)
        {
        }

        #endregion

    }
}

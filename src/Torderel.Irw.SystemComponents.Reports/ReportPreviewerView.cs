using System;
using System.Windows.Forms;

using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Windows.Forms;

using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.Reports
{
    /// <summary>
    /// Sammeldruckvorschau: die Ansicht, in deren Workspace die Vorschauen aller Auswertungen eines Pakets
    /// gezeigt werden, jede auf einer Registerkarte.
    /// </summary>
    /// <remarks>
    /// The print helper (a package with more than one valid report) and the reports' diagnostics window show it
    /// and run the job into the workspace whose key <see cref="GetViewerWorkspaceKey"/> gives; the smart part
    /// manager registers that workspace with the work item the view is built in.
    /// </remarks>
    [SmartPart("Torderel.Irw.SystemComponents.Reports.ReportPreviewerView")]
    public class ReportPreviewerView : UserControlBase, IReportPreviewer
    {
        private TabWorkspace m_ViewerWorkspace;
        private bool m_NoClosebutton;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ReportPreviewerView"/>-Klasse.
        /// </summary>
        public ReportPreviewerView()
        {
            m_ViewerWorkspace = new TabWorkspace();
            // The Guid keeps the key unique when several collection previews are open.
            m_ViewerWorkspace.Name = "ReportPreviewerView_Viewer_" + Guid.NewGuid();
            m_ViewerWorkspace.Dock = DockStyle.Fill;
            Controls.Add(m_ViewerWorkspace);
            Name = "ReportPreviewerView";
            Text = "Sammeldruckvorschau";
            Dock = DockStyle.Fill;
        }

        #region IReportPreviewer Member

        /// <summary>
        /// gibt den WorkspaceKey an, in dem alles drin ist.
        /// </summary>
        public string GetViewerWorkspaceKey()
        {
            return m_ViewerWorkspace.Key;
        }

        /// <summary>
        /// wenn gesetzt, gibt es im WindowCaption keinen Schließen Button mehr
        /// </summary>
        public bool NoClosebutton
        {
            get { return m_NoClosebutton; }
            set
            {
                m_NoClosebutton = value;
                // Only a window of its own (an MDI child of the shell) has a caption of the view; a view shown
                // inside another view leaves its host's window as it is.
                Form form = ParentForm;
                if (form != null && form.IsMdiChild)
                    form.ControlBox = !value;
            }
        }

        #endregion
    }
}

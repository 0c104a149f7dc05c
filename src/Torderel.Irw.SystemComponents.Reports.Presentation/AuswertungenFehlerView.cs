/*
 * Placeholder view that, after a delay, shows a centered message saying the report cannot be
 * output. HideFehler hides the label and schedules ShowLabel ten seconds later through the PostJob
 * stored in the top-level work item's State under "Jobber". ShowLabel returns silently if the view
 * or label has been disposed by then. The label is repositioned on every resize, and the
 * background is kept white.
 */
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.Windows.Forms.ViewBinding;
using System;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    [SmartPart("Torderel.Irw.SystemComponents.Reports.AuswertungsFehlerSmartPart")]
    public partial class AuswertungenFehlerView : UserControlBase, ISmartPartInfoProvider
    {
        /// <summary>
        /// Resolved lazily in OnLoaded or in HideFehler, whichever runs first.
        /// </summary>
        private WorkItemBase m_TopLevelWorkitem = null;

        public AuswertungenFehlerView()
        {
            InitializeComponent();
            // Starts hidden; only ShowLabel makes it visible.
            m_Label.Visible = false;
        }

        #region Overrides

        protected override void OnLoaded(EventArgs e)
        {
            if (m_TopLevelWorkitem == null)
                m_TopLevelWorkitem = WorkItemBase.GetTopLevelWorkItem(WorkItem) as WorkItemBase;

            this.Dock = DockStyle.Fill;
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            Rectangle r = this.DisplayRectangle;
            // Places the label's center at mid-width and one third of the height. E.g. a 444x150
            // area gives (222, 50), and subtracting half of the 425x26 label gives (10, 37).
            Point p = new Point((r.Left + r.Right) / 2, (r.Top + r.Bottom) / 3);
            p.X -= m_Label.Width / 2;
            p.Y -= m_Label.Height / 2;
            m_Label.Location = p;
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);

            // Any other color is reset at once. That reset raises this event again, where the
            // check then stops the recursion.
            if (this.BackColor != Color.White)
                BackColor = Color.White;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                bool isDisposed = this.IsDisposed;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);

            // Set controls/variables to null to reduce Typhoon ignorance
            m_Label = null;
            m_TopLevelWorkitem = null;
        }

        #endregion

        #region Public

        public void HideFehler()
        {
            m_Label.Visible = false;

            // Also resolved here in case HideFehler runs before OnLoaded.
            if (m_TopLevelWorkitem == null && WorkItem != null)
                m_TopLevelWorkitem = WorkItemBase.GetTopLevelWorkItem(WorkItem) as WorkItemBase;

            // nach einer Zeit von 10 Sekunden den Hinweis anzeigen (wenn window noch offen ist)
            (m_TopLevelWorkitem.State["Jobber"] as PostJob).Add(new PostJob.DelegateNoParam(ShowLabel), 10 * 1000);
        }

        public void ShowLabel()
        {
            // Guards against the delayed job firing after disposal, which sets m_Label to null.
            if (m_Label == null || this.IsDisposed)
                return;
            m_Label.Visible = true;
            // Update forces an immediate repaint instead of waiting for the next paint cycle.
            m_Label.Update();
        }

        #endregion

        #region ISmartPartInfo Member

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            return infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        public event EventHandler RefreshSmartPartInfo;
        void FireRefreshSmartPartInfo()
        {
            if (RefreshSmartPartInfo != null)
                RefreshSmartPartInfo (this, EventArgs.Empty);
        }
        #endregion

    }
}

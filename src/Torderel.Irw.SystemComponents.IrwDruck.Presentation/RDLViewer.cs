/*
 * A Windows Forms control that previews a report as a sequence of EMF pages and offers paging,
 * zoom, printing, PDF output and export buttons. RenderReport subscribes to the report's events
 * and starts rendering. Each finished page arrives through RenderedReportStreamsChanged and
 * AddEMF, which move it onto the UI thread and append it to m_TempListe. The embedded
 * EMFMultiPageControl pulls pages back through QueryPageMy, which serves them from that list or,
 * once the list is null, forwards the request to the public QueryPage handler. Every state change
 * ends in UpdateUI. UpdateUI re-derives button states and pushes the current zoom back into the
 * trackbar and combo box with their own handlers detached, so syncing does not re-trigger a zoom
 * change.
 */
using System.Drawing.Imaging;
using System.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Printing;
using Torderel.Framework.EventModel;
using Torderel.Framework.Windows.Forms;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel.Skinning;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel;

using IF2 = Torderel.Irw.SystemComponents.IrwDruck.Interface;


namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
    /// <summary>
    /// Once RenderReport has been called, the control holds the report, unhooks it, cancels it and
    /// disposes it in Dispose, so callers must not dispose that report themselves.
    /// </summary>
    public class RDLViewer : UserControl
    {
        /// <summary>
        /// Skins are applied through this manager at most once, guarded by m_SkinsApplied, and
        /// released again in Dispose.
        /// </summary>
        private ISkinningManager m_SkinningManager;
        /// <summary>
        /// This only records the caller's wish. UpdateUI uses it to show either Refresh or Stop,
        /// depending on whether the report is still rendering, and shows neither when the flag is
        /// false.
        /// </summary>
        private bool m_RefreshButtonVisible;
        /// <summary>
        /// When true, PrintPage fits each page into the page bounds shrunk by twice the hard
        /// margins. Otherwise it shifts the full-size page up and left by the hard margins.
        /// </summary>
        private bool m_PrintButtonScalePrint;
        /// <summary>
        /// QueryPageMy calls this handler only while m_TempListe is null. The handler fills Stream
        /// and Count in the args, and the returned Count becomes m_PageCount.
        /// </summary>
        public EventHandler<EMFMultiPageControl.QueryPageEventArgs> QueryPage;
        /// <summary>
        /// This value is read only when there is no local page list, that is, in query mode.
        /// </summary>
        private int m_PageCount;
        private bool m_SkinsApplied;
        /// <summary>
        /// AddEMF stops accepting pages once the list holds this many, and UpdateUI then shows a
        /// status text that names the limit.
        /// </summary>
        private int MaxPageCount = 3000;
        /// <summary>
        /// -1 means no page is shown yet. The CurrentPage setter accepts -1 as the only value
        /// outside 0..PageCount-1.
        /// </summary>
        private int m_CurrentPage;
        private Report m_Report;
        /// <summary>
        /// This counts pages already sent to the printer in the current job. PrintAllEmfs resets it
        /// to 0, and PrintPage adds FromPage to it to find the next page.
        /// </summary>
        private int m_PrintPage;
        /// <summary>
        /// The trackbar runs from 10 to 200, and values above 100 map to zoom percentages
        /// non-linearly (see Trackbar_ValueChanged).
        /// </summary>
        private TrackBar m_Trackbar = new TrackBar();
        /// <summary>
        /// Falls diese Variable nicht Null ist, so wird sie für das blättern genommen.
        /// </summary>
        private EMFStreamCollection m_TempListe = new EMFStreamCollection();

        public RDLViewer()
        {
            this.InitializeComponent();
            this.m_ToolStrip.RenderMode = ToolStripRenderMode.Professional;
            this.m_ToolStrip.Renderer = new RDL.Controls.TorderelToolStripProfessionalRenderer();
            // Index 0 is "Ganze Seite". Because the designer code already wired
            // SelectedIndexChanged, this assignment runs SetZoom and puts the page control into
            // FullPage mode.
            this.m_ToolStripComboBoxZoom.SelectedIndex = 0;

            // QueryPageMy becomes the page source for the EMF control. CurrentChanged keeps
            // m_CurrentPage and the toolbar in step with scrolling inside that control.
            this.m_EMFControl.QueryPage += QueryPageMy;
            m_EMFControl.CurrentChanged += this.CurrentChanged;
            m_CurrentPage = -1;

            // The trackbar is hosted as an extra toolstrip item, so it appears after all items
            // added in InitializeComponent.
            this.m_ToolStrip.Items.Add(new ToolStripControlHost(this.m_Trackbar) { Height = 15 });
            this.m_Trackbar.Maximum = 200;
            this.m_Trackbar.Minimum = 10;
            this.m_Trackbar.SmallChange = 1;
            this.m_Trackbar.LargeChange = 10;
            // Minimum is set before Value, so the value 100 (meaning 100% zoom) is inside the
            // allowed range.
            this.m_Trackbar.Value = 100;
            this.m_Trackbar.Height = 20;
            this.m_Trackbar.AutoSize = false;
            this.m_Trackbar.TickStyle = TickStyle.None;
            // The handler is attached only after the initial values are set, so the property
            // assignments above do not call SetZoom.
            this.m_Trackbar.ValueChanged += Trackbar_ValueChanged;

            // InitializeComponent starts the EMF control in FullPage mode, so the full-page button
            // begins checked.
            this.m_ToolStripButtonGanzeSeite.Checked = this.m_EMFControl.ZoomMode == ZoomMode.FullPage;
            this.m_ToolStripButtonSeitenansicht.Checked = true;

            // Printing stays disabled until Report_RenderingComplete enables it, so a job is never
            // built from a partly rendered page list.
            this.m_ToolStripButtonPrint.Enabled = false;


        }

        public ISkinningManager SkinningManager
        {
            get
            {
                return this.m_SkinningManager;
            }
            set
            {
                this.m_SkinningManager = value;
                // ApplySkins returns early while the toolstrip has no window handle. OnLoad calls
                // it again, so a manager assigned before the control is shown still takes effect.
                this.ApplySkins();
            }
        }

        public bool PDFButtonVisible
        {
            get { return this.m_ToolStripButtonPDF.Visible; }
            set { this.m_ToolStripButtonPDF.Visible = value; }
        }

        public bool ButtonExportVisible
        {
            get { return this.toolStripSplitButtonExport.Visible; }
            set { this.toolStripSplitButtonExport.Visible = value; }
        }

        public bool ButtonOpenWithVisible
        {
            get { return this.toolStripSplitButtonOpenWith.Visible; }
            set { this.toolStripSplitButtonOpenWith.Visible = value; }
        }

        public bool CloseButtonVisible
        {
            get { return this.m_ToolStripButtonClose.Visible; }
            set { this.m_ToolStripButtonClose.Visible = value; }
        }

        public bool RefreshButtonVisible
        {
            get { return this.m_RefreshButtonVisible; }
            // UpdateUI runs at once so the Refresh/Stop pair reflects the new setting without
            // waiting for the next page or zoom change.
            set { this.m_RefreshButtonVisible = value; this.UpdateUI(); }
        }

        public bool EditButtonVisible
        {
            get { return this.m_ToolStripButtonListbildGestalten.Visible; }
            // The RDL edit button is always hidden here. Only the "Listbild gestalten" button
            // follows the value, and the getter reports that button.
            set { this.m_ToolStripButtonEditRDL.Visible = false; this.m_ToolStripButtonListbildGestalten.Visible = value; }
        }

        public bool LinksButtonsVisible
        {
            // All three left-hand buttons are set together, so reading one of them stands for the
            // group.
            get { return this.m_ToolStripButtonSeitenansicht.Visible; }
            set
            {
                this.m_ToolStripButtonWertekontrolle.Visible = value;
                this.m_ToolStripButtonSeitenansicht.Visible = value;
                this.m_ToolStripButtonListbildGestalten.Visible = value;
            }
        }

        public bool PrintButtonVisible
        {
            get { return this.m_ToolStripButtonPrint.Visible; }
            set { this.m_ToolStripButtonPrint.Visible = value; }
        }

        public bool PrintButtonScalePrint
        {
            get { return this.m_PrintButtonScalePrint; }
            set { this.m_PrintButtonScalePrint = value; }
        }

        /// <summary>
        /// These are passed straight to the EMF control. PrintPage reads the background images from
        /// there to draw watermarks under printed pages.
        /// </summary>
        public Image[] PageBackgroundImages
        {
            get { return m_EMFControl.PageBackgroundImages; }
            set { m_EMFControl.PageBackgroundImages = value; }
        }

        public Image[] PageForegroundImages
        {
            get { return m_EMFControl.PageForegroundImages; }
            set { m_EMFControl.PageForegroundImages = value; }
        }

        /// <summary>
        /// The getter reports query mode, meaning there is no local page list. Assigning the
        /// property drops the local list and starts the count at 1 until the first QueryPage answer
        /// reports the real count.
        /// </summary>
        public bool UseQuery4Pages
        {
            get { return (m_TempListe == null); }
            set
            {
                m_TempListe = null;
                m_PageCount = 1;
            }
        }

        /// <summary>
        /// This is set to true after the user confirms the print dialog, even when Print then fails
        /// and an error dialog is shown.
        /// </summary>
        public bool WasPrinted
        {
            get; set;
        }
        protected override void Dispose(bool disposing)
        {
            // Auf dieser Seite sind Ereignisse registriert die von diesem User-Control nicht wirklich entfernt gewesen sind.
            // Heißt die Einsprungadresse-Liste hatte noch einen Eintrag falls der Ereignisbehandler gefeuert hat der sich auf
            // ein nicht mehr vorhandendes Fenster bezog. Dadurch sind auf diesem Arbeitsspeicherbereich Ressourcen-Overheaps
            // entstanden die verwaisten, also keinen Besitzer mehr, haben. Heißt Housekeeping.
            if (this.m_Report != null)
            {
                // Both handlers are detached before Cancel, so any page or completion event raised
                // during cancellation no longer reaches this control.
                this.m_Report.RenderedReportStreamsChanged -= this.RenderedReportStreamsChanged;
                this.m_Report.RenderingComplete -= this.Report_RenderingComplete;
                this.m_Report.Cancel();
            }
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);

            // Skins are released from the same controls that ApplySkins skinned. ReleaseSkin skips
            // the call when no manager is set.
            this.ReleaseSkin(this);
            this.ReleaseSkin(this.m_ToolStrip);
            this.ReleaseSkin(this.m_ToolStripButtonListbildGestalten);
            this.ReleaseSkin(this.m_ToolStripButtonSeitenansicht);
            this.ReleaseSkin(this.m_ToolStripButtonWertekontrolle);
            this.ReleaseSkin(this.toolStripSplitButtonExport);
            this.ReleaseSkin(this.toolStripSplitButtonOpenWith);

            if (this.m_ToolStrip != null)
            {
                this.m_ToolStrip.Dispose();
                this.m_ToolStrip = null;
            }

            if (this.m_EMFControl != null)
            {
                // The EMF control's events are unhooked before it is disposed, so they cannot call
                // back into this control afterwards.
                this.m_EMFControl.QueryPage -= this.QueryPageMy;
                this.m_EMFControl.CurrentChanged -= this.CurrentChanged;
                this.m_EMFControl.Dispose();
                this.m_EMFControl = null;
            }

            if (this.m_Report != null)
            {
                m_Report.Dispose();
                m_Report = null;
            }
            // Disposing the collection disposes the page streams it holds. In query mode the field
            // is null and nothing is released here.
            if (m_TempListe != null)
            {
                m_TempListe.Dispose();
                m_TempListe = null;
            }
        }

        /// <summary>
        /// With a local list, the list's Count wins and the setter's value is ignored. In query
        /// mode the value stored by the setter or by the last QueryPage answer is returned.
        /// </summary>
        public int PageCount
        {
            get
            {
                if (this.m_TempListe != null)
                {
                    return this.m_TempListe.Count;
                }
                return m_PageCount;
            }
            set { m_PageCount = value; }
        }

        /// <summary>
        /// Returns null when the page number is outside the known pages or the query handler
        /// supplied no stream.
        /// </summary>
        public System.Drawing.Imaging.Metafile GetPage(int nr)
        {
            EMFStream stream = GetEMFStream(nr);
            if (stream != null)
            {
                return stream.Metafile();
            }
            return null;
        }

        /// <summary>
        /// This goes through the same QueryPageMy path as the EMF control, so printing and GetPage
        /// see exactly the pages the preview shows. Args.Stream stays null for an out-of-range
        /// number.
        /// </summary>
        public EMFStream GetEMFStream(int nr)
        {
            EMFMultiPageControl.QueryPageEventArgs args = new EMFMultiPageControl.QueryPageEventArgs();
            args.Offset = nr;
            QueryPageMy(this, args);
            return args.Stream;
        }

        /// <summary>
        /// In list mode Count is always filled, but Stream only for a valid offset. For example,
        /// with 3 pages an offset of 3 returns Count 3 and a null Stream. When there is neither a
        /// list nor a handler, the args come back unchanged.
        /// </summary>
        void QueryPageMy(object sender, EMFMultiPageControl.QueryPageEventArgs args)
        {
            if (this.m_TempListe != null)
            {
                int pageno = args.Offset;
                args.Count = this.m_TempListe.Count;
                if (pageno >= 0 && pageno < m_TempListe.Count)
                {
                    args.Stream = this.m_TempListe[pageno];
                }
            }
            else if (this.QueryPage != null)
            {
                this.QueryPage(this, args);
                this.m_PageCount = args.Count;
            }
        }

        private void ApplySkin(object ctrl)
        {
            if (ctrl != null && this.SkinningManager != null)
            {
                this.SkinningManager.ApplySkin(ctrl);
            }
        }

        /// <summary>
        /// The three early exits leave m_SkinsApplied false, so a later call retries. Only a full
        /// pass sets the flag.
        /// </summary>
        private void ApplySkins()
        {
            if (this.m_SkinsApplied)
            {
                // all skins has been already applied. No need to reapply this.
                return;
            }

            if (!this.m_ToolStrip.IsHandleCreated)
            {
                return;
            }

            if (this.SkinningManager == null)
            {
                return;
            }

            this.ApplySkin(this);
            this.ApplySkin(this.m_ToolStrip);
            this.ApplySkin(this.m_ToolStripButtonListbildGestalten);
            this.ApplySkin(this.m_ToolStripButtonSeitenansicht);
            this.ApplySkin(this.m_ToolStripButtonWertekontrolle);
            this.ApplySkin(this.toolStripSplitButtonOpenWith);
            this.ApplySkin(this.toolStripSplitButtonExport);

            this.m_SkinsApplied = true;
        }

        private void ReleaseSkin(object ctrl)
        {
            if (ctrl != null && this.SkinningManager != null)
            {
                this.SkinningManager.ReleaseSkin(ctrl);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.Refresh(); // damit wird auch im file-modus alles angezeigt
            m_ToolStrip.Focus();
            m_EMFControl.Focus();

            // Load comes after the control's handle exists, which lets a skin request that was
            // deferred in the SkinningManager setter complete here.
            this.ApplySkins();
        }

        private void Erster_Click(object sender, EventArgs e)
        {
            this.CurrentPage = 0;
        }
        private void Prev_Click(object sender, EventArgs e)
        {
            // UpdateUI enables Prev only when m_CurrentPage > 0, so this decrement normally lands
            // on a real page rather than on the -1 "empty" marker.
            this.CurrentPage--;
        }

        private void Next_Click(object sender, EventArgs e)
        {
            this.CurrentPage++;
        }
        private void Letzter_Click(object sender, EventArgs e)
        {
            // With no pages, PageCount - 1 is -1, which the CurrentPage setter treats as "no
            // entries".
            this.CurrentPage = PageCount - 1;
        }

        /// <summary>
        /// Up to 100 the value is the percentage. Above 100 each step adds 4 percent, so 150 gives
        /// (50*4)+100 = 300% and 200 gives 500%.
        /// </summary>
        private void Trackbar_ValueChanged(object sender, EventArgs e)
        {
            if (this.m_Trackbar.Value <= 100)
            {
                this.SetZoom(this.m_Trackbar.Value.ToString());
            }
            else
            {
                this.SetZoom(((this.m_Trackbar.Value - 100) * 4 + 100).ToString());
            }
        }

        /// <summary>
        /// This is the inverse of the trackbar mapping and uses integer division. A 300% zoom gives
        /// (200/4)+100 = 150, while 110% gives 102 and reads back as 108%, so the trackbar position
        /// is approximate above 100.
        /// </summary>
        private void SetZoomTrackbar(int zoom)
        {
            int val = zoom;
            if (zoom > 100)
            {
                val = ((zoom - 100) / 4) + 100;
            }
            // The trackbar only follows the zoom here, so its ValueChanged must not set the zoom again.
            this.m_Trackbar.ValueChanged -= Trackbar_ValueChanged;
            try
            {
                this.SetTrackbar(val);
            }
            finally
            {
                this.m_Trackbar.ValueChanged += Trackbar_ValueChanged;
            }

        }
        /// <summary>
        /// Out-of-range values are clamped, so a zoom of 5% puts the trackbar at 10. Value is
        /// assigned only when it changes, so ValueChanged is not raised needlessly.
        /// </summary>
        private void SetTrackbar(int val)
        {
            if (val < this.m_Trackbar.Minimum)
            {
                val = this.m_Trackbar.Minimum;
            }
            if (val > this.m_Trackbar.Maximum)
            {
                val = this.m_Trackbar.Maximum;
            }
            if (this.m_Trackbar.Value != val)
            {
                this.m_Trackbar.Value = val;
            }
        }

        /// <summary>
        /// In query mode this returns null.
        /// </summary>
        public RDL.EMFStreamCollection EMFs
        {
            get { return this.m_TempListe; }
        }

        /// <summary>
        /// Values 0..PageCount-1 are stored and pushed to the EMF control, and -1 resets to "no
        /// page" without touching the control. Anything else, such as 7 when PageCount is 5, is
        /// ignored. Assigning the current value does nothing, which keeps echoes from
        /// CurrentChanged from pushing again.
        /// </summary>
        public int CurrentPage
        {
            get { return this.m_CurrentPage; }
            set
            {
                if (value != this.m_CurrentPage)
                {
                    if (value >= 0 && value < PageCount)
                    {
                        this.m_CurrentPage = value;
                        m_EMFControl.CurrentPage = this.m_CurrentPage;
                    }
                    else
                    {
                        if (value == -1)
                        {
                            //Noch keine Einträge
                            this.m_CurrentPage = -1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disposes all page streams and, in list mode only, starts a new empty list. It then
        /// clears the page control, so a new rendering begins on page 0.
        /// </summary>
        public void ClearEMFs()
        {
            this.m_CurrentPage = -1;
            if (this.m_TempListe != null)
            {
                this.m_TempListe.Dispose();
                this.m_TempListe = new EMFStreamCollection();
            }
            m_EMFControl.Clear();

        }

        delegate void AddEmfD(EMFStream emf);
        /// <summary>
        /// Render events may arrive on a worker thread. Invoke re-runs this method on the UI thread
        /// and blocks the caller until the page has been added.
        /// </summary>
        public void AddEMF(EMFStream emf)
        {
            if (emf == null)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.Invoke(new AddEmfD(this.AddEMF), new object[] { emf });
                return;
            }
            // Pages beyond the limit are silently dropped and are not disposed here.
            if (EMFs.Count >= MaxPageCount)
            {
                return; // Schwellwert erreicht, also nicht weiter aufbereiten.
            }
            // Rewinding the stream lets the page control and the printer read each page from its
            // start.
            emf.Position = 0;

            this.EMFs.Add(emf);
            // The first page selects page 0 and triggers a full update. Later pages only refresh
            // the control's page list, so the user's current position is kept.
            if (EMFs.Count == 1)
            {
                this.CurrentPage = 0;
                m_EMFControl.Update();
            }
            else
            {
                m_EMFControl.UpdateListe();
            }
            this.UpdateUI();
        }

        /// <summary>
        /// Accepts the same texts as the zoom combo box: "Ganze Seite", "Seitenbreite", or a number
        /// with or without "%".
        /// </summary>
        public void SetPreviewZoom(string s)
        {
            this.SetZoom(s);
        }


        /// <summary>
        /// The parts that depend on the report are skipped while no report has been rendered.
        /// Paging buttons follow m_CurrentPage: with 3 pages on page 0, Prev and First are off and
        /// Next and Last are on, and with 1 page all four are off.
        /// </summary>
        private void UpdateUI()
        {
            if (this.m_Report != null)
            {
                this.m_ToolStripButtonStop.Visible = this.m_RefreshButtonVisible && this.m_Report.IsRendering;
                this.m_ToolStripButtonRefresh.Visible = this.m_RefreshButtonVisible && !this.m_Report.IsRendering;

                this.m_ToolStripButtonPDF.Enabled = (!this.m_Report.IsRendering);

                // The limit message replaces the rendering text. Because MaxPageCount is the cap
                // in AddEMF, the list can reach it but not exceed it.
                if (this.PageCount >= MaxPageCount)
                {
                    m_ToolStripStatusLabelOp.Text = "Die Aufbereitung wurde nach " + MaxPageCount + " Seiten beendet";
                }
                else
                {
                    this.m_ToolStripStatusLabelOp.Text = (this.m_Report.IsRendering) ?
                        "Die Daten werden zur Anzeige aufbereitet" : "";
                }
            }
            this.m_ToolStripButtonPrev.Enabled = (m_CurrentPage > 0);
            this.m_ToolStripButtonNext.Enabled = (m_CurrentPage < PageCount - 1);
            this.m_ToolStripButtonErster.Enabled = (this.PageCount > 1 && this.m_ToolStripButtonPrev.Enabled);
            this.m_toolStripButtonLetzter.Enabled = (this.PageCount > 1 && this.m_ToolStripButtonNext.Enabled);
            if (this.PageCount > 0)
            {
                // The status shows 1-based numbers, so m_CurrentPage 0 of 5 reads "Seite 1 von 5
                // Seiten".
                this.m_ToolStripStatusLabel.Text = string.Format("Seite {0} von {1} Seiten",
                    m_CurrentPage + 1, PageCount);
            }
            else
            {
                this.m_ToolStripStatusLabel.Text = "";
            }
            this.m_ToolStripButtonGanzeSeite.Checked = this.m_EMFControl.ZoomMode == ZoomMode.FullPage;


            // In percent mode the actual zoom is shown in both controls. A Zoom of 1.37 moves the
            // trackbar to (37/4)+100 = 109 and shows "137%" in place of the selected combo entry.
            // PageWidth mode leaves both controls unchanged.
            if (this.m_EMFControl.ZoomMode == ZoomMode.Percent)
            {
                this.SetZoomTrackbar((int)Math.Round(this.m_EMFControl.Zoom * 100));
                string t = String.Format("{0:###}%", this.m_EMFControl.Zoom * 100);
                this.SetTempItem(t);
            }
            else if (this.m_EMFControl.ZoomMode == ZoomMode.FullPage)
            {
                this.RemoveTempItem();
                // Index 0 is "Ganze Seite", and it is set after RemoveTempItem has restored the
                // original entries.
                this.m_ToolStripComboBoxZoom.SelectedIndex = 0;
            }


        }
        /// <summary>
        /// This swaps the selected combo entry for a wrapper that displays t and keeps the original
        /// entry. A wrapper that is already selected keeps its first original, so repeated zoom
        /// steps never nest wrappers. With no selection nothing changes. The handler is detached so
        /// the swap does not call SetZoom.
        /// </summary>
        private void SetTempItem(string t)
        {
            this.m_ToolStripComboBoxZoom.SelectedIndexChanged -= this.ToolStripComboBoxZoom_SelectedIndexChanged;
            this.m_ToolStripComboBoxZoom.SelectedIndexChanged -= this.ToolStripComboBoxZoom_SelectedIndexChanged;
            try
            {
                if (this.m_ToolStripComboBoxZoom.SelectedIndex < 0)
                {
                    return;
                }
                object o = this.m_ToolStripComboBoxZoom.SelectedItem;
                if (o == null)
                {
                    return;
                }
                if (o is tempitem4combobox)
                {
                    this.m_ToolStripComboBoxZoom.Items[this.m_ToolStripComboBoxZoom.SelectedIndex] = new tempitem4combobox { newval = t, orgval = ((tempitem4combobox)this.m_ToolStripComboBoxZoom.SelectedItem).orgval };
                }
                else
                {
                    this.m_ToolStripComboBoxZoom.Items[this.m_ToolStripComboBoxZoom.SelectedIndex] = new tempitem4combobox { newval = t, orgval = o };
                }
            }
            finally
            {
                this.m_ToolStripComboBoxZoom.SelectedIndexChanged += this.ToolStripComboBoxZoom_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// Opening the list restores the original texts, so the user chooses from the real zoom
        /// presets and not from the temporary display.
        /// </summary>
        void ToolStripComboBoxZoom_DropDown(object sender, EventArgs e)
        {
            this.RemoveTempItem();
        }

        class tempitem4combobox
        {
            internal object orgval { get; set; }
            internal string newval { get; set; }

            public override string ToString()
            {
                return this.newval;
            }
        }

        /// <summary>
        /// Every wrapper in the list is turned back into its original entry, with
        /// SelectedIndexChanged detached so the restore does not change the zoom.
        /// </summary>
        private void RemoveTempItem()
        {
            this.m_ToolStripComboBoxZoom.SelectedIndexChanged -= this.ToolStripComboBoxZoom_SelectedIndexChanged;
            this.m_ToolStripComboBoxZoom.SelectedIndexChanged -= this.ToolStripComboBoxZoom_SelectedIndexChanged;
            try
            {
                for (int i = 0; i < this.m_ToolStripComboBoxZoom.Items.Count; i++)
                {
                    object o = this.m_ToolStripComboBoxZoom.Items[i];
                    if (o is tempitem4combobox)
                    {
                        this.m_ToolStripComboBoxZoom.Items[i] = ((tempitem4combobox)o).orgval;
                        this.m_ToolStripComboBoxZoom.Items[i] = ((tempitem4combobox)o).orgval;
                        this.m_ToolStripComboBoxZoom.Items[i] = ((tempitem4combobox)o).orgval;
                    }
                }
            }
            finally
            {
                this.m_ToolStripComboBoxZoom.SelectedIndexChanged += this.ToolStripComboBoxZoom_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// Originals are restored first, so Text reads the preset the user picked, for example
        /// "150%", and not a temporary zoom text.
        /// </summary>
        private void ToolStripComboBoxZoom_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.RemoveTempItem();
            if (this.m_ToolStripComboBoxZoom.SelectedItem is tempitem4combobox)
            {
                return;
            }
            string s = this.m_ToolStripComboBoxZoom.Text;
            this.SetZoom(s);
        }

        /// <summary>
        /// The trim removes spaces and percent signs from both ends, so "150%" becomes 150 and a
        /// Zoom of 1.5. The mode names are compared case-insensitively. Text that is not a number
        /// leaves the zoom unchanged, but UpdateUI still runs.
        /// </summary>
        private void SetZoom(string s)
        {
            s = s.Trim(new char[] { ' ', '%' });
            if (string.Compare(s, "ganze seite", true) == 0)
            {
                m_EMFControl.ZoomMode = ZoomMode.FullPage;
            }
            else if (string.Compare(s, "seitenbreite", true) == 0)
            {
                m_EMFControl.ZoomMode = ZoomMode.PageWidth;
            }
            else
            {
                int val = 100;
                if (int.TryParse(s, out val))
                {
                    m_EMFControl.ZoomMode = ZoomMode.Percent;
                    m_EMFControl.Zoom = val / 100f;
                }
            }
            this.UpdateUI();
        }

        /// <summary>
        /// Unsubscribing before subscribing keeps a report that is rendered again from receiving
        /// each event twice.
        /// </summary>
        public void RenderReport(Report report)
        {
            Guard.ArgumentNotNull(report, "report");
            this.m_Report = report;
            try
            {
                this.ClearEMFs();
                this.m_Report.RenderedReportStreamsChanged -= this.RenderedReportStreamsChanged;
                this.m_Report.RenderedReportStreamsChanged += this.RenderedReportStreamsChanged;
                this.m_Report.RenderingComplete -= this.Report_RenderingComplete;
                this.m_Report.RenderingComplete += this.Report_RenderingComplete;
                this.m_ToolStripStatusLabel.Text = "Die Daten werden zur Anzeige aufbereitet, bitte warten.";
                // Pages rendered in EMF form arrive one by one through
                // RenderedReportStreamsChanged. Completion is signalled by RenderingComplete.
                this.m_Report.Render(Report.ImageType.Emf | Report.ImageType.CachedEmf);
                this.m_EMFControl.PageBackgroundImages = this.m_Report.GetPageBackgroundImagesOffset();
            }
            catch (Exception exc)
            {
                this.m_ToolStripStatusLabel.Text = "Fehler";
                Helper.TraceException(ReportsOpcodes.PresentationErrors, exc);
                throw;
            }
        }



        /// <summary>
        /// Completion may be raised off the UI thread, so the method re-enters itself through
        /// Invoke. The final refresh, the error dialog and enabling Print then all run on the UI
        /// thread.
        /// </summary>
        private void Report_RenderingComplete(object sender, RenderingCompleteEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Report.RenderingCompleteEventHandler(this.Report_RenderingComplete), new object[] { sender, e });
            }
            else
            {
                this.m_EMFControl.UpdateListe();
                this.UpdateUI();
                if (e.ReportException != null)
                {
                    // A rendering error is shown but does not keep Print disabled, so the pages
                    // that were rendered can still be printed.
                    ExceptionInfoDialog.Show(null, "Fehler im RDL-Report", null, e.ReportException);

                }
                m_ToolStripButtonPrint.Enabled = true;
            }
        }

        /// <summary>
        /// The sender is the rendered page itself. A sender of any other type becomes null, which
        /// AddEMF ignores.
        /// </summary>
        private void RenderedReportStreamsChanged(object sender, EventArgs e)
        {
            this.AddEMF(sender as EMFStream);
        }

        [EventPublication("IRWDRuckRefresh", PublicationScope.WorkItem)]
        public event EventHandler OnRefreshClick;

        private void m_ToolStripButtonRefresh_Click(object sender, EventArgs e)
        {

            if (this.OnRefreshClick != null)
            {
                this.OnRefreshClick(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// The same report is rendered again as a PDF into the chosen file. UpdateUI then disables
        /// the PDF button while IsRendering is true. Cancelling the dialog does nothing.
        /// </summary>
        private void m_ToolStripButtonPDF_Click(object sender, EventArgs e)
        {
            // Ausdruck des RDL-Berichts in eine PDF-Datei
            SaveFileDialog sf = new SaveFileDialog();
            if (sf.ShowDialog(this) == DialogResult.OK)
            {
                this.m_Report.Filename = sf.FileName;
                this.m_Report.Render(Report.ImageType.Pdf);
                this.UpdateUI();
            }
        }
        private void m_ToolStripButtonStop_Click(object sender, EventArgs e)
        {
            this.m_Report.Cancel();
            this.UpdateUI();
        }

        /// <summary>
        /// This is raised by both the Close button and "Zurück zur Liste". Exceptions from its
        /// handlers are traced and shown in a dialog rather than passed on.
        /// </summary>
        public event EventHandler CloseEvent;

        private void m_ToolStripButtonClose_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.CloseEvent != null)
                {
                    this.CloseEvent(this, e);
                }
            }
            catch (Exception exc)
            {
                Helper.TraceException(ReportsOpcodes.WorkflowErrors, exc);
                ExceptionInfoDialog.Show(this, "Fehler im RDL-Report", null, exc);
            }
        }

        /// <summary>
        /// The full-page button has CheckOnClick, so Checked has already flipped when this runs:
        /// checked gives FullPage, and unchecked gives PageWidth.
        /// </summary>
        private void m_ToolStripButtonZweiSeiten_Click(object sender, EventArgs e)
        {
            this.m_EMFControl.ZoomMode = this.m_ToolStripButtonGanzeSeite.Checked ? ZoomMode.FullPage : ZoomMode.PageWidth;
            this.UpdateUI();
        }

        private void CurrentChanged(object sender, EventArgs e)
        {
            this.CurrentPage = this.m_EMFControl.CurrentPage;
            this.UpdateUI();
        }

        /// <summary>
        /// Only Ctrl without other modifiers zooms. The trackbar moves by 5 with its handler
        /// attached, so from 100 one notch up gives 105, and the zoom becomes (5*4)+100 = 120%.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (Control.ModifierKeys == Keys.Control)
            {
                this.SetTrackbar(this.m_Trackbar.Value + (e.Delta > 0 ? 5 : -5));
                return;
            }

            base.OnMouseWheel(e);
        }

        public event EventHandler OnReportChanged;

        /// <summary>
        /// This is raised by both the RDL edit button and the "Listbild gestalten" button. Handler
        /// exceptions are traced and shown in a dialog.
        /// </summary>
        public event EventHandler DoEditEvent;
        private void FireDoEditEvent()
        {
            try
            {
                if (this.DoEditEvent != null)
                {
                    this.DoEditEvent(this, EventArgs.Empty);
                }
            }
            catch (Exception exc)
            {
                Helper.TraceException(ReportsOpcodes.WorkflowErrors, exc);
                ExceptionInfoDialog.Show(this, "Fehler im RDL-Report", null, exc);
            }
        }

        private void m_ToolStripButtonEditRDL_Click(object sender, EventArgs e)
        {
            this.FireDoEditEvent();
        }

        private void m_ToolStripButtonListbildGestalten_Click(object sender, EventArgs e)
        {
            this.FireDoEditEvent();
        }

        private void m_ToolStripButtonSeitenansicht_Click(object sender, EventArgs e)
        {
            // The button has CheckOnClick, so a second click would uncheck it. Setting Checked
            // here keeps the page view marked as active.
            this.m_ToolStripButtonSeitenansicht.Checked = true;
        }

        private void m_ToolStripButtonWertekontrolle_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.CloseEvent != null)
                {
                    this.CloseEvent(this, e);
                }
            }
            catch (Exception exc)
            {
                Helper.TraceException(ReportsOpcodes.WorkflowErrors, exc);
                ExceptionInfoDialog.Show(this, "Fehler im RDL-Report", null, exc);
            }

        }

        /// <summary>
        /// Failures while building the print job, including a missing default printer, end in a
        /// dialog rather than an unhandled exception.
        /// </summary>
        private void m_ToolStripButtonPrint_Click(object sender, EventArgs e)
        {
            try
            {
                this.PrintAllEmfs();
            }
            catch (Exception exc)
            {
                Helper.TraceException(ReportsOpcodes.WorkflowErrors, exc);
                ExceptionInfoDialog.Show(this, "Fehler im RDL-Report", null, exc);
            }
        }

        public IF2.MarginsF PrintMargin
        {
            get
            {
                return this.m_EMFControl.PrintMargin;
            }
            set
            {
                this.m_EMFControl.PrintMargin = value;
            }
        }

        /// <summary>
        /// An empty value or "Standarddrucker" keeps the system default printer.
        /// </summary>
        public string PrinterName { get; set; }

        /// <summary>
        /// This needs at least one page, and m_Report must be set because paper size and
        /// orientation come from the report's page settings. The dialog offers pages 1..PageCount.
        /// The PrintPage handler is attached only for this job, and the document is disposed in
        /// every case.
        /// </summary>
        public void PrintAllEmfs()
        {
            if (PageCount > 0)
            {
                PrintDocument document = new PrintDocument();
                try
                {
                    if (!document.PrinterSettings.IsValid)
                    {
                        throw new ApplicationException("Error: cannot find the default printer.");
                    }
                    PrintDialog printDialog = new PrintDialog { AllowSomePages = true };
                    document.PrinterSettings.FromPage = document.PrinterSettings.MinimumPage = 1;
                    document.PrinterSettings.ToPage = document.PrinterSettings.MaximumPage = PageCount;
                    document.DefaultPageSettings.PaperSize = m_Report.PageSettings.PaperSize;
                    document.DefaultPageSettings.Landscape = m_Report.PageSettings.Landscape;
                    if (!string.IsNullOrEmpty(PrinterName) && PrinterName != "Standarddrucker")
                    {
                        document.PrinterSettings.PrinterName = PrinterName;
                    }
                    // The page margins are zeroed. PrintPage positions each page itself from the
                    // page bounds, the hard margins and PrintMargin.
                    document.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
                    m_PrintPage = 0;
                    printDialog.Document = document;
                    printDialog.AllowPrintToFile = true;
                    if (printDialog.ShowDialog() == DialogResult.OK)
                    {
                        // The dialog's settings replace the document's, so PrintPage reads the
                        // user's chosen FromPage/ToPage range.
                        document.PrinterSettings = printDialog.PrinterSettings;
                        document.PrintPage += this.PrintPage;
                        try
                        {
                            document.Print();
                        }
                        catch (Win32Exception ex)
                        {
                            // Every Win32 print error is traced. The dialog is suppressed only for
                            // printers whose name starts with the prefix checked here and only for
                            // that one native error code.
                            Helper.TraceException(ReportsOpcodes.PresentationErrors, ex);
                            // sonderbehandlung: Abbruch bei SDPF ignorieren
                            if (!document.PrinterSettings.PrinterName.ToLower().StartsWith("skypdf") || ex.NativeErrorCode != 288) // http://html.developpez.com/faq/?page=Vista-Seven#VISTA_XP_PAS_DE_CREATION_PDF
                            {
                                ExceptionInfoDialog.Show(this, "Fehler beim Druck", null, ex);
                            }
                        }
                        catch (Exception exc)
                        {
                            Helper.TraceException(ReportsOpcodes.PresentationErrors, exc);
                            ExceptionInfoDialog.Show(this, "Fehler beim Druck", null, exc);
                        }
                        document.PrintPage -= PrintPage;
                        // This is set even if Print failed and was reported above.
                        this.WasPrinted = true;
                    }
                }
                finally
                {
                    document.Dispose();
                }
            }
        }

        /// <summary>
        /// m_PrintPage plus FromPage gives the next page. For FromPage 2 and ToPage 4, the calls
        /// print indexes 1, 2 and 3, and after the third, 3+2 &lt;= 4 fails, so HasMorePages is
        /// false.
        /// </summary>
        private void PrintPage(object sender, PrintPageEventArgs ev)
        {
            PrintDocument document = (PrintDocument)sender;
            if (m_PrintPage + document.PrinterSettings.FromPage <= document.PrinterSettings.ToPage)
            {
                EMFStream emfStream = this.GetEMFStream((m_PrintPage + (document.PrinterSettings.FromPage - 1)));
                Metafile metafile = emfStream.Metafile();
                RectangleF pageRect;
                if (PrintButtonScalePrint)
                {
                    Rectangle bounds = ev.PageBounds;
                    pageRect = new RectangleF(bounds.Left, ev.PageBounds.Top, ev.PageBounds.Width - 2 * ev.PageSettings.HardMarginX, ev.PageBounds.Height - 2 * ev.PageSettings.HardMarginY);
                }
                else
                {
                    Rectangle bounds = ev.PageBounds;
                    pageRect = new RectangleF(bounds.Left - (int)ev.PageSettings.HardMarginX, ev.PageBounds.Top - (int)ev.PageSettings.HardMarginY, ev.PageBounds.Width, ev.PageBounds.Height);
                }

                // PrintMargin values are divided by 0.254 before use, so a Left of 10 shifts the
                // page right by about 39.4 units and narrows it by the same amount, plus the Right
                // term.
                pageRect.X += PrintMargin.Left / 0.254f;
                pageRect.Y += PrintMargin.Top / 0.254f;
                pageRect.Width += (-PrintMargin.Left + PrintMargin.Right) / 0.254f;
                pageRect.Height += (-PrintMargin.Top + PrintMargin.Bottom) / 0.254f;

                if (m_EMFControl.PageBackgroundImages != null && m_EMFControl.PageBackgroundImages.Length > 0)
                {
                    // The image index is PageNumber-1 clamped to the array. With 3 images, page 5
                    // uses image index 2 and page 0 uses index 0.
                    int imgi = Math.Min(m_EMFControl.PageBackgroundImages.Length - 1, emfStream.PageNumber - 1);
                    if (imgi < 0) imgi = 0;
                    Image img = null;
                    // A single image is drawn only on page number 0 or 1. With several images,
                    // every page gets one and the last image repeats.
                    if (m_EMFControl.PageBackgroundImages.Length == 1)
                    {
                        //Wasserzeichen für die erste Spalte erstmal der Einfachheit hiermit
                        if (emfStream.PageNumber == 0 || emfStream.PageNumber == 1)
                        {
                            img = m_EMFControl.PageBackgroundImages[imgi];
                        }
                    }
                    else
                    {
                        // bei mehr als einem Wasserzeichenbild auch für Sonderseite ("PageNumber == 0" bei "total abgeschaltetem Paging")
                        img = m_EMFControl.PageBackgroundImages[imgi];
                    }
                    if (img != null)
                    {
                        ev.Graphics.DrawImage(img, pageRect);
                    }
                }

                // The page is drawn after the background image, so the watermark lies underneath
                // the report content.
                ev.Graphics.DrawImage(metafile, pageRect);
                m_PrintPage++;
            }
            ev.HasMorePages = m_PrintPage + document.PrinterSettings.FromPage <= document.PrinterSettings.ToPage;

        }

        #region Ereignis für Exportieren und Öffnen mit .....

        //sagt dem Startcode, was zu tun ist
        public event EventHandler<DataEventArgs<string>> GiveOutEvent;

        //event: Export oder Weitergabe wurde stattgefunden
        private void toolStripExportPassTo_Click(object sender, EventArgs e)
        {
            string exportbutton;

            // The "Öffnen mit" split button itself is wired to this handler too. Its sender is not
            // a menu item, so clicking its main part raises nothing.
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                exportbutton = this.GetActionConstantToolStripMenu(item);
                if (this.GiveOutEvent != null)
                {
                    GiveOutEvent(sender, new DataEventArgs<string>(exportbutton));
                }
            }
        }

        /// <summary>
        /// Cast throws an InvalidCastException if the drop-down ever holds an item that is not a
        /// ToolStripMenuItem, such as a separator.
        /// </summary>
        public List<ToolStripMenuItem> GetChildrenExportButton()
        {
            return toolStripSplitButtonExport.DropDownItems.Cast<ToolStripMenuItem>().ToList<ToolStripMenuItem>();
        }

        public List<ToolStripMenuItem> GetChildrenOpenWithButton()
        {
            return toolStripSplitButtonOpenWith.DropDownItems.Cast<ToolStripMenuItem>().ToList<ToolStripMenuItem>();
        }

        /// <summary>
        /// Maps a menu item's Name to the action string sent with GiveOutEvent. A name not listed
        /// yields an empty string.
        /// </summary>
        public string GetActionConstantToolStripMenu(ToolStripMenuItem item)
        {
            string exportbutton = "";

            switch (item.Name)
            {
                case "mToolStripRTF":
                    exportbutton = "Torderel.Irw.Common.Report.ExportRTF";
                    break;
                case "mToolStripExcelExport":
                    exportbutton = "Torderel.Irw.Common.Report.ExportExcel";
                    break;
                case "mToolStripASCII":
                    exportbutton = "Torderel.Irw.Common.Report.ExportASCII";
                    break;
                case "mToolStripPDF":
                    exportbutton = "Torderel.Irw.Common.Report.ExportPDF";
                    break;
                case "mToolStripDokuManagement":
                    exportbutton = "Torderel.Irw.Common.Report.ExportDokOrg";
                    break;
                case "mToolStripAusgabekorb":
                    exportbutton = "Torderel.Irw.Common.Report.ExportAusgabekorb";
                    break;
                case "mToolStripAuswertungspakete":
                    exportbutton = "Torderel.Irw.Common.Report.ExportPDFOnline";
                    break;
                case "mToolStripEmail":
                    exportbutton = "Torderel.Irw.Common.Report.Email";
                    break;
                case "mToolStripWord":
                    exportbutton = "Torderel.Irw.Common.Report.PassToWord";
                    break;
                case "mToolStripExcel":
                    exportbutton = "Torderel.Irw.Common.Report.PassToExcel";
                    break;
            }

            return exportbutton;
        }

        #endregion

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Dispose checks this for null before disposing it.
        /// </summary>
        private IContainer components = null;
        private ToolStrip m_ToolStrip;
        private StatusStrip m_StatusStrip;
        private ToolStripButton m_ToolStripButtonErster;
        private ToolStripButton m_ToolStripButtonPrev;
        private ToolStripButton m_ToolStripButtonNext;
        private ToolStripButton m_toolStripButtonLetzter;
        private EMFMultiPageControl m_EMFControl;
        private ToolStripComboBox m_ToolStripComboBoxZoom;
        private ToolStripStatusLabel m_ToolStripStatusLabel;
        private ToolStripButton m_ToolStripButtonRefresh;
        private ToolStripButton m_ToolStripButtonPDF;
        private ToolStripStatusLabel m_ToolStripStatusLabelOp;
        private ToolStripButton m_ToolStripButtonStop;
        private ToolStripButton m_ToolStripButtonClose;
        private ToolStripButton m_ToolStripButtonGanzeSeite;
        private ToolStripButton m_ToolStripButtonEditRDL;
        private ToolStripButton m_ToolStripButtonWertekontrolle;
        private ToolStripButton m_ToolStripButtonSeitenansicht;
        private ToolStripButton m_ToolStripButtonListbildGestalten;
        private ToolStripButton m_ToolStripButtonPrint;
        private ToolStripSplitButton toolStripSplitButtonExport;
        private ToolStripSplitButton toolStripSplitButtonOpenWith;
        private ToolStripMenuItem mToolStripWord;
        private ToolStripMenuItem mToolStripRTF;
        private ToolStripMenuItem mToolStripExcelExport;
        private ToolStripMenuItem mToolStripASCII;
        private ToolStripMenuItem mToolStripPDF;
        private ToolStripMenuItem mToolStripDokuManagement;
        private ToolStripMenuItem mToolStripAusgabekorb;
        private ToolStripMenuItem mToolStripAuswertungspakete;
        private ToolStripMenuItem mToolStripEmail;
        private ToolStripMenuItem mToolStripExcel;

        /// <summary>
        /// Combo entry order matters: index 0 must stay "Ganze Seite" for the constructor and
        /// UpdateUI. SelectedIndexChanged is wired here, so later SelectedIndex assignments reach
        /// SetZoom unless the handler is detached.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RDLViewer));
            this.m_ToolStrip = new ToolStrip();
            this.m_ToolStripButtonErster = new ToolStripButton();
            this.m_ToolStripButtonPrev = new ToolStripButton();
            this.m_ToolStripButtonNext = new ToolStripButton();
            this.m_toolStripButtonLetzter = new ToolStripButton();
            this.m_ToolStripComboBoxZoom = new ToolStripComboBox();
            this.m_ToolStripButtonRefresh = new ToolStripButton();
            this.m_ToolStripButtonStop = new ToolStripButton();
            this.toolStripSplitButtonExport = new ToolStripSplitButton();
            this.mToolStripRTF = new ToolStripMenuItem();
            this.mToolStripExcelExport = new ToolStripMenuItem();
            this.mToolStripASCII = new ToolStripMenuItem();
            this.mToolStripPDF = new ToolStripMenuItem();
            this.mToolStripDokuManagement = new ToolStripMenuItem();
            this.mToolStripAusgabekorb = new ToolStripMenuItem();
            this.mToolStripAuswertungspakete = new ToolStripMenuItem();
            this.mToolStripEmail = new ToolStripMenuItem();
            this.toolStripSplitButtonOpenWith = new ToolStripSplitButton();
            this.mToolStripWord = new ToolStripMenuItem();
            this.mToolStripExcel = new ToolStripMenuItem();
            this.m_ToolStripButtonPDF = new ToolStripButton();
            this.m_ToolStripButtonClose = new ToolStripButton();
            this.m_ToolStripButtonGanzeSeite = new ToolStripButton();
            this.m_ToolStripButtonEditRDL = new ToolStripButton();
            this.m_ToolStripButtonPrint = new ToolStripButton();
            this.m_ToolStripButtonListbildGestalten = new ToolStripButton();
            this.m_ToolStripButtonSeitenansicht = new ToolStripButton();
            this.m_ToolStripButtonWertekontrolle = new ToolStripButton();
            this.m_StatusStrip = new StatusStrip();
            this.m_ToolStripStatusLabel = new ToolStripStatusLabel();
            this.m_ToolStripStatusLabelOp = new ToolStripStatusLabel();
            this.m_EMFControl = new EMFMultiPageControl();
            this.m_ToolStrip.SuspendLayout();
            this.m_StatusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ToolStrip
            // 
            this.m_ToolStrip.AutoSize = false;
            this.m_ToolStrip.CanOverflow = false;
            this.m_ToolStrip.GripMargin = new Padding(0);
            this.m_ToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.m_ToolStrip.Items.AddRange(new ToolStripItem[] {
                this.m_ToolStripButtonErster,
                this.m_ToolStripButtonPrev,
                this.m_ToolStripButtonNext,
                this.m_toolStripButtonLetzter,
                this.m_ToolStripComboBoxZoom,
                this.m_ToolStripButtonRefresh,
                this.m_ToolStripButtonStop,
                this.toolStripSplitButtonExport,
                this.toolStripSplitButtonOpenWith,
                this.m_ToolStripButtonPDF,
                this.m_ToolStripButtonClose,
                this.m_ToolStripButtonGanzeSeite,
                this.m_ToolStripButtonEditRDL,
                this.m_ToolStripButtonPrint,
                this.m_ToolStripButtonListbildGestalten,
                this.m_ToolStripButtonSeitenansicht,
                this.m_ToolStripButtonWertekontrolle});
            this.m_ToolStrip.Location = new Point(0, 0);
            this.m_ToolStrip.Name = "m_ToolStrip";
            this.m_ToolStrip.RenderMode = ToolStripRenderMode.Professional;
            this.m_ToolStrip.Size = new Size(723, 30);
            this.m_ToolStrip.TabIndex = 1;
            this.m_ToolStrip.Text = "toolStrip1";
            // 
            // m_ToolStripButtonErster
            // 
            this.m_ToolStripButtonErster.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonErster.Image = (Image)resources.GetObject("m_ToolStripButtonErster.Image");
            this.m_ToolStripButtonErster.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonErster.Name = "m_ToolStripButtonErster";
            this.m_ToolStripButtonErster.Size = new Size(23, 27);
            this.m_ToolStripButtonErster.Text = "m_ToolStripButtonPrev";
            this.m_ToolStripButtonErster.ToolTipText = "1. Seite";
            this.m_ToolStripButtonErster.Click += new EventHandler(this.Erster_Click);
            // 
            // m_ToolStripButtonPrev
            // 
            this.m_ToolStripButtonPrev.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonPrev.Image = (Image)resources.GetObject("m_ToolStripButtonPrev.Image");
            this.m_ToolStripButtonPrev.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonPrev.Name = "m_ToolStripButtonPrev";
            this.m_ToolStripButtonPrev.Size = new Size(23, 27);
            this.m_ToolStripButtonPrev.Text = "Prev";
            this.m_ToolStripButtonPrev.ToolTipText = "Seite zurück";
            this.m_ToolStripButtonPrev.Click += new EventHandler(this.Prev_Click);
            // 
            // m_ToolStripButtonNext
            // 
            this.m_ToolStripButtonNext.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonNext.Image = (Image)resources.GetObject("m_ToolStripButtonNext.Image");
            this.m_ToolStripButtonNext.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonNext.Name = "m_ToolStripButtonNext";
            this.m_ToolStripButtonNext.Size = new Size(23, 27);
            this.m_ToolStripButtonNext.Text = "Next";
            this.m_ToolStripButtonNext.ToolTipText = "nächste Seite";
            this.m_ToolStripButtonNext.Click += new EventHandler(this.Next_Click);
            // 
            // m_toolStripButtonLetzter
            // 
            this.m_toolStripButtonLetzter.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_toolStripButtonLetzter.Image = (Image)resources.GetObject("m_toolStripButtonLetzter.Image");
            this.m_toolStripButtonLetzter.ImageTransparentColor = Color.Magenta;
            this.m_toolStripButtonLetzter.Name = "m_toolStripButtonLetzter";
            this.m_toolStripButtonLetzter.Size = new Size(23, 27);
            this.m_toolStripButtonLetzter.Text = "m_ToolStripButtonNext";
            this.m_toolStripButtonLetzter.ToolTipText = "letzte Seite";
            this.m_toolStripButtonLetzter.Click += new EventHandler(this.Letzter_Click);
            // 
            // m_ToolStripComboBoxZoom
            // 
            this.m_ToolStripComboBoxZoom.AutoToolTip = true;
            this.m_ToolStripComboBoxZoom.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_ToolStripComboBoxZoom.FlatStyle = FlatStyle.Flat;
            this.m_ToolStripComboBoxZoom.Items.AddRange(new object[] {
                "Ganze Seite",
                "Seitenbreite",
                "25%",
                "50%",
                "75%",
                "100%",
                "110%",
                "120%",
                "125%",
                "130%",
                "140%",
                "150%",
                "175%",
                "200%",
                "300%",
                "400%",
                "500%"});
            this.m_ToolStripComboBoxZoom.Name = "m_ToolStripComboBoxZoom";
            this.m_ToolStripComboBoxZoom.Size = new Size(121, 30);
            this.m_ToolStripComboBoxZoom.ToolTipText = "Zoomfaktor";
            this.m_ToolStripComboBoxZoom.DropDown += new EventHandler(this.ToolStripComboBoxZoom_DropDown);
            this.m_ToolStripComboBoxZoom.SelectedIndexChanged += new EventHandler(this.ToolStripComboBoxZoom_SelectedIndexChanged);
            // 
            // m_ToolStripButtonRefresh
            // 
            this.m_ToolStripButtonRefresh.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonRefresh.Image = (Image)resources.GetObject("m_ToolStripButtonRefresh.Image");
            this.m_ToolStripButtonRefresh.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonRefresh.Name = "m_ToolStripButtonRefresh";
            this.m_ToolStripButtonRefresh.Size = new Size(23, 27);
            this.m_ToolStripButtonRefresh.Text = "Aktualisieren";
            this.m_ToolStripButtonRefresh.Visible = false;
            this.m_ToolStripButtonRefresh.Click += new EventHandler(this.m_ToolStripButtonRefresh_Click);
            // 
            // m_ToolStripButtonStop
            // 
            this.m_ToolStripButtonStop.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonStop.Image = (Image)resources.GetObject("m_ToolStripButtonStop.Image");
            this.m_ToolStripButtonStop.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonStop.Name = "m_ToolStripButtonStop";
            this.m_ToolStripButtonStop.Size = new Size(23, 27);
            this.m_ToolStripButtonStop.Text = "Stop";
            this.m_ToolStripButtonStop.Visible = false;
            this.m_ToolStripButtonStop.Click += new EventHandler(this.m_ToolStripButtonStop_Click);
            // 
            // toolStripSplitButtonExport
            // 
            this.toolStripSplitButtonExport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonExport.DropDownItems.AddRange(new ToolStripItem[] {
                this.mToolStripRTF,
                this.mToolStripExcelExport,
                this.mToolStripASCII,
                this.mToolStripPDF,
                this.mToolStripDokuManagement,
                this.mToolStripAusgabekorb,
                this.mToolStripAuswertungspakete,
                this.mToolStripEmail});
            this.toolStripSplitButtonExport.Image = Properties.Resources.FI_Exportieren_16x16;
            this.toolStripSplitButtonExport.ImageTransparentColor = Color.Magenta;
            this.toolStripSplitButtonExport.Name = "toolStripSplitButtonExport";
            this.toolStripSplitButtonExport.Size = new Size(32, 27);
            this.toolStripSplitButtonExport.Text = "Exportieren";
            this.toolStripSplitButtonExport.Visible = false;
            // 
            // mToolStripRTF
            // 
            this.mToolStripRTF.Name = "mToolStripRTF";
            this.mToolStripRTF.Size = new Size(223, 22);
            this.mToolStripRTF.Text = "Rich Text Format (*.rtf)...";
            this.mToolStripRTF.Click += new EventHandler(this.toolStripExportPassTo_Click);
            // 
            // mToolStripExcelExport
            // 
            this.mToolStripExcelExport.Name = "mToolStripExcelExport";
            this.mToolStripExcelExport.Size = new Size(223, 22);
            this.mToolStripExcelExport.Text = "Excel-Export(*.xls)...";
            this.mToolStripExcelExport.Click += new EventHandler(this.toolStripExportPassTo_Click);
            // 
            // mToolStripASCII
            // 
            this.mToolStripASCII.Name = "mToolStripASCII";
            this.mToolStripASCII.Size = new Size(223, 22);
            this.mToolStripASCII.Text = "ASCII-Format(*.txt)...";
            this.mToolStripASCII.Click += new EventHandler(this.toolStripExportPassTo_Click);
            // 
            // mToolStripPDF
            // 
            this.mToolStripPDF.Name = "mToolStripPDF";
            this.mToolStripPDF.Size = new Size(223, 22);
            this.mToolStripPDF.Text = "Sky PDF Pro Driver (*.pdf)...";
            this.mToolStripPDF.Click += new EventHandler(this.toolStripExportPassTo_Click);
            // 
            // mToolStripDokuManagement
            // 
            this.mToolStripDokuManagement.Name = "mToolStripDokuManagement";
            this.mToolStripDokuManagement.Size = new Size(223, 22);
            this.mToolStripDokuManagement.Text = "Dokumentenmanagement...";
            this.mToolStripDokuManagement.Click += new EventHandler(this.toolStripExportPassTo_Click);
            // 
            // mToolStripAusgabekorb
            // 
            this.mToolStripAusgabekorb.Name = "mToolStripAusgabekorb";
            this.mToolStripAusgabekorb.Size = new Size(223, 22);
            this.mToolStripAusgabekorb.Text = "Ausgabekorb...";
            this.mToolStripAusgabekorb.Click += new EventHandler(this.toolStripExportPassTo_Click);
            // 
            // mToolStripAuswertungspakete
            // 
            this.mToolStripAuswertungspakete.Name = "mToolStripAuswertungspakete";
            this.mToolStripAuswertungspakete.Size = new Size(223, 22);
            this.mToolStripAuswertungspakete.Text = "Auswertungspakete online";
            this.mToolStripAuswertungspakete.Click += new EventHandler(this.toolStripExportPassTo_Click);
            // 
            // mToolStripEmail
            // 
            this.mToolStripEmail.Name = "mToolStripEmail";
            this.mToolStripEmail.Size = new Size(223, 22);
            this.mToolStripEmail.Text = "Email...";
            this.mToolStripEmail.Click += new EventHandler(this.toolStripExportPassTo_Click);
            // 
            // toolStripSplitButtonOpenWith
            // 
            this.toolStripSplitButtonOpenWith.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonOpenWith.DropDownItems.AddRange(new ToolStripItem[] {
                this.mToolStripWord,
                this.mToolStripExcel});
            this.toolStripSplitButtonOpenWith.Image = Properties.Resources.SI_Weitergeben_16x16;
            this.toolStripSplitButtonOpenWith.ImageTransparentColor = Color.Magenta;
            this.toolStripSplitButtonOpenWith.Name = "toolStripSplitButtonOpenWith";
            this.toolStripSplitButtonOpenWith.Size = new Size(32, 27);
            this.toolStripSplitButtonOpenWith.Text = "Öffnen mit";
            this.toolStripSplitButtonOpenWith.Visible = false;
            this.toolStripSplitButtonOpenWith.Click += new EventHandler(this.toolStripExportPassTo_Click);
            // 
            // mToolStripWord
            // 
            this.mToolStripWord.Name = "mToolStripWord";
            this.mToolStripWord.Size = new Size(152, 22);
            this.mToolStripWord.Text = "Word";
            this.mToolStripWord.Click += new EventHandler(this.toolStripExportPassTo_Click);
            // 
            // mToolStripExcel
            // 
            this.mToolStripExcel.Name = "mToolStripExcel";
            this.mToolStripExcel.Size = new Size(152, 22);
            this.mToolStripExcel.Text = "Excel";
            this.mToolStripExcel.Click += new EventHandler(this.toolStripExportPassTo_Click);
            // 
            // m_ToolStripButtonPDF
            // 
            this.m_ToolStripButtonPDF.AutoToolTip = false;
            this.m_ToolStripButtonPDF.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonPDF.Image = (Image)resources.GetObject("m_ToolStripButtonPDF.Image");
            this.m_ToolStripButtonPDF.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonPDF.Name = "m_ToolStripButtonPDF";
            this.m_ToolStripButtonPDF.Size = new Size(23, 27);
            this.m_ToolStripButtonPDF.Text = "PDF";
            this.m_ToolStripButtonPDF.Visible = false;
            this.m_ToolStripButtonPDF.Click += new EventHandler(this.m_ToolStripButtonPDF_Click);
            // 
            // m_ToolStripButtonClose
            // 
            this.m_ToolStripButtonClose.Alignment = ToolStripItemAlignment.Right;
            this.m_ToolStripButtonClose.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.m_ToolStripButtonClose.Image = (Image)resources.GetObject("m_ToolStripButtonClose.Image");
            this.m_ToolStripButtonClose.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonClose.Name = "m_ToolStripButtonClose";
            this.m_ToolStripButtonClose.Size = new Size(62, 27);
            this.m_ToolStripButtonClose.Text = "Schließen";
            this.m_ToolStripButtonClose.Visible = false;
            this.m_ToolStripButtonClose.Click += new EventHandler(this.m_ToolStripButtonClose_Click);
            // 
            // m_ToolStripButtonGanzeSeite
            // 
            this.m_ToolStripButtonGanzeSeite.CheckOnClick = true;
            this.m_ToolStripButtonGanzeSeite.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonGanzeSeite.Image = (Image)resources.GetObject("m_ToolStripButtonGanzeSeite.Image");
            this.m_ToolStripButtonGanzeSeite.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonGanzeSeite.Name = "m_ToolStripButtonGanzeSeite";
            this.m_ToolStripButtonGanzeSeite.Size = new Size(23, 27);
            this.m_ToolStripButtonGanzeSeite.Text = "ZweiSeiten";
            this.m_ToolStripButtonGanzeSeite.ToolTipText = "Ganze Seiten";
            this.m_ToolStripButtonGanzeSeite.Click += new EventHandler(this.m_ToolStripButtonZweiSeiten_Click);
            // 
            // m_ToolStripButtonEditRDL
            // 
            this.m_ToolStripButtonEditRDL.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonEditRDL.Image = (Image)resources.GetObject("m_ToolStripButtonEditRDL.Image");
            this.m_ToolStripButtonEditRDL.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonEditRDL.Name = "m_ToolStripButtonEditRDL";
            this.m_ToolStripButtonEditRDL.Size = new Size(23, 27);
            this.m_ToolStripButtonEditRDL.Text = "Edit RDL";
            this.m_ToolStripButtonEditRDL.Visible = false;
            this.m_ToolStripButtonEditRDL.Click += new EventHandler(this.m_ToolStripButtonEditRDL_Click);
            // 
            // m_ToolStripButtonPrint
            // 
            this.m_ToolStripButtonPrint.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonPrint.Image = Properties.Resources.FI_Drucken_16x16;
            this.m_ToolStripButtonPrint.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonPrint.Name = "m_ToolStripButtonPrint";
            this.m_ToolStripButtonPrint.Size = new Size(23, 27);
            this.m_ToolStripButtonPrint.Text = "Drucken";
            this.m_ToolStripButtonPrint.Visible = false;
            this.m_ToolStripButtonPrint.Click += new EventHandler(this.m_ToolStripButtonPrint_Click);
            // 
            // m_ToolStripButtonListbildGestalten
            // 
            this.m_ToolStripButtonListbildGestalten.Alignment = ToolStripItemAlignment.Right;
            this.m_ToolStripButtonListbildGestalten.Image = Properties.Resources.SLI_Vorwaerts_16x16;
            this.m_ToolStripButtonListbildGestalten.ImageAlign = ContentAlignment.MiddleLeft;
            this.m_ToolStripButtonListbildGestalten.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonListbildGestalten.Name = "m_ToolStripButtonListbildGestalten";
            this.m_ToolStripButtonListbildGestalten.Size = new Size(116, 27);
            this.m_ToolStripButtonListbildGestalten.Text = "Listbild gestalten";
            this.m_ToolStripButtonListbildGestalten.TextAlign = ContentAlignment.MiddleRight;
            this.m_ToolStripButtonListbildGestalten.Visible = false;
            this.m_ToolStripButtonListbildGestalten.Click += new EventHandler(this.m_ToolStripButtonListbildGestalten_Click);
            // 
            // m_ToolStripButtonSeitenansicht
            // 
            this.m_ToolStripButtonSeitenansicht.Alignment = ToolStripItemAlignment.Right;
            this.m_ToolStripButtonSeitenansicht.CheckOnClick = true;
            this.m_ToolStripButtonSeitenansicht.Image = Properties.Resources.SLI_Vorwaerts_16x16;
            this.m_ToolStripButtonSeitenansicht.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonSeitenansicht.Name = "m_ToolStripButtonSeitenansicht";
            this.m_ToolStripButtonSeitenansicht.Size = new Size(97, 27);
            this.m_ToolStripButtonSeitenansicht.Text = "Seitenansicht";
            this.m_ToolStripButtonSeitenansicht.TextAlign = ContentAlignment.MiddleRight;
            this.m_ToolStripButtonSeitenansicht.Visible = false;
            this.m_ToolStripButtonSeitenansicht.Click += new EventHandler(this.m_ToolStripButtonSeitenansicht_Click);
            // 
            // m_ToolStripButtonWertekontrolle
            // 
            this.m_ToolStripButtonWertekontrolle.Alignment = ToolStripItemAlignment.Right;
            this.m_ToolStripButtonWertekontrolle.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.m_ToolStripButtonWertekontrolle.Image = (Image)resources.GetObject("m_ToolStripButtonWertekontrolle.Image");
            this.m_ToolStripButtonWertekontrolle.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonWertekontrolle.Name = "m_ToolStripButtonWertekontrolle";
            this.m_ToolStripButtonWertekontrolle.Size = new Size(116, 27);
            this.m_ToolStripButtonWertekontrolle.Text = "Zurück zur Liste";
            this.m_ToolStripButtonWertekontrolle.Visible = false;
            this.m_ToolStripButtonWertekontrolle.Click += new EventHandler(this.m_ToolStripButtonWertekontrolle_Click);
            // 
            // m_StatusStrip
            // 
            this.m_StatusStrip.Items.AddRange(new ToolStripItem[] {
                this.m_ToolStripStatusLabel,
                this.m_ToolStripStatusLabelOp});
            this.m_StatusStrip.Location = new Point(0, 480);
            this.m_StatusStrip.Name = "m_StatusStrip";
            this.m_StatusStrip.Size = new Size(723, 22);
            this.m_StatusStrip.SizingGrip = false;
            this.m_StatusStrip.TabIndex = 1;
            // 
            // m_ToolStripStatusLabel
            // 
            this.m_ToolStripStatusLabel.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.m_ToolStripStatusLabel.Name = "m_ToolStripStatusLabel";
            this.m_ToolStripStatusLabel.Size = new Size(0, 17);
            // 
            // m_ToolStripStatusLabelOp
            // 
            this.m_ToolStripStatusLabelOp.Name = "m_ToolStripStatusLabelOp";
            this.m_ToolStripStatusLabelOp.Size = new Size(0, 17);
            // 
            // m_EMFControl
            // 
            this.m_EMFControl.BackColor = SystemColors.ControlDark;
            this.m_EMFControl.CurrentPage = -1;
            this.m_EMFControl.Dock = DockStyle.Fill;
            this.m_EMFControl.Location = new Point(0, 30);
            this.m_EMFControl.MinimumSize = new Size(60, 60);
            this.m_EMFControl.Name = "m_EMFControl";
            this.m_EMFControl.PageBackgroundImages = null;
            this.m_EMFControl.PageSettings = null;
            this.m_EMFControl.ScrollSize = new Size(0, 0);
            this.m_EMFControl.Size = new Size(723, 450);
            this.m_EMFControl.TabIndex = 2;
            this.m_EMFControl.Zoom = 1f;
            this.m_EMFControl.ZoomMode = ZoomMode.FullPage;
            // 
            // RDLViewer
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_EMFControl);
            this.Controls.Add(this.m_StatusStrip);
            this.Controls.Add(this.m_ToolStrip);
            this.Name = "RDLViewer";
            this.Size = new Size(723, 502);
            this.m_ToolStrip.ResumeLayout(false);
            this.m_ToolStrip.PerformLayout();
            this.m_StatusStrip.ResumeLayout(false);
            this.m_StatusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}

/*
 * Shows a print-manager preview of a job's file inside a smart part and keeps that preview tied to
 * this control's window. The host sets JobDefinition first, and its setter fills the smart-part
 * title and description. Execute then runs ShowData and OpenRtfFile, which hand the job to
 * PrintManager.PreviewDoc and retitle the part with the file name. Each SizeChanged asks the print
 * manager for the job's document and resizes its preview window to the client area. WndProc and
 * PreProcessMessage filter window messages, so closing goes through the parent form for preview
 * jobs and Tab or Return only refocus the view.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Torderel.Framework.EventModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Windows.Forms;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.StateModel;
using Torderel.Framework.ActionModel;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    /// <summary>
    /// Usercontrol für Anzeige der Rtf-Formulare.
    /// </summary>
    [UserControlBase(SetDataElementProperties = false)]
    [SmartPart("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmRtfView")]
    [ActionContext("View")]
    public class RtfView : UserControlBase, ISmartPartInfoProvider, IRtfView
    {
        #region members

        /// <summary>
        /// Wird benötigt, um zu verhindern, dass wir innerhalb der WndProc(...)-Methode rekursiv in sie reingehen.
        /// </summary>
        private bool m_Inside_SCClose = false;
        /// <summary>
        /// Member fuer JobDefinition
        /// </summary>
        private IJobDefinition m_JobDefinition;
        /// <summary>
        /// Member fuer Actionmanager
        /// </summary>
        private IActionManager m_Actionmanager;
        #endregion

        #region constructor destructor

        /// <summary>
        /// Konstruktor
        /// </summary>
        public RtfView()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        #endregion

        #region ISmartPartInfoProvider implementation
        /// <summary>
        /// See <see cref="Torderel.Framework.PresentationModel.SmartParts.ISmartPartInfoProvider"/>
        /// </summary>
        public ISmartPartInfo GetSmartPartInfo(System.Type smartPartInfoType)
        {
            // infoProvider holds smartPartInfo1, added in InitializeComponent, so the host sees
            // the title and description written by the JobDefinition setter and by ShowData.
            return infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        /// <summary>
        /// See <see cref="Torderel.Framework.PresentationModel.SmartParts.ISmartPartInfoProvider"/>
        /// </summary>
        public event System.EventHandler RefreshSmartPartInfo;

        #region FireRefreshSmartPartInfo
        /// <summary>
        /// Fires the <see cref="RefreshSmartPartInfo"/> event.
        /// </summary>
        private void FireRefreshSmartPartInfo()
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot turn the call into a null dereference.
            System.EventHandler handlerLocal = this.RefreshSmartPartInfo;
            if (handlerLocal != null)
            {
                handlerLocal(this, System.EventArgs.Empty);
            }
        }
        #endregion
        #endregion

        #region eventhandlers
        /// <summary>
        /// Event PDFViewer geladen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void torderelPDFViewer1_Load(object sender, EventArgs e)
        {
        }
        #endregion

        #region properties
        /// <summary>
        /// <see cref="IRtfView.JobDefinition"/>
        /// </summary>
        [State("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.JobDefinition")]
        public IJobDefinition JobDefinition
        {
            get { return this.m_JobDefinition; }
            set
            {
                this.m_JobDefinition = value;
                // A null job or a job without a Node leaves the title and description unchanged.
                if (this.m_JobDefinition != null && this.m_JobDefinition.Node != null)
                {
                    // The Name attribute of the job's node is preferred as the description.
                    this.smartPartInfo1.Description = this.m_JobDefinition.Node.CreateNavigator().GetAttribute("Name", "");
                    // If the node has no usable Name, the job's own Name is used instead.
                    if (this.smartPartInfo1.Description.Length == 0)
                    {
                        this.smartPartInfo1.Description = this.m_JobDefinition.Name;
                    }
                    // The title mirrors the description until ShowData replaces it with the file
                    // name for preview jobs.
                    this.smartPartInfo1.Title = this.smartPartInfo1.Description;
                }
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// <see cref="IRtfView.Execute"/>
        /// </summary>
        /// <param name="meldung"><see cref="IRtfView.Execute"/></param>
        public void Execute(ref string meldung)
        {
            // meldung is passed by reference down to PreviewDoc, so messages it produces reach the
            // caller of Execute.
            this.ShowData(ref meldung);
        }
        /// <summary>
        /// Anzeige der Daten
        /// </summary>
        /// <param name="meldung"></param>
        private void ShowData(ref string meldung)
        {
            // ShowData reads JobDefinition without a null check, so the property must be set
            // before Execute. The flag test passes only when the SteuerDaten bit is clear in
            // JobSub; if JobSub includes SteuerDaten, nothing is shown.
            if ((m_JobDefinition.JobSub & JobSubTypes.SteuerDaten) != JobSubTypes.SteuerDaten)
            {
                // Only Vorschau and Vordruckkatalog jobs open a preview; other job types leave the
                // view empty.
                if (m_JobDefinition.Job == JobTypes.Vorschau || m_JobDefinition.Job == JobTypes.Vordruckkatalog)
                {
                    this.OpenRtfFile(ref meldung);
                    string titel = this.m_JobDefinition.Filename;
                    string[] titel1 = titel.Split('\\');
                    // The last element after splitting on backslashes is the file name. For
                    // example, "C:\\Forms\\A.rtf" gives "A.rtf", and a name without a backslash is
                    // used whole.
                    string title = titel1[titel1.GetLength(0) - 1];
                    this.smartPartInfo1.Title = title;
                }
            }
        }
        /// <summary>
        /// Öffnet die Datei in der Vorschau
        /// </summary>
        /// <param name="meldung"></param>
        private long OpenRtfFile(ref string meldung)
        {
            // The preview is drawn through the job's Handle, and the whole job definition goes
            // along with it.
            m_JobDefinition.PrintManager.PreviewDoc(m_JobDefinition.Anmeldungstyp, m_JobDefinition.Filename, m_JobDefinition.MeldungenAusgeben, ref meldung, m_JobDefinition.Handle, m_JobDefinition);
            return 0;
        }
        #endregion

        #region events

        private void RtfView_SizeChanged(object sender, EventArgs e)
        {
            IPrintDocument myPrintDocument = null;
            // Without a job or print manager there is no document, and the resize below is
            // skipped.
            if (m_JobDefinition != null && m_JobDefinition.PrintManager != null)
                myPrintDocument = m_JobDefinition.PrintManager.GetDocInformation(this.JobDefinition);

            Control mySender = null;
            // A sender that is not a Control casts to null and also skips the resize.
            if (sender != null)
                mySender = (sender as Control);

            // The preview window is sized to the sender's client width and height, but only when
            // both are non-negative.
            if (mySender != null && myPrintDocument != null && mySender != null && mySender.ClientSize != null && mySender.ClientSize.Width >= 0 && mySender.ClientSize.Height >= 0)
                myPrintDocument.ResizePreviewWindow(0, mySender.ClientSize.Width, mySender.ClientSize.Height);
        }
        #endregion

        #region private methods
        /// <summary>
        /// Holt die Action mit dem angegebenen Name aus dem ActionManager.
        /// </summary>
        /// <param name="name">Der Name der Action</param>
        /// <returns>Die Action oder null wenn die Action nicht gefunden wurde</returns>
        private IAction GetAction(string name)
        {
            IAction action = null;

            // gibt es schon einen ActionManager?
            // Wenn nicht, dann versuche ihn zu holen
            if (this.m_Actionmanager == null && this.WorkItem != null)
            {
                // The action manager is fetched from the work item's services only once; later
                // calls reuse the cached m_Actionmanager.
                this.m_Actionmanager = ((WorkItem)WorkItem).Services.Get<IActionManager>();
                Guard.ArgumentNotNull(this.m_Actionmanager, "no ActionManager");
            }

            // Without a work item no manager can be found, and GetAction returns null.
            if (this.m_Actionmanager != null)
            {
                action = this.m_Actionmanager.GetAction(name);
            }

            return action;
        }
        #endregion

        #region NativeMethods
        /// <summary>
        /// Überschreiben um die Meldungen abzufangen
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // Returning before base.WndProc drops WM_CLOSE, so that message never closes the
            // control.
            if (m.Msg == (int)WinMsg.WM_CLOSE)
            {
                // WM_CLOSE wird nicht weitergereicht
                return;
            }
            // Not while the view is being disposed: Mono destroys the handle inside Dispose and
            // sends WM_DESTROY at once, so disposing again would recurse.
            if (m.Msg == (int)WinMsg.WM_DESTROY && !this.Disposing)
            {
                Dispose();
            }
            if (m.Msg == (int)WinMsg.WM_PARENTNOTIFY)
            {
                // A left or right mouse press in a child window, reported through WM_PARENTNOTIFY,
                // hands focus back to this view.
                if (m.WParam.ToInt32() == (int)WinMsg.WM_LBUTTONDOWN || m.WParam.ToInt32() == (int)WinMsg.WM_RBUTTONDOWN)
                {
                    // PostMessage queues WM_SETFOCUS, so it is handled after the current message
                    // finishes rather than inside it.
                    NativeMethods.PostMessage(Handle, (uint)WinMsg.WM_SETFOCUS, (IntPtr)0, (IntPtr)0);
                }
            }
            if (m.Msg == (int)WinMsg.WM_SYSCOMMAND)
            {
                if (m.WParam.ToInt32() == (int)SysCommands.SC_CLOSE)
                {
                    // A nested SC_CLOSE that arrives while the form is closing is ignored.
                    if (this.m_Inside_SCClose)
                    {
                        // gefangen...
                    }
                    else
                    {
                        try
                        {
                            this.m_Inside_SCClose = true;
                            // Preview schließen, bitte...
                            if (this.IsDisposed == false && m_JobDefinition.Job == JobTypes.Vorschau && (m_JobDefinition.JobSub & JobSubTypes.SteuerDaten) != JobSubTypes.SteuerDaten)
                            {
                                Form form1 = this.FindForm();
                                if (form1 != null)
                                {
                                    form1.Close();
                                    // alles fertig! -> Done!
                                }
                                // A zero result marks the system command as processed.
                                m.Result = IntPtr.Zero;
                            }
                        }
                        finally
                        {
                            // The flag is cleared in finally, so a failing Close cannot block
                            // later SC_CLOSE handling.
                            this.m_Inside_SCClose = false;
                        }
                    }
                    // Every SC_CLOSE ends here without reaching base.WndProc, so the default close
                    // never runs. For jobs that fail the condition above, the command is simply
                    // dropped.
                    return;
                }
            }

            // All other messages, including WM_DESTROY after Dispose, continue to the default
            // handling.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Gibt die Ressourcen frei
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // disposing is true only on an explicit Dispose; from a finalizer, managed members are
            // not touched.
            if (disposing)
            {
                if (components != null)
                {
                    try
                    {
                        // Removing the handler with a new delegate works because delegates compare
                        // equal when their target and method match.
                        this.SizeChanged -= new System.EventHandler(this.RtfView_SizeChanged);
                    }
                    catch (Exception ex)
                    {
                        // A failure while detaching is traced, and disposal continues.
                        Tracer.Error(TraceCategories.Default, ex);
                    }
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// See <see cref="Control.PreProcessMessage"/>
        /// </summary>
        /// <param name="msg">See <see cref="Control.PreProcessMessage"/></param>
        /// <returns>See <see cref="Control.PreProcessMessage"/></returns>
        public override bool PreProcessMessage(ref Message msg)
        {
            // auf TAB und RETURN reagieren
            if (msg.Msg == (int)WinMsg.WM_KEYDOWN)
            {
                // Tab and Return keydowns only focus the view and report the message as handled,
                // so the parent neither moves focus to another control nor runs a default button.
                if (msg.WParam.ToInt32() == (int)KeyCode.VK_TAB || msg.WParam.ToInt32() == (int)KeyCode.VK_RETURN)
                {
                    Focus();

                    return true;
                }
            }
            if (msg.Msg == (int)WinMsg.WM_SYSCOMMAND)
            {
                // SC_CLOSE is consumed at pre-processing as well, so it does not close the preview
                // from the system menu.
                if (msg.WParam.ToInt32() == (int)SysCommands.SC_CLOSE)
                {
                    // Schließen der Vorschau über das Systemmenü verhindern

                    return true;
                }
            }

            // Every other message gets the normal pre-processing.
            return base.PreProcessMessage(ref msg);
        }
        #endregion
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
            this.smartPartInfo1 = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
            this.smartPartInfoProvider1 = new global::Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
            this.SuspendLayout();
            // 
            // smartPartInfo1
            // 
            this.smartPartInfo1.Description = "";
            this.smartPartInfo1.Title = "";
            this.infoProvider.Items.Add(this.smartPartInfo1);
            // 
            // RtfView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MinimumSize = new System.Drawing.Size(585, 518);
            this.Name = "RtfView";
            this.Size = new System.Drawing.Size(585, 518);
            this.SizeChanged += new System.EventHandler(this.RtfView_SizeChanged);
            this.ResumeLayout(false);
        }
        #endregion

        #region member fields
        /// <summary>
        /// member field (container)    
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider smartPartInfoProvider1;
        /// <summary>
        /// Serves GetSmartPartInfo; its only item is smartPartInfo1.
        /// </summary>
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;
        /// <summary>
        /// Holds the title and description shown by the host for this view.
        /// </summary>
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo1;
        #endregion
    }
}

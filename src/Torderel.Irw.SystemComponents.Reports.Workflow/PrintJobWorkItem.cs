/*
 * Runs report print jobs described in XML, either in this process or in a separate IRW.exe process
 * that gets a job file on its command line. The writing side (CreateReportJobFile, StartReportJob)
 * serializes a context, a JobDefinition and a print manager into a ReportJob element and launches
 * IRW.exe with -file: and an optional -ProgressDialog. The reading side starts in OnRunStarted and
 * takes its input from the command line, JobFilename or JobReader. It loads the XML, copies the
 * root attributes into State and hands each ReportJob to a child PrintNowWorkItem. Progress goes
 * into the State keys ending in ReportPrintJob.Part (Run, Ok, Error) and ReportPrintJob.Text.
 * m_DontShowFinishDlg decides whether a workspace with the job view is shown and, on the
 * command-line path, whether the main form is closed once the application goes idle.
 */
namespace Torderel.Irw.SystemComponents.Reports.Workflow
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.XPath;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.Interop.WinApi.WindowsMgt;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.PresentationModel.Workspaces;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Framework.Windows.Forms;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Irw.SystemComponents.Goal.Interface;
    using Torderel.Irw.SystemComponents.Reports.Interface;
    using Torderel.Irw.SystemComponents.Reports.Kernel;
    using Torderel.Irw.SystemComponents.Reports.PrintManager;
    using Interface;

    /// <summary>
    /// Workitem to run Reports.
    /// </summary>
    [WorkItem("Torderel.Irw.SystemComponents.Reports.PrintJobWorkItem")]
    public class PrintJobWorkItem : WorkItemBase, IPrintJobWorkItem
    {
        private IReportServer m_ReportServer;
        private IPrintManagerFactory m_PrintManagerFactory;
        private IDefaultVariablenService m_VariablenService;
        private IWorkItemManager m_WorkItemManager;
        /// <summary>
        /// One of two alternative inputs for a non-command-line run. RunPrintJob checks it before
        /// m_JobReader, so a non-blank filename wins when both are set.
        /// </summary>
        private string m_JobFilename = null;
        /// <summary>
        /// True means no workspace or job view is created for a file-based run, and on the
        /// command-line path the main form is closed on idle. It is set when -progressdialog is
        /// absent and OR-ed with true for each job whose Reports OutputType is Online.
        /// </summary>
        private bool m_DontShowFinishDlg = false;
        private XmlReader m_JobReader = null;
        /// <summary>
        /// Only assigned when StartExternalPrintJobs(string) shows the view. Otherwise it stays
        /// null, and the child work item then gets no DefaultWorkspaceKey.
        /// </summary>
        private IWorkspace m_Workspace;
        private ISmartPart m_PrintJobView;
        /// <summary>
        /// A process-wide counter per TeilAnwendung value, shared by all instances and by the
        /// static writer methods. OnTerminated deliberately leaves it alone.
        /// </summary>
        private static Dictionary<string, int> m_PrintjobCount4Appl = new Dictionary<string, int>();

        [DllImport("user32.dll")]
        private static extern IntPtr GetTopWindow(IntPtr hWnd);

        /// <summary>
        /// Gets or sets the ReportServer.
        /// </summary>
        [ServiceDependency(Type = typeof(IReportServer))]
        public IReportServer ReportServer
        {
            get
            {
                return this.m_ReportServer;
            }

            set
            {
                this.m_ReportServer = value;
            }
        }

        /// <summary>
        /// Gets or sets the PSManager.
        /// </summary>
        [ServiceDependency(Type = typeof(IPrintManagerFactory))]
        public IPrintManagerFactory PrintManagerFactory
        {
            get
            {
                return this.m_PrintManagerFactory;
            }

            set
            {
                // A null factory is only traced and still stored, so a later StartExternalPrintJob
                // fails when it calls Create on it.
                if (value == null)
                {
                    Helper.TraceInfo(ReportsOPCodes.Common, "PSManager.Set: Null injected.");
                }

                this.m_PrintManagerFactory = value;
            }
        }

        /// <summary>
        /// Gets or sets the DefaultVariablenService.
        /// </summary>
        [ServiceDependency(Type = typeof(IDefaultVariablenService))]
        public IDefaultVariablenService DefaultVariablenService
        {
            get
            {
                return this.m_VariablenService;
            }

            set
            {
                this.m_VariablenService = value;
            }
        }

        /// <summary>
        /// Sets the WorkItemManager.
        /// </summary>
        /// <param name="wiManager">The wiManager.</param>
        [InjectionMethod]
        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
        public void SetWorkItemManager([ServiceDependency] IWorkItemManager wiManager)
        {
            this.m_WorkItemManager = wiManager;
        }

        /// <summary>
        /// Gets or sets Name of the ReportJob file to Start.
        /// </summary>
        public string JobFilename
        {
            get
            {
                return this.m_JobFilename;
            }

            set
            {
                this.m_JobFilename = value;
            }
        }

        /// <summary>
        /// Gets or sets ReportJob-Object to Start.
        /// </summary>
        public XmlReader JobReader
        {
            get
            {
                return this.m_JobReader;
            }

            set
            {
                this.m_JobReader = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintJobWorkItem"/> class.
        /// </summary>
        [InjectionConstructor]
        public PrintJobWorkItem()
        {
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// OnRunStarted Hook.
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();

            // The whole job run happens synchronously inside the run-start hook, so Run on this
            // work item returns only after all jobs have finished.
            this.RunPrintJob();
        }

        /// <summary>
        /// OnTerminated Hook.
        /// </summary>
        protected override void OnTerminated()
        {
            base.OnTerminated();

            // Referenzen nullen, damit nicht bis zum nächsten GarbageCollect im Memory rumliegen bleiben
            this.m_JobReader = null;
            // The dictionary is static and shared by every instance, so it is kept here.
            this.m_PrintJobView = null;
            // Clearing these means that any later use of the services on this instance fails with
            // a null reference.
            this.m_PrintManagerFactory = null;
            this.m_ReportServer = null;
            this.m_VariablenService = null;
            this.m_WorkItemManager = null;
            this.m_Workspace = null;

            // The ActionKey is null-checked here. For a command-line print process, terminating
            // this work item posts WM_CLOSE to the first open form.
            if ((this.ActionKey != null) && this.ActionKey.Contains("PrintProcess"))
            {
                this.CloseIRW();
            }
        }

        /// <summary>
        /// run one or more printjobs.
        /// </summary>
        private void RunPrintJob()
        {
            try
            {
                using (var trace = new TraceScope(ReportsOPCodes.Workflow, "PrintJobWorkItem.OnRunStarted"))
                {
                    // PrintProcess
                    if (this.ActionKey.Contains("PrintProcess"))
                    {
                        trace.ExtraTrace("PrintProcess");

                        this.StartExternalCmdline();

                        trace.Done();
                    }
                    else if (!string.IsNullOrWhiteSpace(this.m_JobFilename))
                    {
                        this.StartExternalPrintJobs(this.m_JobFilename);
                    }
                    else if (this.m_JobReader != null)
                    {
                        this.StartExternalPrintJobs(this.m_JobReader);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches what the per-reader catch does not, for example XmlReader.Create failing
                // on a missing file or workspace creation throwing. The dialog is shown without an
                // owner window.
                ExceptionInfoDialog.Show(null, "Fehler bei der CreateReportJobFile", null, ex);
            }
        }

        /// <summary>
        /// Startet ggf. den Druck abh. von Commandline-Params.
        /// </summary>
        private void StartExternalCmdline()
        {
            using (var trace = new TraceScope(ReportsOPCodes.Workflow, "PrintJobWorkItem.StartExternalCmdline"))
            {
                try
                {
                    trace.ExtraTrace(Environment.CommandLine);
                    // Environment.GetCommandLineArgs has already removed the quotes, so the
                    // argument written by StartReportJob as -file:"C:\a b.xml" arrives as
                    // -file:C:\a b.xml. The prefix match ignores case.
                    var filename = Environment.GetCommandLineArgs().Where(str => str.ToLower().StartsWith("-file:")).FirstOrDefault();
                    // "-file:" is six characters, so the length check requires at least two
                    // characters of path. For example, "-file:a" (length 7) is rejected.
                    if (string.IsNullOrWhiteSpace(filename) || (filename.Length < 8))
                    {
                        Helper.TraceError(ReportsOPCodes.Workflow, "no filename:"+Environment.CommandLine);
                        return;
                    }

                    // This removes the six-character "-file:" prefix, leaving the path unchanged.
                    filename = filename.Substring(6);
                    if (!File.Exists(filename))
                    {
                        Helper.TraceError(ReportsOPCodes.Workflow, "filename does not exist: " + filename);
                        return;
                    }

                    var par = Environment.GetCommandLineArgs().Where(str => str.ToLower().StartsWith("-progressdialog")).FirstOrDefault();
                    // With -ProgressDialog present, par is non-blank, the flag becomes false and
                    // the job view is shown. Without it, the flag becomes true and the process
                    // closes itself on idle.
                    this.m_DontShowFinishDlg = string.IsNullOrWhiteSpace(par);

                    this.StartExternalPrintJobs(filename);

                    trace.Done();
                }
                catch (Exception ex)
                {
                    Helper.TraceError(ReportsOPCodes.Workflow, ex);
                }
            }

            // This check is outside the try. It still runs after a caught job error, but not after
            // the early returns for a missing argument or file. Because m_DontShowFinishDlg is
            // tested after the jobs ran, an Online job also leads to the idle close.
            if (this.m_DontShowFinishDlg)
            {
                // nach dem Durchlauf aller Messages kann IRW geschlossen werden
                Application.Idle -= this.Application_Idle;
                // Removing the handler before adding it keeps a single subscription even if this
                // method runs more than once.
                Application.Idle += this.Application_Idle;
            }
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            // Application.Idle fires every time the message queue empties. Unsubscribing first
            // makes this handler run only once.
            Application.Idle -= this.Application_Idle;
            try
            {
                // Forces a blocking full generation-2 collection before the close is requested.
                GC.Collect(2, GCCollectionMode.Forced);
                this.CloseIRW();
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.Workflow, ex);
            }
        }

        private void CloseIRW()
        {
            // The guard avoids an index error when no form is open. PostMessage only queues
            // WM_CLOSE, so the form closes on a later pass of the message loop.
            if (Application.OpenForms.Count > 0)
            {
                Torderel.Framework.Interop.WinApi.WindowsMgt.Windowing.PostMessage(Application.OpenForms[0].Handle, Windowing.Msg.WM_CLOSE, 0, 0);
            }
        }

        /// <summary>
        /// Starts a external started reportjob.
        /// </summary>
        /// <param name="jobfilename">filename of reportjob to execute.</param>
        private void StartExternalPrintJobs(string jobfilename)
        {
            // At this point the flag reflects only the command line, or an earlier job of this
            // instance. An Online job in this same file cannot stop the view from being created
            // here. The JobReader path never reaches this method, so it runs without a view.
            if (!m_DontShowFinishDlg)
            {
                this.m_Workspace = this.CreateSdiWorkspace("Torderel.Irw.SystemComponents.Reports.PrintJobWorkItem");
                this.m_PrintJobView = this.SmartPartManager.AddNewSmartPart("Torderel.Irw.SystemComponents.Reports.ReportPrintJobView", "Torderel.Irw.SystemComponents.Reports.ReportPrintJobView", this);
                this.m_Workspace.Show(this.m_PrintJobView);
                this.RegisterTerminatingResponsibleItems(this.m_Workspace, this.m_PrintJobView);
            }

            // The reader created here is disposed after all jobs in the file have run
            // synchronously. A reader passed in through JobReader is not disposed by this class.
            using (XmlReader reader = XmlReader.Create(jobfilename))
            {
                this.StartExternalPrintJobs(reader);
            }
        }

        /// <summary>
        /// Startet ein oder mehr Jobs über den XmlReader =&gt; nicht über Dateiname.
        /// </summary>
        /// <param name="jobreader">XmlReader der auf die Jobdefinitionen zeigt.</param>
        private void StartExternalPrintJobs(XmlReader jobreader)
        {
            try
            {
                XmlDocument jobs = new XmlDocument();
                jobs.Load(jobreader);
                XPathNavigator navi = jobs.DocumentElement.CreateNavigator();
                // Every attribute of the root element becomes a string State entry and overwrites
                // an existing key. For example, PrintJobCount="3" written by CreateReportJobFile
                // gives State["PrintJobCount"] = "3".
                foreach (XPathNavigator attr in navi.Select("@*"))
                {
                    this.State[attr.Name] = attr.Value;
                }

                this.StartExternalPrintJobs(navi);
            }
            catch (Exception ex)
            {
                ExceptionInfoDialog.Show(Helper.GetActiveTopWindow(this.m_Workspace), "Fehler bei der Ausgabe", null, ex);
                // Uses the same Part key that StartExternalPrintJob sets to Run, Ok or Error. Any
                // failure while loading or running the file ends with the value Error.
                this.State["Torderel.Irw.SystemComponents.Reports.ReportPrintJob.Part"] = "Error";
            }
        }

        /// <summary>
        /// Startet ein oder mehr Jobs.
        /// </summary>
        /// <param name="reportjobs">XmlReader sieht auf &lt;ReportJob&gt;-Element.</param>
        private void StartExternalPrintJobs(XPathNavigator reportjobs)
        {
            // A root ReportJob is run directly. Otherwise only the root's direct ReportJob
            // children are run, in document order, and deeper elements are not searched. A root
            // without such children does nothing and reports nothing.
            if (reportjobs.Name == "ReportJob")
            {
                this.StartExternalPrintJob(reportjobs);
            }
            else
            {
                foreach (XPathNavigator nav in reportjobs.Select("ReportJob"))
                {
                    this.StartExternalPrintJobs(nav);
                }
            }
        }

        private void StartExternalPrintJob(XPathNavigator reportjob)
        {
            Guard.ArgumentNotNull(reportjob, "reportjob");
            Guard.ArgumentMatchesCondition(reportjob.Name == "ReportJob", "reportjob.Name");

            using (var reg = new TraceScope(ReportsOPCodes.Workflow, "PrintNowWorkItem.StartExternalPrintJob"))
            {
                // A full blocking collection is forced before every single job.
                GC.Collect(2, GCCollectionMode.Forced);

                JobDefinition jobdef = new JobDefinition();
                XPathNavigator node = reportjob.SelectSingleNode("Context");
                Guard.ArgumentNotNull(node, "no context inside reportjob");
                XmlSerializer ser = new XmlSerializer(typeof(Torderel.Irw.Kernel.Context));
                // ReadSubtree limits deserialization to the Context element. It is read as
                // Torderel.Irw.Kernel.Context, so the writer's runtime context type must serialize
                // into that shape and element name.
                object obj = ser.Deserialize(node.ReadSubtree());

                this.Context = obj as Context;
                var context = this.Services.Get<IMainContextManager>();
                Guard.ArgumentNotNull(context, "IMainContextManager");
                var contextEx = context as IExtendedMainContextManager;
                Guard.ArgumentNotNull(contextEx, "IExtendedMainContextManager");
                // The main context is switched to the job's context before the print run, so the
                // job works against the context that was saved into the file.
                contextEx.Change(this.Context, false);

                node = reportjob.SelectSingleNode("JobDefinition");
                Guard.ArgumentNotNull(node, "no jobdefinition inside reportjob");
                XmlSerializer serji = new XmlSerializer(typeof(JobDefinition));
                obj = serji.Deserialize(node.ReadSubtree());
                // The deserialized definition is copied into a fresh JobDefinition, and then the
                // Standard bit is cleared while all other flags are kept.
                jobdef.Copy(obj as IJobDefinition);
                jobdef.Job = jobdef.Job & ~JobTypes.Standard;

                // lokale Ausgabe verhindert "Progress Allways"-Dlg
                if (jobdef.Node != null)
                {
                    XPathNavigator navi = jobdef.Node.CreateNavigator().SelectSingleNode("Reports");
                    if (navi != null)
                    {
                        string ot = navi.GetAttribute("OutputType", string.Empty);
                        // Because of the OR, one Online job keeps the flag true for the rest of
                        // this instance, including the idle-close check in StartExternalCmdline.
                        this.m_DontShowFinishDlg |= (ot == "Online");

                        // Only the DataOutput bits choose the wording. The range comparisons rely
                        // on the numeric order of the JobTypes values. For example, a Print job
                        // for package "A" gives the text Das Paket "A" wird gedruckt.
                        var jobtype = jobdef.Job & JobTypes.DataOutput;
                        string format = "Das Paket \"" + navi.GetAttribute("Name", string.Empty) + "\" wird ";
                        if (jobtype == JobTypes.Print)
                        {
                            format += "gedruckt";
                        }
                        else if (((jobtype >= JobTypes.Winword) && (jobtype <= JobTypes.Xml)) || (jobtype == JobTypes.Email))
                        {
                            format += "exportiert";
                        }
                        else if ((jobtype >= JobTypes.SmartDocument) && (jobtype <= JobTypes.Image))
                        {
                            format += "weitergegeben";
                        }
                        else
                        {
                            format += "ausgegeben";
                        }

                        this.State["Torderel.Irw.SystemComponents.Reports.ReportPrintJob.Text"] = format;
                    }
                }

                node = reportjob.SelectSingleNode("PrintManager");
                Guard.ArgumentNotNull(node, "no PrintManager inside reportjob");
                // The factory rebuilds the print manager from the serialized PrintManager element.
                // A null result stops the job through the guard below.
                jobdef.PrintManager = this.PrintManagerFactory.Create(node);

                Guard.ArgumentNotNull(jobdef.PrintManager, "PrintManagerFactory.Create failed");

                WorkItemBase printnowWorkitem = (WorkItemBase)this.m_WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Reports.PrintNowWorkItem");
                IPrintNowWorkItem piworkitem = printnowWorkitem as IPrintNowWorkItem;
                // If the manager does not return a work item that implements IPrintNowWorkItem,
                // this job is skipped silently, and neither Part nor Text records an outcome.
                if ((piworkitem == null) || (printnowWorkitem == null))
                {
                    return;
                }

                ((WorkItemBase)piworkitem).Context = this.Context;
                ((PrintNowWorkItem)piworkitem).SetJobDefinition(jobdef);
                ((PrintNowWorkItem)piworkitem).ShowAllMessagesModal = true;

                // This is an equality test, so only a job that is exactly Archive or exactly
                // Delete keeps its protocol mode. For example, Print gets ProtokollAppendModus
                // added to JobSub.
                if ((jobdef.Job != JobTypes.Archive) && (jobdef.Job != JobTypes.Delete))
                {
                    jobdef.JobSub = jobdef.JobSub | JobSubTypes.ProtokollAppendModus; // Für alle Jobs Append-Modus, außer Archive und Delete
                }

                if (this.m_Workspace != null)
                {
                    // Makes the child's views appear in this work item's workspace. When no view
                    // was created, the child uses its own default.
                    printnowWorkitem.DefaultWorkspaceKey = this.m_Workspace.Key;
                }

                this.State["Torderel.Irw.SystemComponents.Reports.ReportPrintJob.Part"] = "Run";

                // Forwards the caller's WaitUserControl setting and forces silent mode. The job
                // definition is also passed to the child through its State.
                printnowWorkitem.State["WaitUserControl"] = this.State["WaitUserControl"];
                printnowWorkitem.State["Silent"] = true;
                printnowWorkitem.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] = jobdef;
                printnowWorkitem.Run();
                // Any result other than Failed is reported as Ok, whatever the child's status is.
                if (printnowWorkitem.WorkItemResult != WorkItemResult.Failed)
                {
                    this.State["Torderel.Irw.SystemComponents.Reports.ReportPrintJob.Part"] = "Ok";
                }
                else
                {
                    this.State["Torderel.Irw.SystemComponents.Reports.ReportPrintJob.Part"] = "Error";
                }

                if (jobdef.PrintManager != null)
                {
                    // The print manager is ended after the child has run, whether the run
                    // succeeded or failed.
                    jobdef.PrintManager.EndManager();
                }

                reg.Done();

                this.Context = null;

                // The child is terminated here if Run left it open, so each job gets a fresh child
                // from GetWorkItem.
                if (printnowWorkitem.Status != WorkItemStatus.Closed)
                {
                    printnowWorkitem.Terminate();
                }
            }
        }

        /// <summary>
        /// Creates a reportjob-file.
        /// </summary>
        /// <param name="context">IContext who will print.</param>
        /// <param name="jobdef">Description of Jobs to print reports.</param>
        /// <param name="filename">Filename to create ,if empty => temp file created</param>
        /// <returns>Filename of the created reportjob-file, empty on error.</returns>
        public static string CreateReportJobFile(IContext context, JobDefinition jobdef, string filename)
        {
            try
            {
                string tmpfilename = filename;
                // A blank or null filename leads to a new temporary .xml file, whose full path is
                // returned.
                if (string.IsNullOrWhiteSpace(tmpfilename))
                {
                    tmpfilename = ReportTempFiles.CreateTempFileExtention(".xml", true).FullName;
                }

                // This changes the caller's JobDefinition: its Standard bit stays cleared after
                // the call.
                jobdef.Job = jobdef.Job & ~JobTypes.Standard;

                using (StreamWriter sw = File.CreateText(tmpfilename))
                {
                    // Fragment conformance and no XML declaration mean the output is just the
                    // ReportJob element, so the same writer method can also write into an existing
                    // document.
                    var writerSettings = new XmlWriterSettings
                        {
                            Indent = true,
                            OmitXmlDeclaration = true,
                            ConformanceLevel = ConformanceLevel.Fragment
                        };

                    using (XmlWriter writer = XmlWriter.Create(sw, writerSettings))
                    {
                        CreateReportJobFile(context, jobdef, writer);
                    }
                }

                return tmpfilename;
            }
            catch (Exception)
            {
            }

            // Any exception, including a null jobdef or an unwritable path, ends here with an
            // empty string and no trace.
            return string.Empty;
        }

        private static int PrintjobCount(string appl)
        {
            int count = 0;
            // When the key is missing, TryGetValue leaves count at 0 and the key is added. So the
            // first call for "A" returns 1, the second returns 2, and other keys count separately.
            if (!m_PrintjobCount4Appl.TryGetValue(appl, out count))
            {
                m_PrintjobCount4Appl.Add(appl, 0);
            }

            count++;
            m_PrintjobCount4Appl[appl] = count;
            return count;
        }

        private static void CreateReportJobFile(IContext context, JobDefinition jobdef, XmlWriter writer)
        {
            writer.WriteStartElement("ReportJob");

            // Job definitions without a TeilAnwendung all share the counter under "xx".
            var jobcount = PrintjobCount(jobdef.TeilAnwendung ?? "xx");
            writer.WriteAttributeString("PrintJobCount", XmlConvert.ToString(jobcount));

            // Context, job definition and print manager are serialized with their runtime types as
            // children of ReportJob. StartExternalPrintJob reads them back by the element names
            // Context, JobDefinition and PrintManager, and each of those elements must be present.
            XmlSerializer ser = new XmlSerializer(context.GetType());
            ser.Serialize(writer, context);
            XmlSerializer serji = new XmlSerializer(jobdef.GetType());
            serji.Serialize(writer, jobdef);
            if (jobdef.PrintManager != null)
            {
                Torderel.Irw.SystemComponents.Reports.PrintManager.PrintManagerFactory.Serialize(jobdef.PrintManager, writer);
            }

            writer.WriteEndElement(); // ReportJob
        }

        public static System.Diagnostics.Process StartReportJob(string progpath, string tempfilename)
        {
            return StartReportJob(progpath, tempfilename, false);
        }

        public static System.Diagnostics.Process StartReportJob(string progpath, string tempfilename, bool withprogressdlg)
        {
            // The path is wrapped in quotes in the argument string, so quotes inside it are
            // removed first. A null filename becomes an empty one.
            string safefilename = (tempfilename ?? string.Empty).Replace("\"", string.Empty);
            System.Diagnostics.Process irwIndependent = new System.Diagnostics.Process();
            irwIndependent.StartInfo = new System.Diagnostics.ProcessStartInfo
            {
                Arguments = "-ap:PrintProcess -a:Torderel.Irw.Common.Report.PrintProcess -file:\"" + safefilename + "\"" + (withprogressdlg ? " -ProgressDialog" : string.Empty),
                FileName = Path.Combine(progpath, "IRW.exe"),
            };
            // Starts IRW.exe from progpath without waiting. The caller gets the running Process
            // and can wait on it or watch it.
            irwIndependent.Start();

            return irwIndependent;
        }

        /// <summary>
        /// Startet einen Druck in einem anderen Prozess
        /// </summary>
        /// <param name="tempfilename">Name mit XmlJobs</param>
        void IPrintJobWorkItem.StartReportJob(string tempfilename)
        {
            // The interface entry starts the process without a progress dialog. The launched
            // process therefore shows no job view and closes its main form once it goes idle.
            var envService = this.Services.Get<ISpecificEnvironmentService>();
            string irwpath = envService.GetProgPathBasis();

            PrintJobWorkItem.StartReportJob(irwpath, tempfilename);
        }

        /// <summary>
        /// Creates a reportjob-file.
        /// </summary>
        /// <param name="context">IContext who will print.</param>
        /// <param name="jobdef">Description of Jobs to print reports.</param>
        /// <param name="filename">Filename to create ,if empty => temp file created</param>
        /// <returns>Filename of the created reportjob-file, empty on error.</returns>
        public string CreateReportJobFile(IContext context, IJobDefinition jobdef, string filename)
        {
            // The `as` cast turns any IJobDefinition that is not a JobDefinition into null. The
            // static method then fails inside its try and returns an empty string.
            return PrintJobWorkItem.CreateReportJobFile(context, jobdef as JobDefinition, filename);
        }

        /// <summary>
        /// Writes xml for a reportjob.
        /// </summary>
        /// <param name="context">IContext who will print.</param>
        /// <param name="jobdef">Description of Jobs to print reports.</param>
        /// <param name="writer">writer into create.</param>
        public void CreateReportJobFile(IContext context, IJobDefinition jobdef, XmlWriter writer)
        {
            // Unlike the file overload, this writes directly to the caller's writer and catches
            // nothing, so a null job definition or a serialization error reaches the caller.
            PrintJobWorkItem.CreateReportJobFile(context, jobdef as JobDefinition, writer);
        }
    }
}

/*
 * Lets several callers block Windows shutdown through one hidden, minimized form that is created
 * on first demand and shown while at least one caller holds a block. StartBlockingShutdown stores
 * the caller key and message and shows the form, and EndBlockingShutdown removes the key, then
 * either swaps in a remaining message or closes the form. HiddenForm registers a block reason on
 * Load and cancels or swallows session-ending messages until it is closed for any reason other
 * than shutdown. The remaining classes turn XML-serializable start page configuration objects into
 * read-only setup objects.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Torderel.Framework;
    using Torderel.Framework.ConfigurationModel;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.ResourceDataModel;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.Kernel;
    using Microsoft.Win32;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Framework.Diagnostics;

    /// <summary>
    /// Work Item for handling the shutdown blocking for operations such as saving data.
    /// </summary>
    [WorkItem("Torderel.Irw.AppFrame.BlockShutdownWorkItem", GlobalSingleton = true)]
    public class BlockShutdownWorkItem : ApplicationWorkItemBase, IBlockShutdownWorkItem
    {
        /// <summary>
        /// Maps each caller's work item key to its block message; the form stays open while this
        /// holds any entry.
        /// </summary>
        private readonly Dictionary<string, string> wiDictionary = new Dictionary<string, string>();
        private Form hiddenForm;
        private readonly IResourceDataManager rdm;
        /// <summary>
        /// Gates all blocking: when false, StartBlockingShutdown does nothing and hiddenForm stays
        /// null, so EndBlockingShutdown returns early.
        /// </summary>
        private readonly bool isMinimumVista;

        /// <summary>
        /// Initializes a new instance of the <see cref="BlockShutdownWorkItem" /> class.
        /// </summary>
        /// <param name="resourceDataManager">The resource data manager.</param>
        [InjectionConstructor]
        public BlockShutdownWorkItem([ServiceDependency] IResourceDataManager resourceDataManager)
        {
            this.rdm = resourceDataManager;

            // Set only for OS version 6.1 or later; for example 6.0 compares lower than 6.1 and
            // leaves the flag false.
            Version currOSVersion = Environment.OSVersion.Version;
            //Vista = 6.0
            if (currOSVersion.CompareTo(new Version(6, 1)) >= 0)
            {
                this.isMinimumVista = true;
            }

        }

        /// <summary>
        /// Called when the WorkItem is terminated.
        /// </summary>
        protected override void OnTerminated()
        {
            Tracer.Information(TraceCategories.Default, "BlockShutdownWorkItem: OnTerminated");

            // Clearing before closing means no key can keep the form alive after termination.
            this.wiDictionary.Clear();
            if (this.hiddenForm != null)
            {
                this.hiddenForm.Close();
            }
            base.OnTerminated();
        }

        /// <summary>
        /// Starts the blocking the system shutdown for UI operations.
        /// </summary>
        /// <param name="workitemKey">Key of owner workitem.</param>
        /// <param name="message">Information message if user tries to shutdown the system.</param>
        public void StartBlockingShutdown(string workitemKey, string message)
        {
            Guard.ArgumentNotNullOrEmptyString(workitemKey, "workitemKey");
            Guard.ArgumentNotNullOrEmptyString(message, "message");

            // On older systems the call is silently ignored rather than rejected.
            if (this.isMinimumVista)
            {
                if (this.hiddenForm == null)
                {
                    this.CreateHiddenForm();
                }
                try
                {
                    // A duplicate key keeps its first stored message, but the form's Text below
                    // still takes the new one.
                    this.wiDictionary.Add(workitemKey, message);
                }
                catch (ArgumentException)
                {
                }
                if (this.hiddenForm != null)
                {
                    this.hiddenForm.Name = message;
                    this.hiddenForm.Text = message;
                    this.hiddenForm.Icon = this.rdm.Get<Icon>("Torderel.Irw.Application.ApplicationProfile.Default_Icon", "Torderel.Irw.Basis.AppFrame");
                    // Load, and with it the block reason registration, runs only on the first Show
                    // of a form instance. Later calls only refresh Text, Name and Icon.
                    this.hiddenForm.Show();
                }
            }
        }

        /// <summary>
        /// Ends the blocking the system shutdown for UI operations.
        /// </summary>
        /// <param name="workitemKey">Key of owner workitem.</param>
        public void EndBlockingShutdown(string workitemKey)
        {
            Guard.ArgumentNotNullOrEmptyString(workitemKey, "workitemKey");

            // Null means blocking never started, the OS check failed, or the last block already
            // ended.
            if (this.hiddenForm == null)
            {
                return;
            }

            // Example: keys A (m1) and B (m2) started in that order; ending B leaves A, so the
            // form's Text becomes m1 and Tag keeps m2; ending A then closes the form.
            this.wiDictionary.Remove(workitemKey);
            if (this.wiDictionary.Any())
            {
                this.hiddenForm.Tag = this.hiddenForm.Text;
                this.hiddenForm.Text = this.wiDictionary.Last().Value;
                return;
            }

            // Setting the field to null lets the next StartBlockingShutdown build a fresh form,
            // which registers a new reason on its Load.
            this.hiddenForm.Close();
            this.hiddenForm = null;
        }

        /// <summary>
        /// Creates the hidden form.
        /// </summary>
        private void CreateHiddenForm()
        {
            if (this.hiddenForm != null)
            {
                // existing form
                return;
            }

            this.hiddenForm = new HiddenForm();
        }
    }

    /// <summary>
    /// Blocking shutdown Windows-Form for Vista and higher.
    /// </summary>
    internal sealed class HiddenForm : Form
    {
        private const int WM_QUERYENDSESSION = 0x0011;
        private const int WM_ENDSESSION = 0x0016;
        /// <summary>
        /// Passed with SHUTDOWN_NORETRY to SetProcessShutdownParameters when the form is built,
        /// setting the shutdown level and flags for the whole process, not just this window.
        /// </summary>
        private const uint SHUTDOWN_LEVEL = 0x3FF;
        private const uint SHUTDOWN_NORETRY = 0x1;

        /// <summary>
        /// Once true, WndProc drops the session-ending messages; Load, SessionEnding and a shutdown
        /// close attempt all set it.
        /// </summary>
        private bool isBlocked;
        private readonly IContainer components;

        [DllImport("user32.dll")]
        private static extern bool ShutdownBlockReasonCreate(IntPtr hWnd, [MarshalAs(UnmanagedType.LPWStr)] string pwszReason);

        [DllImport("user32.dll")]
        private static extern bool ShutdownBlockReasonDestroy(IntPtr hWnd);

        [DllImport("kernel32.dll")]
        private static extern bool SetProcessShutdownParameters(uint dwLevel, uint dwFlags);

        public HiddenForm()
        {
            this.isBlocked = false;
            this.InitializeComponent();
        }

        /// <summary>
        /// The reason string is taken from Text at load time, so StartBlockingShutdown must set
        /// Text before Show.
        /// </summary>
        private void HiddenFormLoad(object sender, EventArgs e)
        {
            SystemEvents.SessionEnding += this.SystemEventsSessionEnding;
            ShutdownBlockReasonCreate(this.Handle, this.Text);
            this.isBlocked = true;
        }

        /// <summary>
        /// Cancelling SessionEnding asks the system not to end the session while this form exists.
        /// </summary>
        private void SystemEventsSessionEnding(object sender, SessionEndingEventArgs e)
        {
            this.isBlocked = true;
            e.Cancel = true;
        }

        private void HiddenFormFormClosing(object sender, FormClosingEventArgs e)
        {
            // A close triggered by Windows shutdown is refused, so the form and its block survive;
            // any other close falls through and releases the block.
            if (e.CloseReason == CloseReason.WindowsShutDown)
            {
                e.Cancel = true;
                this.isBlocked = true;
                return;
            }

            // Destroying the reason and unhooking the static SessionEnding event keeps the closed
            // form from being held by SystemEvents.
            ShutdownBlockReasonDestroy(this.Handle);
            SystemEvents.SessionEnding -= this.SystemEventsSessionEnding;
        }

        protected override void WndProc(ref Message aMessage)
        {
            if (this.isBlocked)
            {
                // Returning without calling base.WndProc keeps the default handling from seeing
                // either message.
                if (aMessage.Msg == WM_QUERYENDSESSION || aMessage.Msg == WM_ENDSESSION)
                {
                    return;
                }
            }
            base.WndProc(ref aMessage);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a zero-sized, borderless, minimized form hidden from the taskbar, and wires Load
        /// and FormClosing to the blocking handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(0, 0);
            this.FormBorderStyle = FormBorderStyle.None;
            this.WindowState = FormWindowState.Minimized;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.HiddenFormLoad);
            this.FormClosing += new FormClosingEventHandler(this.HiddenFormFormClosing);
            this.ResumeLayout(false);

            SetProcessShutdownParameters(SHUTDOWN_LEVEL, SHUTDOWN_NORETRY);
        }
    }

    /// <summary>
    /// Diese Wrapper-Klasse ist notwendig, um die Konfiguration innerhalb der Basis abspeichern zu können (das Gesamt-Objekt kann nicht serialisiert werden).
    /// </summary>
    [ConfigurationSerializable(typeof(StartPageSetupXml))]
    public sealed class StartPageSetup
    {
        private readonly List<StartPageWorkItemSetup> startpageWorkItems = new List<StartPageWorkItemSetup>();

        public StartPageSetup()
        {
        }

        public StartPageSetup(object data)
        {
            // Null data throws; data of any type other than StartPageSetupXml yields an empty
            // setup with a null AppProfile.
            Guard.ArgumentNotNull(data, "data");

            StartPageSetupXml value = data as StartPageSetupXml;
            if (value != null)
            {
                this.AppProfile = value.AppProfile;

                // A missing workItemKeys array leaves the list empty; items otherwise keep the
                // order of the XML.
                if (value.WorkItemKeys != null)
                {
                    foreach (StartPageWorkItemXml dir in value.WorkItemKeys)
                    {
                        this.startpageWorkItems.Add(new StartPageWorkItemSetup(dir));
                    }
                }
            }
        }

        public string AppProfile { get; private set; }

        public List<StartPageWorkItemSetup> StartPageWorkItems
        {
            get { return startpageWorkItems; }
        }
    }

    /// <summary>
    /// Diese Wrapper-Klasse ist notwendig, um die Konfiguration innerhalb der Basis abspeichern zu können
    /// (Interfaces mit Properties können losgelöst von einer Klasse nicht geschrieben werden).
    /// </summary>
    [System.Serializable]
    [System.Xml.Serialization.XmlSerializerAssembly]
    [System.Xml.Serialization.XmlRoot("startPageSetup")]
    public sealed class StartPageSetupXml
    {
        [System.Xml.Serialization.XmlAttribute("appProfile")]
        public string AppProfile { get; set; }

        [System.Xml.Serialization.XmlArray("workItemKeys")]
        [System.Xml.Serialization.XmlArrayItem("workItemKey")]
        public StartPageWorkItemXml[] WorkItemKeys { get; set; }
    }

    /// <summary>
    /// Diese Wrapper-Klasse ist notwendig, um die Konfiguration innerhalb der Basis abspeichern zu können
    /// (Interfaces mit Properties können losgelöst von einer Klasse nicht geschrieben werden).
    /// </summary>
    [System.Serializable]
    [System.Xml.Serialization.XmlSerializerAssembly]
    [System.Xml.Serialization.XmlRoot("workItemKey")]
    public sealed class StartPageWorkItemXml
    {
        [System.Xml.Serialization.XmlAttribute("derivate")]
        public string Derivate { get; set; }

        [System.Xml.Serialization.XmlAttribute("readMode")]
        public string ReadMode { get; set; }

        [System.Xml.Serialization.XmlAttribute("key")]
        public string Key { get; set; }
    }

    /// <summary>
    /// Diese Wrapper-Klasse ist notwendig, um die Konfiguration innerhalb der Basis abspeichern zu können (das Gesamt-Objekt kann nicht serialisiert werden).
    /// </summary>
    [ConfigurationSerializable(typeof(StartPageWorkItemXml))]
    public sealed class StartPageWorkItemSetup
    {
        public StartPageWorkItemSetup()
        {
        }

        public StartPageWorkItemSetup(object data)
        {
            // Null or non-matching data leaves Derivate, ReadMode and Key null.
            if (data != null)
            {
                StartPageWorkItemXml value = data as StartPageWorkItemXml;
                if (value != null)
                {
                    this.Derivate = value.Derivate;
                    this.ReadMode = value.ReadMode;
                    this.Key = value.Key;
                }
            }
        }

        public string Derivate { get; private set; }

        public string ReadMode { get; private set; }

        public string Key { get; private set; }
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
    public class AutoUpdatePanel : UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox m_ListBoxHistorie;
        private System.Windows.Forms.TextBox m_TextBoxDirectory;
        private System.Windows.Forms.Button m_ButtonDirectory;
        private System.Windows.Forms.FlowLayoutPanel m_FlowPanelDirectory;
        private System.Windows.Forms.CheckBox m_CheckBoxAutoUpdate;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (m_FileSystemWatcher != null)
            {
                m_FileSystemWatcher.EnableRaisingEvents = false;
                m_FileSystemWatcher.Changed -= FileSystemWatcher_Changed;
                m_FileSystemWatcher.Deleted -= FileSystemWatcher_Changed;
                m_FileSystemWatcher.Renamed -= FileSystemWatcher_Changed;
                m_FileSystemWatcher.Created -= FileSystemWatcher_Changed;
                m_FileSystemWatcher.Dispose();
                m_FileSystemWatcher = null;
            }

            System.Windows.Forms.Application.Idle -= Application_IdleFileSystemWatcher;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (this.DiagnosticsWorkItem != null)
            {
                DiagnosticsWorkItem.ArchiveChanged -= DiagnosticsWorkItem_ArchiveChanged;
            }
            base.Dispose(disposing);
        }

        #region Backfield
        private DiagnosticsWorkItem m_DiagnosticsWorkItem;

        private FileSystemWatcher m_FileSystemWatcher = new FileSystemWatcher();
        private List<FileSystemEventArgs> m_FileSystemEvents = new List<FileSystemEventArgs>();
        #endregion Backfield
        #region Properties
        /// <summary>
        /// Gets or sets the diagnostics work item.
        /// </summary>
        /// <value>The diagnostics work item.</value>
        public DiagnosticsWorkItem DiagnosticsWorkItem
        {
            get
            {
                return this.m_DiagnosticsWorkItem;
            }
            set
            {
                this.m_DiagnosticsWorkItem = value;
                if (this.DiagnosticsWorkItem != null)
                {
                    this.m_TextBoxDirectory.Text = this.DiagnosticsWorkItem.Settings.AutoUpdatePath;
                    this.DiagnosticsWorkItem.ArchiveChanged += this.DiagnosticsWorkItem_ArchiveChanged;
                }
            }
        }

        /// <summary>
        /// Gets the report server.
        /// </summary>
        public ReportServer ReportServer
        {
            get
            {
                return this.m_DiagnosticsWorkItem.ReportServer as ReportServer;
            }
        }
        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoUpdatePanel"/> class.
        /// </summary>
        public AutoUpdatePanel()
        {
            this.InitializeComponent();

            m_TextBoxDirectory.Text = Path.GetPathRoot(Path.GetTempPath());
            m_FileSystemWatcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName;

            m_FileSystemWatcher.Changed += new FileSystemEventHandler(this.FileSystemWatcher_Changed);
            m_FileSystemWatcher.Deleted += new FileSystemEventHandler(this.FileSystemWatcher_Changed);
            m_FileSystemWatcher.Renamed += new RenamedEventHandler(this.FileSystemWatcher_Changed);
            m_FileSystemWatcher.Created += new FileSystemEventHandler(this.FileSystemWatcher_Changed);

            m_FileSystemWatcher.Path = m_TextBoxDirectory.Text;
            m_FileSystemWatcher.IncludeSubdirectories = true;

            m_FileSystemWatcher.SynchronizingObject = this;
        }

        #region Events
        #region Events Window
        #region Events Textbox
        private void m_TextBoxDirectory_TextChanged(object sender, EventArgs e)
        {
            bool watch = Directory.Exists(m_TextBoxDirectory.Text);
            m_CheckBoxAutoUpdate.Enabled = watch;

            if (watch && this.DiagnosticsWorkItem != null)
            {
                this.DiagnosticsWorkItem.Settings.AutoUpdatePath = m_TextBoxDirectory.Text;
            }

            m_CheckBoxAutoUpdate.Checked = false;
        }
        #endregion Events Textbox
        #region Events Checkbox
        private void m_CheckBoxAutoUpdate_CheckedChanged(object sender, EventArgs e)
        {
            if (m_CheckBoxAutoUpdate.Checked)
            {
                StartWatching();
            }
            else
            {
                StopWatching();
            }
        }
        #endregion Events Checkbox
        #endregion Events Window

        #region Events Diagnostics Workitem

        private void StopWatching()
        {
            m_FileSystemWatcher.EnableRaisingEvents = false;
        }

        private void StartWatching()
        {
            m_FileSystemWatcher.Path = m_TextBoxDirectory.Text;
            m_FileSystemWatcher.EnableRaisingEvents = true;
            m_ListBoxHistorie.Items.Clear();
        }

        private void DiagnosticsWorkItem_ArchiveChanged(object sender, Framework.EventModel.DataEventArgs<string> e)
        {
            if (m_ListBoxHistorie != null)
            {
                m_ListBoxHistorie.Items.Insert(0, e.Data + " im Archiv geändert");
            }
        }

        #endregion Events Diagnostics Workitem

        private void FileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            try
            {
                string fullPath = e.FullPath;

                int index = fullPath.LastIndexOf('~');
                if (index > 0)
                {
                    fullPath = fullPath.Remove(index);
                }

                if (e.ChangeType == WatcherChangeTypes.Deleted ? (fullPath != e.FullPath || File.Exists(fullPath)) : !File.Exists(fullPath))
                {
                    return;
                }

                if (Path.GetExtension(fullPath).ToLower() == ".tmp")
                {
                    return;
                }

                FileInfo fileInfo = new FileInfo(fullPath);

                System.Windows.Forms.Application.Idle -= Application_IdleFileSystemWatcher;
                System.Windows.Forms.Application.Idle += Application_IdleFileSystemWatcher;
                if (!m_FileSystemEvents.Exists(eventargs => (((eventargs.ChangeType == e.ChangeType) && (eventargs.FullPath == e.FullPath)))))
                {
                    m_FileSystemEvents.Add(e);
                }
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.Common, ex);
            }
        }

        private void Application_IdleFileSystemWatcher(object sender, EventArgs e)
        {
            string curDir = Environment.CurrentDirectory;
            try
            {
                System.Windows.Forms.Application.Idle -= Application_IdleFileSystemWatcher;
                Environment.CurrentDirectory = m_TextBoxDirectory.Text;

                foreach (FileSystemEventArgs fileSystemEventArgs in m_FileSystemEvents)
                {
                    string fullpath = fileSystemEventArgs.FullPath;

                    int index = fullpath.LastIndexOf('~');
                    if (index > 0)
                    {
                        fullpath = fullpath.Remove(index);
                    }

                    FileInfo fileInfo = new FileInfo(fullpath);
                    if (!fileInfo.Exists && fileSystemEventArgs.ChangeType == WatcherChangeTypes.Deleted)
                    {
                        m_ListBoxHistorie.Items.Insert(0, fullpath + " wird aus Archiv gelöscht");
                        this.DiagnosticsWorkItem.RemoveFromArchiv((string)null, fullpath);
                    }
                    if (fileInfo.Exists)
                    {
                        int i;
                        for (i = 0; i < 5; i++)
                        {
                            try
                            {
                                using (FileStream stream = Helper.OpenRead(fileInfo))
                                {
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                Kernel.Helper.TraceError(ReportsOPCodes.Common, ex);
                                Thread.Sleep(500);
                            }
                        }
                        if (i == 5)
                        {
                            m_ListBoxHistorie.Items.Insert(0, fullpath + " kann nicht zum Lesen geöffnet werden");
                            fullpath = null;
                        }

                        if (!string.IsNullOrEmpty(fullpath))
                        {
                            switch (fileSystemEventArgs.ChangeType)
                            {
                                case WatcherChangeTypes.Created | WatcherChangeTypes.Deleted:
                                    break;
                                case WatcherChangeTypes.Created:
                                    m_ListBoxHistorie.Items.Insert(0, fullpath + " wird ins Archiv aufgenommen");
                                    this.DiagnosticsWorkItem.PutFileIntoArchiv(null, fullpath);
                                    break;
                                case WatcherChangeTypes.Renamed:
                                    m_ListBoxHistorie.Items.Insert(0, fullpath + " wird ins Archiv aufgenommen rename");
                                    this.DiagnosticsWorkItem.PutFileIntoArchiv(null, fullpath);
                                    break;
                                case WatcherChangeTypes.Deleted:
                                    m_ListBoxHistorie.Items.Insert(0, fullpath + " wird aus Archiv gelöscht");
                                    this.DiagnosticsWorkItem.RemoveFromArchiv((string)null, fullpath);
                                    break;
                                case WatcherChangeTypes.Changed:
                                    m_ListBoxHistorie.Items.Insert(0, fullpath + " wird im Archiv geändert");
                                    this.DiagnosticsWorkItem.PutFileIntoArchiv(null, fullpath);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.Common, ex);
            }
            finally
            {
                Environment.CurrentDirectory = curDir;
                m_FileSystemEvents.Clear();
            }
        }
        #endregion Events

        private void m_ButtonDirectory_Click(object sender, EventArgs eventArgs)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.SelectedPath = m_TextBoxDirectory.Text;
            fbd.Description = "Reports-Verzeichnis";

            if (fbd.ShowDialog(this) == DialogResult.OK)
            {
                m_TextBoxDirectory.Text = fbd.SelectedPath;
            }

            fbd.Dispose();
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            m_ListBoxHistorie = new System.Windows.Forms.ListBox();
            m_TextBoxDirectory = new System.Windows.Forms.TextBox();
            m_ButtonDirectory = new System.Windows.Forms.Button();
            m_FlowPanelDirectory = new System.Windows.Forms.FlowLayoutPanel();
            m_CheckBoxAutoUpdate = new System.Windows.Forms.CheckBox();
            m_FlowPanelDirectory.SuspendLayout();
            this.SuspendLayout();

            m_ListBoxHistorie.Dock = DockStyle.Fill;
            m_ListBoxHistorie.FormattingEnabled = true;
            m_ListBoxHistorie.Location = new System.Drawing.Point(5, 66);
            m_ListBoxHistorie.Name = "m_ListBoxHistorie";
            m_ListBoxHistorie.Size = new System.Drawing.Size(284, 212);
            m_ListBoxHistorie.TabIndex = 0;
            // 
            // m_TextBoxDirectory
            // 
            m_TextBoxDirectory.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            m_TextBoxDirectory.AutoCompleteSource = AutoCompleteSource.FileSystemDirectories;
            m_TextBoxDirectory.Location = new System.Drawing.Point(8, 8);
            m_TextBoxDirectory.Name = "m_TextBoxDirectory";
            m_TextBoxDirectory.Size = new System.Drawing.Size(237, 20);
            m_TextBoxDirectory.TabIndex = 1;
            m_TextBoxDirectory.Text = "c:\\";
            m_TextBoxDirectory.TextChanged += new EventHandler(this.m_TextBoxDirectory_TextChanged);
            // 
            // m_ButtonDirectory
            // 
            m_ButtonDirectory.AutoSize = true;
            m_ButtonDirectory.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            m_ButtonDirectory.Location = new System.Drawing.Point(251, 8);
            m_ButtonDirectory.MaximumSize = new System.Drawing.Size(23, 23);
            m_ButtonDirectory.MinimumSize = new System.Drawing.Size(23, 23);
            m_ButtonDirectory.Name = "m_ButtonDirectory";
            m_ButtonDirectory.Size = new System.Drawing.Size(23, 23);
            m_ButtonDirectory.TabIndex = 2;
            m_ButtonDirectory.Text = "...";
            m_ButtonDirectory.UseVisualStyleBackColor = true;
            m_ButtonDirectory.Click += new EventHandler(this.m_ButtonDirectory_Click);
            // 
            // m_FlowPanelDirectory
            // 
            m_FlowPanelDirectory.Controls.Add(m_TextBoxDirectory);
            m_FlowPanelDirectory.Controls.Add(m_ButtonDirectory);
            m_FlowPanelDirectory.Controls.Add(m_CheckBoxAutoUpdate);            
            m_FlowPanelDirectory.Dock = DockStyle.Top;
            m_FlowPanelDirectory.Location = new Point(5, 5);
            m_FlowPanelDirectory.Name = "m_FlowPanelDirectory";
            m_FlowPanelDirectory.Padding = new Padding(5);
            m_FlowPanelDirectory.Size = new Size(284, 61);
            m_FlowPanelDirectory.TabIndex = 3;
            // 
            // m_CheckBoxAutoUpdate
            // 
            m_CheckBoxAutoUpdate.AutoSize = true;
            m_CheckBoxAutoUpdate.Location = new Point(8, 37);
            m_CheckBoxAutoUpdate.Name = "m_CheckBoxAutoUpdate";
            m_CheckBoxAutoUpdate.Size = new Size(109, 17);
            m_CheckBoxAutoUpdate.TabIndex = 3;
            m_CheckBoxAutoUpdate.Text = "AutoUpdate aktiv";
            m_CheckBoxAutoUpdate.UseVisualStyleBackColor = true;
            m_CheckBoxAutoUpdate.CheckedChanged += new EventHandler(this.m_CheckBoxAutoUpdate_CheckedChanged);
            // 
            // AutoUpdatePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(m_ListBoxHistorie);
            this.Controls.Add(m_FlowPanelDirectory);
            this.Name = "AutoUpdatePanel";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(294, 292);
            m_FlowPanelDirectory.ResumeLayout(false);
            m_FlowPanelDirectory.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

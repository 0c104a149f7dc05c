/*
 * Shows one collapsible panel per application returned by the ReportServer. Each panel holds a
 * grid of that application's report files, and the grid is built the first time the panel is
 * expanded. Files dropped onto a panel, either as plain file paths or as an Outlook-style file
 * group, go to the DiagnosticsWorkItem to be put into that application's archive. The work item's
 * ArchiveChanged event then reloads the matching panel's grid. Grid selection writes an "app/row"
 * key back to the work item, and double-click and drag act on the work item's current href.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;

using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using System.Drawing;
using Torderel.Framework.EventModel;

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
	public partial class AnwendungenPage : FlowLayoutPanel
	{
		public AnwendungenPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Must be set before the control is created, because Init and the ReportServer property
		/// dereference it without a null check.
		/// </summary>
		DiagnosticsWorkItem m_DiagnosticsWorkItem;
		public DiagnosticsWorkItem DiagnosticsWorkItem
		{
			get { return m_DiagnosticsWorkItem; }
			set { m_DiagnosticsWorkItem = value; }
		}

		public ReportServer ReportServer
		{
			// Yields null if the work item's ReportServer is not of this ReportServer type.
			get { return m_DiagnosticsWorkItem.ReportServer as ReportServer; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
				if (m_DiagnosticsWorkItem != null)
				{
					// Detaches the handler added in Init, so the work item's event no longer
					// reaches this page once it is disposed.
					m_DiagnosticsWorkItem.ArchiveChanged -= new EventHandler<DataEventArgs<string>>(DiagnosticsWorkItem_ArchiveChanged);
					m_DiagnosticsWorkItem = null;
				}
			}
			base.Dispose(disposing);
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			Init();
		}

		void Init()
		{
			// Clears earlier panels, so that a repeated Init starts from an empty page instead of
			// adding duplicates.
			Controls.Clear();

			AutoScroll = true;

			foreach (string appName in ReportServer.GetApplications())
			{
				ExtendedCollapsiblePanel p = new ExtendedCollapsiblePanel();

				p.Parent = this;
				p.MaximumSize = new Size(500, 500);
				p.Size = new Size(500, 50);
				p.Tag = appName;
				p.Caption = appName;
				// Name is the application name so that DiagnosticsWorkItem_ArchiveChanged can find
				// the panel through Controls[app]. Tag and Caption carry the same name for the
				// grid handlers and the archive calls.
				p.Name = appName;

				p.PanelState = ExtendedCollapsiblePanelState.Stored;
				// No grid is created here; panel_Expanded builds it on the panel's first
				// expansion.
				p.Expanded += new EventHandler(panel_Expanded);
				p.AllowDrop = true;
				p.DragEnter += new DragEventHandler(panel_DragEnter);
				p.DragDrop += new DragEventHandler(panel_DragDrop);
			}

			DiagnosticsWorkItem.ArchiveChanged += new EventHandler<DataEventArgs<string>>(DiagnosticsWorkItem_ArchiveChanged);
		}

		void DiagnosticsWorkItem_ArchiveChanged(object sender, DataEventArgs<string> e)
		{
			string href = e.Data;

			string app;
			string archive;
			// Splits the href into application and archive parts, and only the application part is
			// used to pick the panel.
			ReportServer.MakeApplicationNameFromHRef(href, out app, out archive);

			ExtendedCollapsiblePanel p = this.Controls[app] as ExtendedCollapsiblePanel;
			if (p == null)
			{
				return;
			}
			// A panel that has not been expanded yet has no grid, so SetReportsToGrid returns
			// without loading anything.
			SetReportsToGrid(p);
		}

		void panel_DragDrop(object sender, DragEventArgs e)
		{
			ExtendedCollapsiblePanel p = sender as ExtendedCollapsiblePanel;
			if (p == null)
			{
				return;
			}

			// Plain file paths take precedence. Only when they are absent does the code fall back
			// to DragDropFiles, whose FileInfo results are archived under the panel's caption in
			// the same way.
			string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];

			if (files != null && files.Length > 0)
			{
				foreach (string file in files)
				{
					DiagnosticsWorkItem.PutFileIntoArchiv(p.Caption, file);
				}
				return;
			}

			IList<FileInfo> outlookFiles = DragDropFiles.GetFiles(e.Data);

			foreach (FileInfo file in outlookFiles)
			{
				DiagnosticsWorkItem.PutFileIntoArchiv(p.Caption, file.FullName);
			}
		}

		void panel_DragEnter(object sender, DragEventArgs e)
		{
			// Abfrage auf Outlook-Format

			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				// Copy is offered for plain file paths and, through FileGroupDescriptor, for
				// Outlook-style file groups; panel_DragDrop handles both.
				e.Effect = DragDropEffects.Copy;
			}
			else if (e.Data.GetDataPresent("FileGroupDescriptor"))
			{
				e.Effect = DragDropEffects.Copy;
			}
		}

		void panel_Expanded(object sender, EventArgs e)
		{
			ExtendedCollapsiblePanel p = sender as ExtendedCollapsiblePanel;
			if (p == null)
			{
				return;
			}

			// A panel that already has a child holds its grid, so expanding it again does nothing.
			if (p.Controls.Count > 0)
			{
				return;
			}

			ExtendedGrid grid = new ExtendedGrid();

			try
			{
				grid.Dock = DockStyle.Fill;
				grid.Visible = true;
				grid.SortedColumnsEffect = SortedColumnsEffect.Merged;

				// The grid is parented before loading because SetReportsToGrid reads it as the
				// panel's first control.
				grid.Parent = p;

				MenuItem mi = new MenuItem("Löschen", grid_RowDelete);
				mi.Tag = grid;
				grid.ContextMenu = new ContextMenu(new MenuItem[] { mi });

				SetReportsToGrid(p);

				// Removing the handler after a successful build makes the build run once per
				// panel.
				p.Expanded -= new EventHandler(panel_Expanded);

				grid.SelectionChanged += new EventHandler<SelectionChangedEventArgs>(grid_SelectionChanged);
				grid.SelectionDrag += new EventHandler<CancelEventArgs>(grid_SelectionDrag);
				grid.DoubleClickSelectedRow += new EventHandler<DoubleClickEventArgs>(grid_DoubleClickSelectedRow);
			}
			catch
			{
				// Disposing a control removes it from its parent, so the panel is empty again;
				// with the Expanded handler still attached, the next expansion tries again.
				grid.Dispose();
			}
		}

		void grid_DoubleClickSelectedRow(object sender, DoubleClickEventArgs e)
		{
			ExtendedGrid grid = sender as ExtendedGrid;

			if (grid != null && grid.Selection.Rows.Count > 0)
			{
				// Uses the work item's current href rather than the clicked row. The file is
				// marked read-only and then opened by the shell with its associated program.
				string file = ReportServer.GetReportFile(DiagnosticsWorkItem.CurrentHRef);
				FileInfo f = new FileInfo(file);
				f.Attributes = f.Attributes | FileAttributes.ReadOnly;
				System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
				startInfo.UseShellExecute = true;
				startInfo.FileName = file;

				Cursor.Current = Cursors.WaitCursor;

				System.Diagnostics.Process.Start(startInfo);
			}
		}

		void grid_SelectionDrag(object sender, CancelEventArgs e)
		{
			Control c = sender as Control;
			if (c == null)
			{
				return;
			}

			// The handler is subscribed on the grid, so the sender is the grid itself.
			ExtendedGrid grid = c as ExtendedGrid;
			if (grid != null)
			{
				// Without a current href no drag starts; otherwise the report file's path is
				// offered to drop targets as a file-drop copy.
				string href = DiagnosticsWorkItem.CurrentHRef;
				if (!String.IsNullOrEmpty(href))
				{
					string file = ReportServer.GetReportFile(href);

					DataObject df = new DataObject();
					StringCollection stringCollection = new StringCollection();
					stringCollection.Add(file);
					df.SetFileDropList(stringCollection);

					grid.DoDragDrop(df, DragDropEffects.Copy);
				}
			}
		}

		void grid_RowDelete(object sender, EventArgs e)
		{
			MenuItem mi = sender as MenuItem;

			ExtendedGrid grid = null;
			if (mi != null)
				grid = mi.Tag as ExtendedGrid;

			if (grid != null && grid.Selection.Rows.Count > 0)
			{
				string panelName = grid.Parent.Tag.ToString();
				// Builds the same "app/row" key as grid_SelectionChanged from the panel's Tag and
				// the first selected row, and passes null as the file.
				DiagnosticsWorkItem.PutFileIntoArchiv(panelName + "/" + grid.Selection.Rows[0].BindedObject.ToString(), null);
			}
		}

		void grid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ExtendedGrid grid = sender as ExtendedGrid;

			if (grid != null && e.Selection.Rows.Count > 0)
			{
				string panelName = grid.Parent.Tag.ToString();
				// Only the first selected row counts; for example, panel "App1" and a row bound to
				// "a.rtf" give "App1/a.rtf".
				DiagnosticsWorkItem.CurrentSelection = panelName + "/" + e.Selection.Rows[0].BindedObject.ToString();
			}
		}

		void SetReportsToGrid(ExtendedCollapsiblePanel panel)
		{
			if (panel == null || panel.Controls.Count <= 0)
			{
				return;
			}
			ExtendedGrid grid = panel.Controls[0] as ExtendedGrid;
			string app = panel.Caption;
			// The BindingSource is created on the first call and reused afterwards. Nulling its
			// DataSource before assigning the new file list forces a rebind even if the same list
			// instance comes back.
			System.Windows.Forms.BindingSource binding = grid.DataSource as System.Windows.Forms.BindingSource;
			if (binding == null)
			{
				binding = new System.Windows.Forms.BindingSource();
				grid.DataSource = binding;
			}
			binding.SuspendBinding();
			binding.DataSource = null;
			binding.DataSource = ReportServer.GetFiles(app);
			binding.ResumeBinding();

			// Größe anpassen

			IList<GridRow> rows = grid.GetVisibleRows(0);

			if (rows.Count > 0)
			{
				// Height covers the rows plus two rows of room, capped at 500 minus the panel's
				// top. With 20 px rows and PanelRect.Top 30, 3 rows give Min(470, 100) = 100 and
				// 30 rows give Min(470, 640) = 470; no rows gives 30.
				panel.PanelHeight = System.Math.Min(500 - panel.PanelRect.Top, (2 + rows.Count) * rows[0].Height);
			}
			else
			{
				panel.PanelHeight = 30;
			}
		}
	}
}

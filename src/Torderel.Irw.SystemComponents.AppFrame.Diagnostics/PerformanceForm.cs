/*
 * Shows live process and garbage-collector figures in a read-only property grid. Each reading is a
 * new PerformanceFigures snapshot whose values are fixed when it is built. RefreshFigures swaps
 * that snapshot into the grid once when the form loads, then on every tick of a one-second Windows
 * Forms timer. The timer ticks on the UI thread, so the grid can be touched directly. The timer is
 * disposed with the form, and the form closes when its work item terminates.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Shows the performance figures of the running program (memory, garbage collections, threads,
    /// handles, processor time), read afresh every second while the window is open.
    /// </summary>
    internal class PerformanceForm : Form
    {
        private readonly WorkItem parentWorkItem;
        private readonly PropertyGrid propertyGrid;
        private readonly Timer refreshTimer;

        public PerformanceForm(WorkItem parentWorkItem)
        {
            Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");
            this.parentWorkItem = parentWorkItem;

            this.Text = "Performance";
            this.Size = new Size(450, 500);
            this.StartPosition = FormStartPosition.CenterScreen;

            propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, Name = "propertyGridPerformance", ToolbarVisible = false, HelpVisible = false };
            Button buttonClose = new Button { Text = "Close", Dock = DockStyle.Bottom };
            buttonClose.Click += (sender, e) => Close();
            this.Controls.Add(propertyGrid);
            this.Controls.Add(buttonClose);

            refreshTimer = new Timer { Interval = 1000 };
            refreshTimer.Tick += (sender, e) => RefreshFigures();
            // Filling the grid on Load shows figures at once instead of after the first tick.
            // Starting the timer here rather than in the constructor keeps it from ticking before
            // the window exists.
            this.Load += (sender, e) =>
            {
                RefreshFigures();
                refreshTimer.Start();
            };

            // The window closes together with its work item, so it never outlives it.
            this.parentWorkItem.Terminated += OnParentWorkItemTerminated;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing the timer stops its ticks, so RefreshFigures is no longer called for a
                // disposed form.
                refreshTimer.Dispose();
                parentWorkItem.Terminated -= OnParentWorkItemTerminated;
            }

            base.Dispose(disposing);
        }

        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            Close();
        }

        private void RefreshFigures()
        {
            // A new object each time makes the grid read every property afresh, and the previous
            // snapshot is dropped.
            propertyGrid.SelectedObject = new PerformanceFigures();
        }

        /// <summary>
        /// One reading of the figures.
        /// </summary>
        private sealed class PerformanceFigures
        {
            public PerformanceFigures()
            {
                // Process holds an operating-system handle, so the using block releases it after
                // each reading.
                using (Process process = Process.GetCurrentProcess())
                {
                    // Shifting right by 20 divides by 1,048,576 and truncates to whole MiB:
                    // 1,572,864 bytes gives 1.
                    WorkingSetMB = process.WorkingSet64 >> 20;
                    PrivateMemoryMB = process.PrivateMemorySize64 >> 20;
                    VirtualMemoryMB = process.VirtualMemorySize64 >> 20;
                    Threads = process.Threads.Count;
                    Handles = process.HandleCount;
                    TotalProcessorTime = process.TotalProcessorTime;
                    StartTime = process.StartTime;
                }

                // Passing false reads the heap size without forcing a collection, so taking the
                // reading does not itself raise the collection counts below.
                ManagedHeapMB = GC.GetTotalMemory(false) >> 20;
                Gen0Collections = GC.CollectionCount(0);
                Gen1Collections = GC.CollectionCount(1);
                Gen2Collections = GC.CollectionCount(2);
            }

            public long WorkingSetMB { get; private set; }

            public long PrivateMemoryMB { get; private set; }

            public long VirtualMemoryMB { get; private set; }

            public long ManagedHeapMB { get; private set; }

            public int Gen0Collections { get; private set; }

            public int Gen1Collections { get; private set; }

            public int Gen2Collections { get; private set; }

            public int Threads { get; private set; }

            public int Handles { get; private set; }

            public TimeSpan TotalProcessorTime { get; private set; }

            public DateTime StartTime { get; private set; }
        }
    }
}

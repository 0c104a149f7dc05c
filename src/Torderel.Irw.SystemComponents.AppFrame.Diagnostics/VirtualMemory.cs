/*
 * Lists the free blocks of the process's virtual address space in a grid and offers buttons to
 * probe or use up memory. Each refresh asks VirtualMemoryHelper.SeekFreeVirtualMemoryBlocks for
 * the blocks, builds a fresh DataSet for the grid, and then writes the block count into the info
 * label. The shared state is eatenByteList together with numberOfEatenMegaBytes. The eat button
 * adds to both, and FreeEatenMemory resets both, either from the Free button or from Dispose.
 */
using System;
using System.Windows.Forms;

using Torderel.Framework.Windows.Controls;
using Torderel.Irw.Kernel;

using Torderel.Irw.Kernel.Misc;

using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Runtime;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics {
	public partial class VirtualMemory : UserControl {
		public VirtualMemory() {
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			
			extendedGridVirtualMemory.UseDefaultColors = false;
            extendedGridVirtualMemory.RowAlternateBackColor = System.Drawing.Color.FromArgb(216, 231, 190);
            extendedGridVirtualMemory.SelectionBackColor = System.Drawing.Color.FromArgb(165, 200, 130);
		}

		void VirtualMemoryLoad(object sender, EventArgs e) {
			UpdateGridAndInfoText();
		}

		void CheckVirtualMemoryClick(object sender, EventArgs e) {
			UpdateGridAndInfoText();
		}

		void ExtendedGridVirtualMemoryInitializeLayout(object sender, EventArgs e) {
			// The cast yields null for any other sender, and InitGridColumnFormats does nothing in
			// that case.
			InitGridColumnFormats(sender as ExtendedGrid);
		}

		void ButtonMemFailpointTestClick(object sender, EventArgs e) {
			int sizeInMegabytes = 0;
			try {
				// If parsing fails, a message is shown and sizeInMegabytes stays 0. The check
				// below then skips the test, as it also does for zero or negative input.
				sizeInMegabytes = Int32.Parse(textBoxMemFailPointTestBytes.Text, CultureInfo.InvariantCulture);
			} catch {
				MessageBox.Show(Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.PleaseEnterValidNumberOfMB,
				                Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.MemFailPointTest,
				                MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

			// CheckMemory is static and touches no control state. Its result appears only as a
			// message box.
			if(sizeInMegabytes > 0) {
				CheckMemory(sizeInMegabytes);
			}
		}

		void EatMemoryClick(object sender, EventArgs e) {
			int sizeInMegabytes = 0;
			try {
				sizeInMegabytes = Int32.Parse(textBoxEatMemory.Text, CultureInfo.InvariantCulture);
			} catch {
				MessageBox.Show(Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.PleaseEnterValidNumberOfMB,
				                Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.EatMemory,
				                MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

			if(sizeInMegabytes > 0) {
				try {
					// Multiplying by 1,048,576 (1 << 20) gives the bytes, so 100 MB becomes 104,857,600
					// bytes. Inputs of 2048 MB or more overflow int, and the checked multiplication
					// throws into the catch below.
					int bytesToEat = checked(sizeInMegabytes * (1 << 20));
	
					// Only the capacity is reserved, so Count stays 0 while the backing array
					// holds the bytes. Keeping the list in eatenByteList keeps that array
					// reachable until it is freed.
					List<Byte> byteList = new List<Byte>(bytesToEat);
					eatenByteList.Add(byteList);

					// This line is reached only after the allocation succeeds. An overflow or
					// OutOfMemoryException leaves the counter unchanged and goes to the handler.
					numberOfEatenMegaBytes += sizeInMegabytes;
					UpdateEatenBytesInfoText();
				} catch(Exception ex) {
					UnhandledExceptionHandler.HandleException(ex, false);
				}

				// The grid is refreshed whether or not the allocation succeeded, so the free
				// blocks shown reflect the current state.
				UpdateGridAndInfoText();
			}
		}

        private void FreeMemoryClick(object sender, EventArgs e) {
            FreeEatenMemory();
            // Freeing only drops the references. The address space shown in the grid is returned
            // only after a collection, which the GC button forces.
            UpdateEatenBytesInfoText();
            UpdateGridAndInfoText();
        }

        private void ButtonGarbageCollectionClick(object sender, EventArgs e) {
            GC.Collect();
            UpdateGridAndInfoText();
        }

		#region private methods

		private void UpdateGridAndInfoText() {
			// The grid must be filled first, because InitInfoText reads its DataSource and row
			// count.
			InitExtendedGrid();
			InitInfoText();
		}

		private static void CheckMemory(int sizeInMegabytes) {
			MemoryFailPoint failpointsMemory = null;

			try {
				// The constructor throws InsufficientMemoryException when the requested amount
				// cannot be reserved. The finally block releases any reservation that was made.
				// Exceptions of other types are not caught here.
				failpointsMemory = new MemoryFailPoint(sizeInMegabytes);
				MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.MBAvailableFormat,
				                              sizeInMegabytes), Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.MemFailPointTest, MessageBoxButtons.OK, MessageBoxIcon.Information);
			} catch(InsufficientMemoryException) {
				MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.MBNotAvailableFormat,
				                              sizeInMegabytes), Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.MemFailPointTest, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			} finally  {
				if(failpointsMemory != null) {
					failpointsMemory.Dispose();
				}
			}
		}

		private static void InitGridColumnFormats(ExtendedGrid grid) {
			if(grid != null) {
				GridColumn column = grid.GetColumn(0, Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.SizeInBytes);
				if(column != null) {
					// The pattern adds group separators for the current culture, so 104857600 is
					// shown as 104,857,600. A value of 0 still shows one digit.
					column.Format = "###,###,###,##0";
				}
				
				column = grid.GetColumn(0, Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.SizeInMegaBytes);
				if(column != null) {
					column.Format = "###,###,###,##0";
				}
			}
		}

		private void InitInfoText() {
			// DataSource is null only if this runs before any fill. Through UpdateGridAndInfoText
			// the grid has always just been filled, so the count branch is taken.
			if(extendedGridVirtualMemory.DataSource == null) {
				labelInfo.Text = string.Format(CultureInfo.CurrentCulture, Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.CheckVMToRefresh);
			} else {
				labelInfo.Text = string.Format(CultureInfo.CurrentCulture, Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.AvailableVirtualMemoryBlocksFound,
				                               extendedGridVirtualMemory.GetRows().Count.ToString(CultureInfo.InvariantCulture));
			}
		}

		private void UpdateEatenBytesInfoText() {
			labelMemoryEatenStatus.Text = string.Format(CultureInfo.CurrentCulture, Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.MBAlreadyEaten, numberOfEatenMegaBytes);
		}

		private void InitExtendedGrid() {
			IList<MemBlock> memoryBlocks = VirtualMemoryHelper.SeekFreeVirtualMemoryBlocks();

			DataSet ds = new DataSet();
			DataTable table = new DataTable();
			table.Columns.Add(Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.StartAdress);
			table.Columns.Add(Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.SizeInBytes, typeof(Int64));
			table.Columns.Add(Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.SizeInMegaBytes, typeof(Int64));
			foreach(MemBlock block in memoryBlocks) {
				// The shift truncates to whole megabytes: 1,572,864 bytes shows as 1, and any
				// block under 1,048,576 bytes shows as 0.
				table.Rows.Add(string.Format(CultureInfo.CurrentCulture, "0x{0:x}", block.StartAdress), block.Size, block.Size >> 20);
			}

			ds.Tables.Add(table);

			// A new DataSet replaces the old one on every refresh. This is expected to raise
			// InitializeLayout, where the number formats are reapplied.
			extendedGridVirtualMemory.DataSource = ds;
			extendedGridVirtualMemory.AddSortedColumns(0, new ColumnSort[]{new ColumnSort(Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.SizeInBytes, true)});
			extendedGridVirtualMemory.GetColumn(0, Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.StartAdress).Width = 150;
			extendedGridVirtualMemory.GetColumn(0, Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.SizeInBytes).Width = 350;
			extendedGridVirtualMemory.GetColumn(0, Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.SizeInMegaBytes).Width = 100;
		}

		private void FreeEatenMemory() {
			foreach(List<Byte> byteList in eatenByteList) {
				// Clearing the inner lists does not reduce their capacity. The memory becomes
				// collectable only once the outer list drops its references.
				byteList.Clear();
			}
			eatenByteList.Clear();
			// The counter is reset so the status label, updated by the caller, shows 0 again.
			numberOfEatenMegaBytes = 0;
		}

		#endregion
	}
}

/*
 * Provides a docked, auto-sizing, scrollable table grid for the start-page layouts. The outer rows
 * and columns share leftover space equally. Odd-indexed inner tracks size to their content, and
 * even-indexed inner tracks are fixed 50-pixel gaps. Derived layouts pass the grid size and then
 * place panels at odd indices.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Torderel.Irw.SystemComponents.AppFrame.Presentation.StartPage.Layouts
{
    internal class LayoutBase : TableLayoutPanel
    {
        public LayoutBase(int columns, int rows)
            :base()
        {
            this.Initialize();

            this.ColumnCount = columns;
            this.RowCount = rows;
            
            for (int i = 0; i < columns; i++)
            {  
                this.ColumnStyles.Add(LayoutBase.GetColumnStyle(i, columns));
            }
                
            for (int i = 0; i < rows; i++)
            {
                this.RowStyles.Add(LayoutBase.GetRowStyle(i, rows));
            }
        }

        /// <summary>
        /// Example for count 5: indices 0 and 4 get Percent 50, 1 and 3 get AutoSize, and 2 gets
        /// Absolute 50. Count 3 gives Percent, AutoSize, Percent.
        /// </summary>
        private static ColumnStyle GetColumnStyle(int index, int count)
        {
            // The edge test runs before the odd test, so both outer tracks take a percentage even
            // when the last index is odd, as with count 4.
            if (index == 0 || index == count -1)
            {
                return new ColumnStyle(SizeType.Percent, 50);
            }
            if ((index%2) != 0)
            {
                return new ColumnStyle(SizeType.AutoSize);
            }

            return new ColumnStyle(SizeType.Absolute, 50);
        }

        /// <summary>
        /// Uses the same rules as the column styles, so rows and columns follow matching patterns.
        /// </summary>
        private static RowStyle GetRowStyle(int index, int count)
        {
            if (index == 0 || index == count -1)
            {
                return new RowStyle(SizeType.Percent, 50);
            }
            if ((index % 2) != 0)
            {
                return new RowStyle(SizeType.AutoSize);
            }

            return new RowStyle(SizeType.Absolute, 50);
        }

        private void Initialize()
        {
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "tlp";
            this.Size = new System.Drawing.Size(619, 483);
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.TabIndex = 0;
            this.AutoScroll = true;
            // Without this handler, the scroll minimum would stay at its default and the content
            // could be clipped rather than scrolled.
            this.ClientSizeChanged += new EventHandler(LayoutBase_ClientSizeChanged);
        }

        private void LayoutBase_ClientSizeChanged(object sender, EventArgs e)
        {
            // Each client-size change copies the preferred size into the scroll minimum. Scroll
            // bars then appear whenever the visible area is smaller than the panels need.
            this.AutoScrollMinSize = this.PreferredSize;
        }

    }
    
}

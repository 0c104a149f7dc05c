// Stands in for Infragistics.Win.UltraWinTree (the Infragistics tree): a WinForms TreeView that tells whether an
// update is running and ends an update with or without a redraw, as the project's delayed tree updater uses it.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    /// <summary>The tree control.</summary>
    public class UltraTree : TreeView
    {
        private int updateCount;

        /// <summary>Whether BeginUpdate was called and not yet ended.</summary>
        public bool IsUpdating
        {
            get { return this.updateCount > 0; }
        }

        /// <summary>Stops drawing until EndUpdate.</summary>
        public new void BeginUpdate()
        {
            this.updateCount++;
            base.BeginUpdate();
        }

        /// <summary>Draws again, repainting at once when <paramref name="redraw" /> is set.</summary>
        public void EndUpdate(bool redraw)
        {
            if (this.updateCount > 0)
            {
                this.updateCount--;
            }

            base.EndUpdate();
            if (redraw)
            {
                this.Refresh();
            }
        }

        /// <summary>Draws again and repaints.</summary>
        public new void EndUpdate()
        {
            this.EndUpdate(true);
        }
    }
}

/*
 * Grid wrapper that, once its control is created, treats the first child control as an
 * Infragistics UltraGrid and shows only its vertical scrollbar.
 */
using Torderel.Framework.Windows.Controls;
using Infragistics.Win.UltraWinGrid;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    internal class ExtendedGridEx : ExtendedGrid
    {
        /// <summary>
        ///     Handle OnCreateControl.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            var grid = (UltraGrid)Controls[0];
            grid.DisplayLayout.Scrollbars = Scrollbars.Vertical;
        }
    }
}

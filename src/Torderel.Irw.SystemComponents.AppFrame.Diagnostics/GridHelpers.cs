/*
 * Selects, activates and scrolls to the first row of an ExtendedGrid; a null or empty grid is left
 * untouched.
 */
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	internal sealed class GridHelpers
	{
		public static void SelectFirstGridRow(ExtendedGrid grid)
		{
			if (grid != null && grid.GetRows().Count > 0)
			{
				GridRow firstRow = grid.GetRows()[0];
				firstRow.Selected = true;
				firstRow.Activate();
				grid.ScrollGridRowIntoView(firstRow);
			}
		}
	}
}

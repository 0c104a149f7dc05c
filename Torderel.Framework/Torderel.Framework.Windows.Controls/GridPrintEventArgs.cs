using System.ComponentModel;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The data of <see cref="ExtendedGrid.Printing"/>: header, footer and mode, which handlers may change.
    /// </summary>
    public class GridPrintEventArgs : CancelEventArgs
    {
        /// <summary>
        ///     Creates the event data.
        /// </summary>
        /// <param name="header">The page header.</param>
        /// <param name="footer">The page footer.</param>
        /// <param name="gridPrintMode">The print mode.</param>
        public GridPrintEventArgs(PrintPageHeaderFooter header, PrintPageHeaderFooter footer, GridPrintMode gridPrintMode)
        {
            this.Header = header;
            this.Footer = footer;
            this.GridPrintMode = gridPrintMode;
        }

        /// <summary>Gets or sets the page header.</summary>
        public PrintPageHeaderFooter Header { get; set; }

        /// <summary>Gets or sets the page footer.</summary>
        public PrintPageHeaderFooter Footer { get; set; }

        /// <summary>Gets or sets the print mode.</summary>
        public GridPrintMode GridPrintMode { get; set; }
    }
}

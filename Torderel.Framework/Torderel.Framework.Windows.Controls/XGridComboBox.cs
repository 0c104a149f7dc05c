namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The grid combo box of the view bindings: typing in its text searches the given columns of the
    ///     drop-down and opens it on the matching rows.
    /// </summary>
    public partial class XGridComboBox : ExtendedGridComboBox
    {
        private string[] searchColumns;

        /// <summary>
        ///     Creates the combo box.
        /// </summary>
        public XGridComboBox()
        {
            this.UseLinkLabelDefaultImageContent = true;
        }

        /// <summary>Gets or sets whether the add-new entry shows the default image.</summary>
        public bool UseLinkLabelDefaultImageContent { get; set; }

        /// <summary>Sets the columns that typing searches (all visible ones when none are set).</summary>
        /// <param name="columnKeys">The column keys.</param>
        public void SetSearchColumns(string[] columnKeys)
        {
            this.searchColumns = columnKeys;
        }

        /// <inheritdoc />
        protected override string[] GetSearchColumns()
        {
            return this.searchColumns;
        }
    }
}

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

        /// <summary>Sets the columns that typing searches (else those of <see cref="SearchColumnsOption"/>).</summary>
        /// <param name="columnKeys">The column keys.</param>
        public void SetSearchColumns(string[] columnKeys)
        {
            this.searchColumns = columnKeys;
        }

        /// <inheritdoc />
        protected override string[] GetSearchColumns()
        {
            if (this.searchColumns != null && this.searchColumns.Length > 0)
            {
                return this.searchColumns;
            }

            if (this.SearchColumnsOption == SearchColumnsOption.BindingMember && !string.IsNullOrEmpty(this.ValueMember))
            {
                return new[] { this.ValueMember };
            }

            return this.DisplayMembers;
        }
    }
}

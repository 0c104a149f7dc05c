namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// Provides informations about changing col setting
    /// </summary>
    public class ColumnSettingsChangeInformation
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets the bandIndex.
        /// </summary>
        /// <value>The bandIndex.</value>
        public int BandIndex { get; set; }
        /// <summary>
        /// Gets or sets the columnKey of new column.
        /// </summary>
        /// <value>The ColumnKeyNew.</value>
        public string ColumnKeyNew { get; set; }
        /// <summary>
        /// Gets or sets the columnKey of the column, which is named in the DavColumn "Beside", to insert the new column of.
        /// If the value is string.empty ("") then the new column isn't inserted byside an existing column.
        /// </summary>
        /// <value>The ColumnKeyBeside.</value>
        public string ColumnKeyBeside { get; set; }
        /// <summary>
        /// Gets or sets the insert option.
        /// </summary>
        /// <value>The InsertOption.</value>
        public InsertColumnOption InsertColumnOption { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the new column should always be visible.
        /// </summary>
        /// <value><c>true</c> if the new column should always be visible; otherwise, <c>false</c>.</value>
        public bool AlwaysVisible { get; set; }
        /// <summary>
        /// Gets or sets the replace.
        /// </summary>
        /// <value>The Replace.</value>
        public bool Replace { get; set; }
        #endregion
    }
}

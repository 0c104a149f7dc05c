namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Class describes a trace categorie.
    /// </summary>
    public sealed class TraceCategoryItem
    {
        #region Members

        /// <summary>
        /// Starts empty so a category made with the default constructor is not null; IsChecked then
        /// starts false.
        /// </summary>
        private string category = string.Empty;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public TraceCategoryItem(){}
        /// <summary>
        /// Constructor with parameters.
        /// </summary>
        /// <param name="category">Category name.</param>
        /// <param name="isChecked">Bool -> category ischecked.</param>
        public TraceCategoryItem(string category, bool isChecked)
        {
            // The category name is stored as given, so null is kept if passed.
            this.category = category;
            this.IsChecked = isChecked;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets/Sets categoryname.
        /// </summary>
        public string Category
        {
            get { return category; }
            set { category = value; }
        }
        /// <summary>
        /// Gets/Sets if category is checked.
        /// </summary>
        public bool IsChecked
        {
            // Defaults to false, so a category is unchecked unless set otherwise.
            get;
            set;
        }
        #endregion
    }
}

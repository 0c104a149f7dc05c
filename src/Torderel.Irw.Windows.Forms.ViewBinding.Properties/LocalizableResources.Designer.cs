namespace Torderel.Irw.Windows.Forms.ViewBinding.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The localizable texts of the view binding (LocalizableResources.resx).
    /// </summary>
    internal static class LocalizableResources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        /// <summary>
        /// Gets the resource manager of the texts.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Torderel.Irw.Windows.Forms.ViewBinding.Properties.LocalizableResources", typeof(LocalizableResources).Assembly);
                }

                return resourceMan;
            }
        }

        /// <summary>
        /// Gets or sets the culture the texts are read in; null for the current UI culture.
        /// </summary>
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Status text of the list: row count, filter note, selected rows, additional info.
        /// </summary>
        internal static string GLBExtensions_StatusText_Default
        {
            get { return ResourceManager.GetString("GLBExtensions_StatusText_Default", resourceCulture); }
        }

        /// <summary>
        /// Filter note of the status text.
        /// </summary>
        internal static string GLBExtensions_StatusText_IsFiltered
        {
            get { return ResourceManager.GetString("GLBExtensions_StatusText_IsFiltered", resourceCulture); }
        }

        /// <summary>
        /// Status text in the large amount of data mode.
        /// </summary>
        internal static string GLBExtensions_StatusText_LargeAmountOfData
        {
            get { return ResourceManager.GetString("GLBExtensions_StatusText_LargeAmountOfData", resourceCulture); }
        }

        /// <summary>
        /// Shown while a grid's data task runs.
        /// </summary>
        internal static string TaskToGridExtensions_CompletingMessage
        {
            get { return ResourceManager.GetString("TaskToGridExtensions_CompletingMessage", resourceCulture); }
        }

        /// <summary>
        /// Shown when a grid's data task fails; {0} is the message.
        /// </summary>
        internal static string TaskToGridExtensions_Exception
        {
            get { return ResourceManager.GetString("TaskToGridExtensions_Exception", resourceCulture); }
        }

        /// <summary>
        /// Shown when a grid's data task fails without an exception.
        /// </summary>
        internal static string TaskToGridExtensions_UnknownError
        {
            get { return ResourceManager.GetString("TaskToGridExtensions_UnknownError", resourceCulture); }
        }
    }
}

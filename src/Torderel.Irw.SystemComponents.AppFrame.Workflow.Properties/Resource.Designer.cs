namespace Torderel.Irw.SystemComponents.AppFrame.Workflow.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resource()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Torderel.Irw.SystemComponents.AppFrame.Workflow.Properties.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to the title of the memory dump messages.
        /// </summary>
        internal static string CreateDumpFile
        {
            get { return ResourceManager.GetString("CreateDumpFile", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the question after a memory dump was written, whether to copy its path ({0}: the file).
        /// </summary>
        internal static string CreateDumpFileSucceededFormat
        {
            get { return ResourceManager.GetString("CreateDumpFileSucceededFormat", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the message that no memory dump could be written.
        /// </summary>
        internal static string ErrorCreatingDumpFile
        {
            get { return ResourceManager.GetString("ErrorCreatingDumpFile", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the tooltip of an overview the user arranged.
        /// </summary>
        internal static string CustomizedOverview
        {
            get { return ResourceManager.GetString("CustomizedOverview", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the tooltip of the firm's overview.
        /// </summary>
        internal static string KanzleiOverview
        {
            get { return ResourceManager.GetString("KanzleiOverview", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the name of a new folder.
        /// </summary>
        internal static string NewFolder
        {
            get { return ResourceManager.GetString("NewFolder", resourceCulture); }
        }
    }
}

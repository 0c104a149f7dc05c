using System.IO;
using Torderel.Framework.PlugInModel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
    /// <summary>
    /// Stands in for the data transformation program (Dimitra), which is not part of this
    /// installation: a run finds the script or reports it missing, and then reports the program
    /// missing, so no database is created or migrated (the callers treat both as a failed run).
    /// </summary>
    [Service(typeof(IDimitra), AddOnDemand = true)]
    public class Dimitra : IDimitra
    {
        /// <inheritdoc/>
        public string Caption { get; set; }

        /// <inheritdoc/>
        public string InfoText { get; set; }

        /// <inheritdoc/>
        public string TorderelComponentId { get; set; }

        /// <inheritdoc/>
        public string CompareVersion { get; set; }

        /// <inheritdoc/>
        public bool UseVC9Runtime { get; set; }

        /// <inheritdoc/>
        public bool DisableCancel { get; set; }

        /// <inheritdoc/>
        public string DatapathName { get; set; }

        /// <inheritdoc/>
        public string XmlFile { get; set; }

        /// <inheritdoc/>
        public DimitraErrorCode Execute()
        {
            if (string.IsNullOrEmpty(this.XmlFile) || !File.Exists(this.XmlFile))
            {
                return DimitraErrorCode.ScriptNotFound;
            }

            return DimitraErrorCode.ProgramNotFound;
        }
    }
}

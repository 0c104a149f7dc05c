namespace Torderel.Irw.SystemComponents.Data.Interface
{
    /// <summary>
    /// The result of a run of the data transformation program (Dimitra).
    /// </summary>
    public enum DimitraErrorCode
    {
        /// <summary>The transformation ran through.</summary>
        NONE = 0,

        /// <summary>The transformation ran through (the name the database manager checks).</summary>
        DimitraStatusNormal = NONE,

        /// <summary>The transformation script was not found.</summary>
        ScriptNotFound = 1,

        /// <summary>The transformation program is not installed.</summary>
        ProgramNotFound = 2
    }

    /// <summary>
    /// The data transformation program (Dimitra): creates or migrates the database of a data path
    /// by a transformation script. The settings are set before each <see cref="Execute"/>.
    /// </summary>
    public interface IDimitra
    {
        /// <summary>Gets or sets the caption of the progress window.</summary>
        string Caption { get; set; }

        /// <summary>Gets or sets the text shown while the transformation runs.</summary>
        string InfoText { get; set; }

        /// <summary>Gets or sets the id of the component whose data is transformed.</summary>
        string TorderelComponentId { get; set; }

        /// <summary>Gets or sets the version the database has ("0": a new database).</summary>
        string CompareVersion { get; set; }

        /// <summary>Gets or sets whether the program runs with the VC9 runtime.</summary>
        bool UseVC9Runtime { get; set; }

        /// <summary>Gets or sets whether the user may not cancel the run.</summary>
        bool DisableCancel { get; set; }

        /// <summary>Gets or sets the data path whose database is transformed.</summary>
        string DatapathName { get; set; }

        /// <summary>Gets or sets the full name of the transformation script.</summary>
        string XmlFile { get; set; }

        /// <summary>Runs the transformation.</summary>
        DimitraErrorCode Execute();
    }
}

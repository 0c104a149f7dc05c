namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Component names of <see cref="SpecificImplementationIdentifier"/> with a fixed meaning.
    /// </summary>
    public static class SpecificImplementationComponentConstants
    {
        /// <summary>
        /// The component name of a database or service that names no component of its own; no
        /// specific implementation is registered under it.
        /// </summary>
        public const string NotSpecified = "NotSpecified";
    }
}

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Implicit values run from least severe, Verbose 0, to Unknown 5.
    /// </summary>
    internal enum TraceLevels
    {
        Verbose,
        Information,
        Warning,
        Error,
        Critical,
        Unknown
    }
}

namespace Torderel.Irw.SystemComponents.Common.Presentation
{
  /// <summary>
  /// Define the trace categories constants used by the class libs.
  /// </summary>
  internal class TraceCategories
  {
    /// <summary>
    /// Only the static Default member is used; an instance carries nothing.
    /// </summary>
    public TraceCategories()
    {
    }

    /// <summary>
    /// Default trace category. This is usually the root namespace of the project.
    /// </summary>
    public static string Default = typeof(TraceCategories).Namespace;
  }
}

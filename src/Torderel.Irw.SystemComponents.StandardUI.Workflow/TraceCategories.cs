/*
 * Supplies the default trace category, which is the namespace of TraceCategories.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
  internal class TraceCategories
  {
    #region Constructor
    public TraceCategories()
    {
    }
    #endregion

    #region Public Methods and Properties

    public static string Default = typeof(TraceCategories).Namespace;

    #endregion
  }
}

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Base of the work items that belong to the application frame (menu bar, search bar,
    /// diagnostics) rather than to a use case.
    /// </summary>
    public class ApplicationWorkItemBase : WorkItemBase
    {
    }
}

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Marks a service whose state is read from the data of the current context, so that it is
    /// created anew rather than kept when the context changes.
    /// </summary>
    public interface IRefreshableService
    {
    }
}

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    using Torderel.Irw.Kernel;

    /// <summary>
    /// An object that carries the action parameters a use case is started with.
    /// </summary>
    public interface ISupportWorkItemBaseActionParam
    {
        /// <summary>Gets the action parameters.</summary>
        IWorkItemBaseActionParam WorkItemBaseActionParam { get; }
    }
}

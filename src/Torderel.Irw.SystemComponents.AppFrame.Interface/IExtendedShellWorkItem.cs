namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Marks the shell work item of the AppFrame (<see cref="MainWorkItemBase"/>).
    /// </summary>
    public interface IExtendedShellWorkItem
    {
    }
}

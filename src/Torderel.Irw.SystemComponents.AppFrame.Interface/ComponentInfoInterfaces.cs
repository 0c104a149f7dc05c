namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// A component the KonfigurationsManager loaded from the component configuration, with the
    /// file of its functions.
    /// </summary>
    public interface IComponentInfo
    {
        /// <summary>Gets or sets the name of the component.</summary>
        string ComponentName { get; set; }

        /// <summary>Gets or sets the file of the component's functions, relative to the basis configuration path.</summary>
        string ComponentPath { get; set; }

        /// <summary>Gets or sets the name of the workflow assembly of the component.</summary>
        string WorkflowAssemlyName { get; set; }
    }

    /// <summary>
    /// A function (menu, toolbar or tree entry, or action) of a component.
    /// </summary>
    public interface IFunctionInfo
    {
    }

    /// <summary>
    /// A startup work item that shows the progress of the application profile's startup sequence in
    /// the shell's status bar.
    /// </summary>
    public interface IStatusBarWorkItem
    {
    }
}

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// A further kind of context a service method may take. The reports' service invocation
    /// treats a parameter of this type, like one of <see cref="IContext"/>, as the context
    /// argument that it fills with the work item's context.
    /// </summary>
    public interface IContextBmj
    {
    }
}

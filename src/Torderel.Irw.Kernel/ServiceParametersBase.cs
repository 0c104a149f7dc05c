namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Base of the parameters that a service's statements are built with (e.g. the parameters
    /// of a list read in portions).
    /// </summary>
    public class ServiceParametersBase
    {
    }
}

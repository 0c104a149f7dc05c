namespace Torderel.Irw.SystemComponents.Reports.Engines
{
    using Torderel.Irw.Kernel;

    /// <summary>
    /// The controller of the report engine views (created new for each view by the builder).
    /// </summary>
    public class PrintController : ControllerBase
    {
    }
}

using Torderel.Framework.ServiceModel;

namespace Torderel.Framework.PresentationModel
{
    /// <summary>
    /// Base of the controllers of views: it knows the work item it was built in.
    /// </summary>
    public class Controller
    {
        /// <summary>Gets or sets the work item the controller was built in.</summary>
        [ServiceDependency]
        public UIWorkItem WorkItem { get; set; }
    }
}

using System;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface {
    /// <summary>
    /// Instance-level settings of the running application.
    /// </summary>
    public interface IApplicationInstance {
        /// <summary>
        /// The Visualizer Type if Visualizer is to be used
        /// </summary>
        Type TheVisualizerType { get; set; }
    }
}

using System.Collections.Generic;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// The keys of the start parameters handed to the process control (Vorgangssteuerung, VGS).
    /// </summary>
    public enum VGSParameterKeys
    {
        /// <summary>The id of the process instance (program link parameter 76).</summary>
        InstanceId,

        /// <summary>The id of the activity (program link parameter 77).</summary>
        ActivityId,

        /// <summary>The id of the function (program link parameter 78).</summary>
        FunctionId,

        /// <summary>The key of the function (program link parameter 80).</summary>
        FunctionKey,

        /// <summary>The module the process control was entered from.</summary>
        EntryModule,

        /// <summary>The scenario of the process control.</summary>
        Scenario,
    }

    /// <summary>
    /// Calls the process control program (Vorgangssteuerung). The VGS client plug-in
    /// ("Torderel.VGS.ClientPlugIn") registers the service when it is loaded.
    /// </summary>
    public interface IVGSCallingService
    {
        /// <summary>Hands the start parameters to the process control.</summary>
        /// <param name="parameters">The parameters by key; empty when the context is empty.</param>
        /// <returns>Whether the process control took them.</returns>
        bool InitVGS(IDictionary<VGSParameterKeys, string> parameters);
    }
}

// Stands in for the maker's VGS client plug-in "Torderel.VGS.ClientPlugIn" (the client of the process control program,
// "Vorgangssteuerung", a program of its own): its calling service records each call with its parameters as a line in
// "Vorgangssteuerung.txt" beside the program and takes the parameters when they name an instance, as the process control
// needs one to go on. Compiled into the programs that load it (examples/AppFrameHost), where the plug-in manager finds it
// by its namespace.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Torderel.Framework.PlugInModel;
using Torderel.Irw.Kernel;

namespace Torderel.VGS.ClientPlugIn
{
    /// <summary>
    /// The calling service of the VGS client plug-in.
    /// </summary>
    [Service(typeof(IVGSCallingService))]
    public sealed class VGSCallingService : IVGSCallingService
    {
        /// <summary>The file the calls are recorded in, beside the program.</summary>
        public const string FileName = "Vorgangssteuerung.txt";

        /// <summary>
        /// Records the call and its parameters.
        /// </summary>
        /// <param name="parameters">The parameters by key; empty when the context is empty.</param>
        /// <returns>Whether the parameters name an instance of the process control.</returns>
        public bool InitVGS(IDictionary<VGSParameterKeys, string> parameters)
        {
            IDictionary<VGSParameterKeys, string> given = parameters ?? new Dictionary<VGSParameterKeys, string>();
            string line = DateTime.Now.ToString("s", CultureInfo.InvariantCulture) + "\t"
                + string.Join("; ", given.Select(p => p.Key + "=" + p.Value).ToArray()) + Environment.NewLine;
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName), line);
            string instance;
            return given.TryGetValue(VGSParameterKeys.InstanceId, out instance) && !string.IsNullOrEmpty(instance);
        }
    }
}

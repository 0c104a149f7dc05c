using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.RegisterAppContext;

namespace Torderel.CC.RegisterAppContext
{
    /// <summary>
    /// The plug-in "Torderel.CC.RegisterAppContext": registers a running application as a file
    /// "&lt;package&gt;_&lt;process id&gt;.xml" in the folder of application contexts under the user's
    /// application data ("TORDEREL/AppContexts"), holding the package, the version, the process, its
    /// program file, the user and the start time; the file is deleted when the registration is disposed.
    /// </summary>
    [Service(typeof(IRegisterAppContext), AddOnDemand = true)]
    public class RegisterAppContextService : IRegisterAppContext
    {
        /// <summary>
        /// Initializes a new instance that registers in the user's folder of application contexts.
        /// </summary>
        public RegisterAppContextService()
            : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TORDEREL", "AppContexts"))
        {
        }

        /// <summary>
        /// Initializes a new instance that registers in <paramref name="folder"/>.
        /// </summary>
        public RegisterAppContextService(string folder)
        {
            Guard.ArgumentNotNullOrEmptyString(folder, "folder");
            this.Folder = folder;
        }

        /// <summary>Gets the folder the registrations are written to.</summary>
        public string Folder { get; private set; }

        /// <inheritdoc/>
        public IDisposable Register(string packageId, string version)
        {
            Guard.ArgumentNotNullOrEmptyString(packageId, "packageId");
            Directory.CreateDirectory(this.Folder);
            using (Process process = Process.GetCurrentProcess())
            {
                string file = Path.Combine(this.Folder, packageId + "_" + process.Id.ToString(CultureInfo.InvariantCulture) + ".xml");
                new XElement(
                    "appContext",
                    new XAttribute("packageId", packageId),
                    new XAttribute("version", version ?? string.Empty),
                    new XAttribute("processId", process.Id),
                    new XAttribute("program", Environment.GetCommandLineArgs()[0]),
                    new XAttribute("user", Environment.UserName),
                    new XAttribute("started", process.StartTime.ToUniversalTime())).Save(file);
                return new Registration(file);
            }
        }

        /// <summary>
        /// A registration: its file, deleted on disposal.
        /// </summary>
        private sealed class Registration : IDisposable
        {
            private string file;

            public Registration(string file)
            {
                this.file = file;
            }

            public void Dispose()
            {
                if (this.file != null && File.Exists(this.file))
                {
                    File.Delete(this.file);
                }

                this.file = null;
            }
        }
    }
}

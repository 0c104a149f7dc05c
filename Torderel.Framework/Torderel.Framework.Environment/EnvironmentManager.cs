/*
 * Answers environment queries from the configuration database, reached through the injected
 * IConfigDBManager, and from the current process's session. AllComponents reads the database's
 * packages, looks up each package's main component and wraps it in the private Component adapter.
 * PlatformObject hands out the database itself. Terminal-server questions are answered by a
 * TerminalServerInfo that describes this process's session as the only one.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Torderel.ConfigDB;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;

namespace Torderel.Framework.Environment
{
    /// <summary>
    /// The environment service of the "Torderel.Framework.Environment" plug-in. The platform's store
    /// of installed components is the configuration database: a component is the main component of an
    /// installed package there.
    /// </summary>
    [Service(typeof(IEnvironmentManager), AddOnDemand = true)]
    public class EnvironmentManager : IEnvironmentManager
    {
        private readonly IConfigDBManager configDBManager;

        /// <summary>
        /// Initializes a new instance over the configuration database.
        /// </summary>
        [InjectionConstructor]
        public EnvironmentManager([ServiceDependency] IConfigDBManager configDBManager)
        {
            this.configDBManager = configDBManager;
        }

        /// <inheritdoc/>
        public ICollection<IComponent> AllComponents
        {
            get
            {
                // The database is read again on every access; with none loaded the property
                // returns null rather than an empty list.
                IConfigDB configDB = this.configDBManager.ConfigDB;
                if (configDB == null)
                {
                    return null;
                }

                // One result per package, with packages whose component id finds no component left
                // out; the list is built anew on each get, so changing it does not touch the
                // database.
                return configDB.GetPackages()
                    .Select(package => configDB.GetComponent(package.ComponentId))
                    .Where(component => component != null)
                    .Select(component => (IComponent)new Component(component))
                    .ToList();
            }
        }

        /// <inheritdoc/>
        public object PlatformObject
        {
            // The raw database object, which may be null just as AllComponents allows.
            get { return this.configDBManager.ConfigDB; }
        }

        /// <summary>
        /// The session of this process is the only one known; it runs on a terminal server when
        /// Windows Forms says it is a remote session.
        /// </summary>
        public ITerminalServerInfo GetTerminalServerInfo()
        {
            return new TerminalServerInfo();
        }

        /// <summary>
        /// Read-only adapter that forwards every member to the config component; Name is taken from
        /// its product name.
        /// </summary>
        private sealed class Component : IComponent
        {
            private readonly IConfigComponent configComponent;

            public Component(IConfigComponent configComponent)
            {
                this.configComponent = configComponent;
            }

            public string ComponentId
            {
                get { return this.configComponent.ComponentId; }
            }

            public string Name
            {
                get { return this.configComponent.ProductName; }
            }

            public string CompVersion
            {
                get { return this.configComponent.CompVersion; }
            }

            public object PlatformObject
            {
                get { return this.configComponent; }
            }

            public bool IsSuccessfullyInstalled()
            {
                return this.configComponent.IsSuccessfullyInstalled();
            }
        }

        /// <summary>
        /// One object serves both as the server info and as its single session entry.
        /// </summary>
        private sealed class TerminalServerInfo : ITerminalServerInfo, IDVWtsSessionInfo
        {
            public bool IsWts
            {
                get { return SystemInformation.TerminalServerSession; }
            }

            public IList<IDVWtsSessionInfo> WtsSessionInfoList
            {
                // Returns a new one-item list holding this object on every call, so even when
                // IsWts is true only the current session is listed.
                get { return new List<IDVWtsSessionInfo> { this }; }
            }

            public int SessionId
            {
                // The session id of the running process, read on each access.
                get { return Process.GetCurrentProcess().SessionId; }
            }

            public DVWtsConnectstate State
            {
                // Always reported as active.
                get { return DVWtsConnectstate.Active; }
            }

            public string WinStationName
            {
                // Session name from the SESSIONNAME environment variable, or "Console" when the
                // variable is not set.
                get { return global::System.Environment.GetEnvironmentVariable("SESSIONNAME") ?? "Console"; }
            }
        }
    }
}

using System.Globalization;
using System.Linq;

namespace Torderel.Irw.Application.RWTelemodulPro.Launcher
{
    /// <summary>
    /// Tells how the process was started: by the user, by the accounting program through the COM
    /// starter (<see cref="RWTelemodulServer"/>), or only to register or unregister the starter.
    /// </summary>
    public static class TeleModulClassFactory
    {
        /// <summary>
        /// How the process was started.
        /// </summary>
        public enum StartMode
        {
            /// <summary>Started by the user: the shell is shown.</summary>
            RunApp = 0,

            /// <summary>
            /// Started by the accounting program through COM ("-Embedding"/"-Automation"): the shell
            /// stays invisible until the host hands over cases to show.
            /// </summary>
            Anzeigemodus = 1,

            /// <summary>Registers the COM starter and ends.</summary>
            Register = 2,

            /// <summary>Unregisters the COM starter and ends.</summary>
            Unregister = 3
        }

        /// <summary>
        /// Gets the start mode determined by <see cref="InitialRegistrations"/>.
        /// </summary>
        public static StartMode TheStartMode { get; private set; }

        /// <summary>
        /// Determines the start mode from the command line (case-insensitive, with or without "-" or
        /// "/"; the last recognized token wins) and registers or unregisters the COM starter when
        /// asked to.
        /// </summary>
        /// <returns><c>true</c> if the application should be started.</returns>
        public static bool InitialRegistrations(string[] args)
        {
            StartMode startMode = StartMode.RunApp;
            foreach (string arg in (args ?? new string[0]).Select(a => a.TrimStart('-', '/').ToUpper(CultureInfo.InvariantCulture)))
            {
                switch (arg)
                {
                    case "REGSERVER":
                        startMode = StartMode.Register;
                        RWTelemodulServer.RegisterServer();
                        break;
                    case "UNREGSERVER":
                        startMode = StartMode.Unregister;
                        RWTelemodulServer.UnregisterServer();
                        break;
                    case "EMBEDDING":
                    case "AUTOMATION":
                        startMode = StartMode.Anzeigemodus;
                        break;
                }
            }

            TheStartMode = startMode;
            return startMode == StartMode.RunApp || startMode == StartMode.Anzeigemodus;
        }
    }
}

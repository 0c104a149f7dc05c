using System.Collections.Generic;

namespace Torderel.Framework.Environment
{
    /// <summary>
    /// The connect state of a terminal server session (Win32 WTS_CONNECTSTATE_CLASS).
    /// </summary>
    public enum DVWtsConnectstate
    {
        /// <summary>A user is logged on and active.</summary>
        Active,

        /// <summary>Connected to a client.</summary>
        Connected,

        /// <summary>In the process of connecting.</summary>
        ConnectQuery,

        /// <summary>Shadowing another session.</summary>
        Shadow,

        /// <summary>Active but the client is disconnected.</summary>
        Disconnected,

        /// <summary>Waiting for a client to connect.</summary>
        Idle,

        /// <summary>Listening for a connection.</summary>
        Listen,

        /// <summary>Being reset.</summary>
        Reset,

        /// <summary>Down because of an error.</summary>
        Down,

        /// <summary>Initializing.</summary>
        Init,
    }

    /// <summary>
    /// A session on the machine.
    /// </summary>
    public interface IDVWtsSessionInfo
    {
        /// <summary>Gets the id of the session.</summary>
        int SessionId { get; }

        /// <summary>Gets the connect state of the session.</summary>
        DVWtsConnectstate State { get; }

        /// <summary>Gets the name of the window station of the session.</summary>
        string WinStationName { get; }
    }

    /// <summary>
    /// Whether the program runs on a terminal server, and the sessions there.
    /// </summary>
    public interface ITerminalServerInfo
    {
        /// <summary>Gets a value indicating whether the program runs in a terminal server session.</summary>
        bool IsWts { get; }

        /// <summary>Gets the sessions of the machine; null when they cannot be listed.</summary>
        IList<IDVWtsSessionInfo> WtsSessionInfoList { get; }
    }

    /// <summary>
    /// An installed component of the platform.
    /// </summary>
    public interface IComponent
    {
        /// <summary>Gets the id of the component.</summary>
        string ComponentId { get; }

        /// <summary>Gets the name of the component.</summary>
        string Name { get; }

        /// <summary>Gets the version of the component.</summary>
        string CompVersion { get; }

        /// <summary>Gets the object of the platform's store that describes the component.</summary>
        object PlatformObject { get; }

        /// <summary>
        /// Tells whether the component is completely installed.
        /// </summary>
        /// <returns>True when it is.</returns>
        bool IsSuccessfullyInstalled();
    }

    /// <summary>
    /// The environment the program runs in: the installed components of the platform and the terminal server.
    /// </summary>
    public interface IEnvironmentManager
    {
        /// <summary>Gets the installed components; null when the platform's store cannot be read.</summary>
        ICollection<IComponent> AllComponents { get; }

        /// <summary>Gets the object of the platform's store behind the manager.</summary>
        object PlatformObject { get; }

        /// <summary>
        /// Gives whether the program runs on a terminal server, and the sessions there.
        /// </summary>
        /// <returns>The terminal server information.</returns>
        ITerminalServerInfo GetTerminalServerInfo();
    }
}

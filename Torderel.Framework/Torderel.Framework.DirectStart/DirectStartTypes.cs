using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Torderel.Framework.DirectStart
{
    /// <summary>
    /// The state of a direct start (a program started by another to open a given data object).
    /// </summary>
    public enum DirectStartStatus
    {
        /// <summary>Nothing started.</summary>
        None,
        /// <summary>The start was asked for.</summary>
        Requested,
        /// <summary>The started program is running.</summary>
        Running,
        /// <summary>The started program finished.</summary>
        Completed,
        /// <summary>The start was aborted or the server closed.</summary>
        Aborted
    }

    /// <summary>
    /// Names the data object a direct start opens: parts by key (the data id as text).
    /// </summary>
    public sealed class DirectStartClassifier
    {
        private readonly Dictionary<string, object> parts = new Dictionary<string, object>();

        /// <summary>Gets the parts.</summary>
        public IDictionary<string, object> ClassifierParts
        {
            get { return this.parts; }
        }

        /// <summary>Returns the part with the key, or null.</summary>
        public object GetClassifierPart(string key)
        {
            object value;
            return this.parts.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>Returns whether a part with the key exists.</summary>
        public bool ContainsClassifierPartKey(string key)
        {
            return this.parts.ContainsKey(key);
        }

        /// <summary>Adds a part; throws when the key exists.</summary>
        public void AddNewClassifierPart(string key, object value)
        {
            this.parts.Add(key, value);
        }

        /// <summary>Changes a part; throws when the key is missing.</summary>
        public void ChangeClassifierPart(string key, object value)
        {
            if (!this.parts.ContainsKey(key))
            {
                throw new KeyNotFoundException("No classifier part " + key + ".");
            }

            this.parts[key] = value;
        }
    }

    /// <summary>
    /// Who asked for a direct start.
    /// </summary>
    public sealed class DirectStartClientInfo
    {
        /// <summary>Initializes a new instance.</summary>
        public DirectStartClientInfo(string componentId, string logicalName, string version)
        {
            this.ComponentId = componentId;
            this.LogicalName = logicalName;
            this.Version = version;
        }

        /// <summary>Gets the component of the client.</summary>
        public string ComponentId { get; private set; }

        /// <summary>Gets the name of the client.</summary>
        public string LogicalName { get; private set; }

        /// <summary>Gets the version of the client.</summary>
        public string Version { get; private set; }
    }

    /// <summary>
    /// Data of the event raised when a client connects to a direct-start server.
    /// </summary>
    public sealed class DirectStartCreateConnectionEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance.</summary>
        public DirectStartCreateConnectionEventArgs(DirectStartClientInfo clientInfo, DirectStartClassifier classifier)
        {
            this.ClientInfo = clientInfo;
            this.Classifier = classifier;
        }

        /// <summary>Gets the client.</summary>
        public DirectStartClientInfo ClientInfo { get; private set; }

        /// <summary>Gets the data object to open.</summary>
        public DirectStartClassifier Classifier { get; private set; }
    }

    /// <summary>
    /// Data of the event raised before the direct-start state changes; the change can be cancelled.
    /// </summary>
    public sealed class DirectStartStatusCancelEventArgs : CancelEventArgs
    {
        /// <summary>Initializes a new instance.</summary>
        public DirectStartStatusCancelEventArgs(DirectStartStatus newStatus)
        {
            this.NewStatus = newStatus;
        }

        /// <summary>Gets the state about to be entered.</summary>
        public DirectStartStatus NewStatus { get; private set; }
    }

    /// <summary>
    /// A program that can be started directly (as server) by its clients.
    /// </summary>
    public interface IDirectStartHandler
    {
        /// <summary>Gets a value indicating whether the handler is active.</summary>
        bool IsActive { get; }

        /// <summary>Gets a value indicating whether the program was started by a client.</summary>
        bool StartedExternally { get; }

        /// <summary>Gets the parameters of the handler ("serverProgId", "serverClassId", ...).</summary>
        IDictionary<string, object> Parameters { get; }
    }

    /// <summary>
    /// The server side of direct starts: the handlers of this program.
    /// </summary>
    public interface IDirectStartServerManager
    {
        /// <summary>Gets the handlers, by key.</summary>
        IDictionary<string, IDirectStartHandler> DirectStartHandlers { get; }
    }

    /// <summary>
    /// The client side of direct starts.
    /// </summary>
    public interface IDirectStartClientManager
    {
        /// <summary>Starts the target program to open the data object.</summary>
        void StartDirectStartCandidate(string targetId, DirectStartClassifier classifier);
    }

    /// <summary>
    /// The link to a program this one started directly.
    /// </summary>
    public interface ILinkedProgramService
    {
        /// <summary>Gets or sets the id of the target program.</summary>
        string TargetId { get; set; }

        /// <summary>Raised when the target program closed.</summary>
        event EventHandler ServerClosed;
    }
}

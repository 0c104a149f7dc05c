using System;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent
{
    /// <summary>
    /// The last access permit conflict of this process: the connection id of the process that holds
    /// the lock, and when the conflict was reported. The access manager records it when it builds
    /// the conflict message; the unlock work item and the lock view offer that connection for
    /// unlocking. An empty id with <see cref="DateTime.MinValue"/> means nothing is recorded.
    /// </summary>
    public static class LastOccuredAccessPermitExceptionInfo
    {
        private static readonly object Sync = new object();
        private static string connectionId = string.Empty;
        private static DateTime time = DateTime.MinValue;

        /// <summary>
        /// Gets or sets the connection id of the process holding the lock.
        /// </summary>
        public static string ConnectionId
        {
            get
            {
                lock (Sync)
                {
                    return connectionId;
                }
            }

            set
            {
                lock (Sync)
                {
                    connectionId = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets when the conflict was reported.
        /// </summary>
        public static DateTime Time
        {
            get
            {
                lock (Sync)
                {
                    return time;
                }
            }

            set
            {
                lock (Sync)
                {
                    time = value;
                }
            }
        }
    }
}

using System;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Checks that opening a connection to a database may leave out.
    /// </summary>
    [Flags]
    public enum DatabaseInfoFlag
    {
        /// <summary>All checks are made.</summary>
        None = 0,

        /// <summary>The version of the database is not checked.</summary>
        DontCheckDBVersionOnConnection = 1,

        /// <summary>The locks of the database are not checked.</summary>
        DontCheckDBLocksOnConnection = 2
    }
}

using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// One access permit of an <see cref="IAccessConfiguration"/>: its numeric and string key and the
    /// access rights it takes. An entry without access rights is empty; its permit is granted
    /// without a lock in the database.
    /// </summary>
    public class AccessConfigurationEntry
    {
        /// <summary>
        /// Initializes a new entry.
        /// </summary>
        /// <param name="intKey">The numeric key, as stored with the locks in the database.</param>
        /// <param name="stringKey">The string key (the access permit identifier).</param>
        /// <param name="accessRightDefinitions">The access rights the permit takes.</param>
        public AccessConfigurationEntry(int intKey, string stringKey, IList<AccessRightDefinition> accessRightDefinitions)
        {
            this.IntKey = intKey;
            this.StringKey = stringKey;
            this.AccessRightDefinitions = new ReadOnlyCollection<AccessRightDefinition>(
                accessRightDefinitions ?? new List<AccessRightDefinition>());
        }

        /// <summary>
        /// Gets the numeric key, as stored with the locks in the database.
        /// </summary>
        public int IntKey { get; private set; }

        /// <summary>
        /// Gets the string key (the access permit identifier).
        /// </summary>
        public string StringKey { get; private set; }

        /// <summary>
        /// Gets the access rights the permit takes.
        /// </summary>
        public IList<AccessRightDefinition> AccessRightDefinitions { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the permit takes no access rights.
        /// </summary>
        public bool IsEmpty
        {
            get { return this.AccessRightDefinitions.Count == 0; }
        }
    }

    /// <summary>
    /// One access right of an <see cref="AccessConfigurationEntry"/>: the object locked (with
    /// placeholders such as %mid% and %wjb%), the access taken and the access rejected for others.
    /// </summary>
    public class AccessRightDefinition
    {
        /// <summary>
        /// Initializes a new access right.
        /// </summary>
        /// <param name="lockObject">The object locked, with placeholders.</param>
        /// <param name="access">The access taken.</param>
        /// <param name="reject">The access rejected for others.</param>
        public AccessRightDefinition(string lockObject, int access, int reject)
        {
            this.LockObject = lockObject;
            this.Access = access;
            this.Reject = reject;
        }

        /// <summary>
        /// Gets the object locked, with placeholders.
        /// </summary>
        public string LockObject { get; private set; }

        /// <summary>
        /// Gets the access taken.
        /// </summary>
        public int Access { get; private set; }

        /// <summary>
        /// Gets the access rejected for others.
        /// </summary>
        public int Reject { get; private set; }
    }
}

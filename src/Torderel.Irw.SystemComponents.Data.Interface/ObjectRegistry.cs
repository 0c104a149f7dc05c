/*
 * Gives SqlConnection and SqlTransaction objects a tracing identity without changing their types,
 * by keeping a static, lock-guarded dictionary from each object's hash code to a reference-counted
 * wrapper around a TraceObject. Register calls create the entry on first use and only raise the
 * count afterwards. UnRegister calls lower it and dispose the TraceObject when it reaches zero, so
 * every Register needs a matching UnRegister. Registering a transaction also registers its
 * connection and builds the transaction's trace as a child of the connection's trace. The
 * GetObjectId, GetReferenceCount and AsTraceable calls only read the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.SystemComponents.Data.DataAccess;

namespace Torderel.Irw.SystemComponents.Data.Interface {
    /// <summary>
    /// Temporary workaround solution to enrich objects without having to extend them.
    /// </summary>
    public static class ObjectRegistry {
        /// <summary>
        /// Pairs one TraceObject with a registration count; implementing ITraceable lets the
        /// framework's Traceable helpers read an object id from it.
        /// </summary>
        private sealed class TraceReference : IDisposable, ITraceable { // Must not be a struct! Struct will only incrementally increment ReferenceCount in a copy
            private readonly TraceObject trace;
            private bool disposed;
            internal int ReferenceCount;

            public TraceReference(TraceObject associated) {
                trace = associated;
                ReferenceCount = 1;
            }

            private void Dispose(bool disposing) {
                if (this.disposed) return;
                // Only an explicit Dispose call disposes the trace; a call with false leaves it
                // untouched and not marked disposed.
                if (!disposing) return;

                trace.Dispose();
                // The flag is set after disposing so that repeated Dispose calls do nothing.
                this.disposed = true;
            }

            public void Dispose() {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }

            public TraceObject TraceObject { get { return trace; } }
        }


        private static readonly object @lock = new object();

        /// <summary>
        /// Entries are keyed by GetHashCode, not by reference, so two objects whose hash codes
        /// match share one entry and one count.
        /// </summary>
        private static readonly Dictionary<int, TraceReference> references = new Dictionary<int, TraceReference>();

        /// <summary>
        /// The first call for a key creates an entry with count 1; each later call adds one, so two
        /// Register calls leave the count at 2.
        /// </summary>
        private static TraceReference FindOrCreateReference(object target, Func<TraceObject> factory) {
            int key = target.GetHashCode();
            TraceReference reference;

            lock (@lock) {
                if (!references.TryGetValue(key, out reference)) {
                    // The factory runs while the lock is held; C# locks are re-entrant on the same
                    // thread, so a factory that registers another object, as the transaction
                    // factory does, does not block.
                    reference = new TraceReference(factory());
                    references.Add(key, reference);
                } else {
                    reference.ReferenceCount++;
                }
            }

            return reference;
        }

        /// <summary>
        /// A count of 2 drops to 1 and the entry stays; a count of 1 drops to 0, and the entry is
        /// removed and its trace disposed. An unknown key is ignored.
        /// </summary>
        private static void RemoveReference(IDisposable target) {
            int key = target.GetHashCode();
            TraceReference reference;

            lock (@lock) {
                if (!references.TryGetValue(key, out reference)) return;

                if (--reference.ReferenceCount > 0) return;
                references.Remove(key);

                // The entry is removed before its trace is disposed, so a later Register for the
                // same key builds a fresh TraceObject.
                reference.Dispose();
            }
        }

        private static ObjectId GetObjectId(object target) {
            if (target == null) {
                return ObjectId.None;
            }

            ObjectId result;
            int key = target.GetHashCode();
            lock (@lock) {
                TraceReference reference;
                // An object that was never registered, or was unregistered down to zero, yields
                // ObjectId.None.
                result = references.TryGetValue(key, out reference) ? Torderel.Framework.Diagnostics.RealTimeTracing.Traceable.GetObjectId(reference) : ObjectId.None;
            }
            return result;
        }

        private static int GetReferenceCount(object target) {
            lock (@lock) {
                // GetReference takes the same lock again, which works because the lock is
                // re-entrant; a null or unregistered target gives a count of 0.
                var reference = GetReference(target) as TraceReference;
                return reference == null ? 0 : reference.ReferenceCount;
            }
        }

        private static ITraceable GetReference(object target) {
            if (target == null) {
                return null;
            }

            int key = target.GetHashCode();
            lock (@lock) {
                TraceReference reference;
                return references.TryGetValue(key, out reference) ? reference : null;
            }
        }

        public static string GetConnectionStringAnonym(this SqlConnection conn) {
            SqlConnectionStringBuilder con = new SqlConnectionStringBuilder(conn.ConnectionString);
            // Only server and database are kept, so credentials in the connection string never
            // reach the trace title; for example, DataSource srv01 and InitialCatalog Sales give
            // "srv01\Sales".
            return con.DataSource + "\\" + con.InitialCatalog;
        }


        #region SqlConnection

        /// <summary>
        /// The anonymized connection string is the title; a second Register on a connection that is
        /// already registered only raises the count and keeps the first title.
        /// </summary>
        public static ITraceable Register(this SqlConnection self) {
            if (self == null) {
                return null;
            }

            return FindOrCreateReference(self, () =>
                new TraceObject(DataAccessOPCodes.Object.Connection, ObjectId.None, self.GetConnectionStringAnonym(), false));
        }

        /// <summary>
        /// If the connection is already registered, opCode and title are ignored and only the count
        /// rises.
        /// </summary>
        public static ITraceable RegisterAs(this SqlConnection self, OPCode opCode, string title) {
            if (self == null) {
                return null;
            }

            return FindOrCreateReference(self, () => new TraceObject(opCode, ObjectId.None, title, false));
        }

        public static void UnRegister(this SqlConnection self) {
            if (self == null) return;

            RemoveReference(self);
        }

        public static ObjectId GetObjectId(this SqlConnection self) {
            return GetObjectId((object)self);
        }

        public static int GetReferenceCount(this SqlConnection self) {
            return GetReferenceCount((object)self);
        }

        public static ITraceable AsTraceable(this SqlConnection self) {
            return GetReference(self);
        }

        #endregion


        #region SqlTransaction

        public static ObjectId GetTransactionObjectId(this SqlConnection self) {
            // assumes ONE transaction per connection, cannot work as:
            // may have a transaction with a different object ID if created without using this API
            ObjectId oid = GetObjectId(self);
            // An unregistered connection returns its invalid id unchanged.
            if (!oid.IsValid) {
                return oid;
            }

            TraceReference transaction;
            lock (@lock) {
                transaction = references.Values
                    // Mind the side effect when using Enumerable.First() vs. Enumerable.FirstOrDefault()
                    .Where(r => false).FirstOrDefault();
            }
            return transaction != null ? Torderel.Framework.Diagnostics.RealTimeTracing.Traceable.GetObjectId(transaction) : ObjectId.None;
        }


        public static ITraceable Register(this SqlTransaction self, string title) {
            if (self == null) {
                return null;
            }

            // The factory registers the connection first (creating its entry or raising its count)
            // and then creates the transaction trace as a child of the connection's trace.
            return FindOrCreateReference(self,
                () => Torderel.Framework.Diagnostics.RealTimeTracing.Traceable.CreateChild(self.Connection.Register(), DataAccessOPCodes.Object.Transaction, title));
        }

        public static void UnRegister(this SqlTransaction self) {
            if (self == null) return;

            RemoveReference(self);
        }

        public static ObjectId GetObjectId(this SqlTransaction self) {
            return GetObjectId((object)self);
        }

        public static ObjectId GetParentObjectId(this SqlTransaction self) {
            // If Connection is null, the extension call still runs and the null check in
            // GetObjectId yields ObjectId.None.
            return self != null ? self.Connection.GetObjectId() : ObjectId.None;
        }

        public static int GetReferenceCount(this SqlTransaction self) {
            return GetReferenceCount((object)self);
        }

        public static ITraceable AsTraceable(this SqlTransaction self) {
            return GetReference(self);
        }

        #endregion
    }
}

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Threading;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.Kernel.Streaming;

    /// <summary>
    /// Enumerable for <see cref="SmartDataObject"/>s that will be initialized on demand during iteration.
    /// </summary>
    /// <typeparam name="T">Type of objects which will be streamed and initialized.</typeparam>
    internal class SmartDataObjectEnumerable<T> : IEnumerable<T>
        where T : SmartDataObject, new()
    {
        /// <summary>
        /// Single enumerator shared by every GetEnumerator call, so the rows can only be walked
        /// once and all callers advance the same reader.
        /// </summary>
        private readonly SmartDataObjectEnumerator enumerator;
        /// <summary>
        /// Set by the enumerator's Dispose; once true, GetEnumerator and MoveNext throw
        /// ObjectDisposedException.
        /// </summary>
        private bool isDisposed = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="SmartDataObjectEnumerable{T}"/> class.
        /// </summary>
        /// <param name="reader">ADO.Net reader that should be read from.</param>
        /// <param name="filter">Optional filter that checks if current object is returned using this enumerable.</param>
        /// <param name="cancellationToken">Token which supports the notification of cancellation.</param>
        public SmartDataObjectEnumerable(IDataReader reader, Predicate<T> filter, CancellationToken cancellationToken)
        {
            this.enumerator = new SmartDataObjectEnumerator(this, reader, filter, cancellationToken);
        }

        /// <summary>
        /// Returns the shared enumerator itself rather than a fresh one, so a second foreach
        /// continues where the first stopped instead of starting over.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            this.CheckDisposed();
            return this.enumerator;
        }

        private void CheckDisposed()
        {
            if (this.isDisposed)
            {
                // We use InvariantCulture here because this is a culture independent message which is ones in the code base.
                throw new ObjectDisposedException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}<{1}>",
                        this.GetType().FullName,
                        typeof(T).FullName));
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Enumerator that initializes the next object on demand during iteration.
        /// </summary>
        private sealed class SmartDataObjectEnumerator : IEnumerator<T>
        {
            /// <summary>
            /// The creator is built once per T on first use and reused for every row, including the
            /// template instance made in the constructor.
            /// </summary>
            private static readonly Lazy<Func<T>> creator = new Lazy<Func<T>>(EmitHelpers.GetNewObjectCreator<T>);
            private readonly SmartDataObjectEnumerable<T> enumerable;
            private readonly IDataReader reader;
            private readonly Predicate<T> filter;
            private readonly int[] fieldMapping;

            /// <summary>
            /// Initializes a new instance of the <see cref="SmartDataObjectEnumerator"/> class.
            /// </summary>
            /// <param name="enumerable">Parent enumerable.</param>
            /// <param name="reader">ADO.Net reader that should be read from.</param>
            /// <param name="filter">Optional filter that checks if current object is returned using this enumerable.</param>
            /// <param name="cancellationToken">Token which supports the notification of cancellation.</param>
            public SmartDataObjectEnumerator(SmartDataObjectEnumerable<T> enumerable, IDataReader reader, Predicate<T> filter, CancellationToken cancellationToken)
            {
                this.enumerable = enumerable;
                this.reader = reader;
                this.filter = filter;
                // Cancelling the token disposes the enumerator, which closes the reader and marks
                // the enumerable disposed, so the next MoveNext throws instead of reading on.
                cancellationToken.Register(this.Dispose);

                // Throw-away instance used only to decide whether the reader's columns can be
                // mapped once up front.
                var defaultInstance = creator.Value();

                // The mapping is computed only once, when the reader supplies the fields in the
                // expected order; otherwise it stays null and each row is initialized by the plain
                // Init overload.
                if (DataAccessService.ReadAllFieldsOrdered(defaultInstance, reader))
                {
                    this.fieldMapping = DataAccessService.GetFieldMapping(defaultInstance, reader);
                }
            }

            public T Current { get; private set; }

            object IEnumerator.Current
            {
                get
                {
                    return this.Current;
                }
            }

            /// <summary>
            /// Also reached through the cancellation callback, so it may run more than once or on
            /// another thread; it both closes the reader and blocks further enumeration of the
            /// parent.
            /// </summary>
            public void Dispose()
            {
                this.enumerable.isDisposed = true;
                this.reader.Dispose();
            }

            public bool MoveNext()
            {
                // Checked before each read so that iteration stops after cancellation or disposal
                // rather than touching a closed reader.
                this.enumerable.CheckDisposed();

                T current;
                do
                {
                    // End of data leaves Current at null, so reading Current after a false
                    // MoveNext yields null rather than the last row.
                    if (!this.reader.Read())
                    {
                        this.Current = null;
                        return false;
                    }

                    // Every row gets a new instance; objects already returned are never
                    // overwritten by later rows.
                    current = creator.Value();

                    if (this.fieldMapping == null)
                    {
                        current.Init(this.reader);
                    }
                    else
                    {
                        current.Init(this.reader, this.fieldMapping);
                    }
                }
                while (this.filter != null && !this.filter(current));

                this.Current = current;

                return true;
            }

            /// <summary>
            /// The underlying reader is forward-only, so the enumerator cannot be rewound.
            /// </summary>
            public void Reset()
            {
                throw new NotSupportedException();
            }
        }
    }
}

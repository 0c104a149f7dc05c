/*
 * Wraps another stream and forwards reads, writes, seeks, flushes and closes to it. After each
 * read, write, flush and close it raises an event, so subscribers can follow the stream's activity
 * without touching the inner stream. Each handler receives the wrapper, not the inner stream. The
 * inner stream is held in m_baseStream: Close sets it to null and SetNewBasestream replaces it
 * with a MemoryStream. Once it is null, the Can properties report false, Flush does nothing, and
 * the members without a null check throw.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    #region System_using
    using System;
    using System.IO;
    #endregion

    /// <summary>
    ///   StreamEvents: Für das Kapseln eines Streams in einen Stream um dort Ereignisse auszulösen
    /// </summary>
    public class StreamEvents : Stream
    {
        /// <summary>
        /// Delegate für das Handling der ClosingHandler und ClosedHandler's
        /// </summary>
        /// <param name="stream">wer hats ausgelöst?</param>
        public delegate void ClosedDelegate ( StreamEvents stream );

        public delegate void ClosingDelegate ( StreamEvents stream );

        public delegate void FlushDelegate ( StreamEvents stream );
        
        public delegate void ReadDelegate ( StreamEvents stream );

        public delegate void WriteDelegate ( StreamEvents stream );

        /// <summary>
        /// Raised just before the inner stream is closed, while it can still be used; ClosedHandler
        /// follows once the inner Close call returns.
        /// </summary>
        public event ClosingDelegate ClosingHandler;

        public event ClosedDelegate ClosedHandler;

        public event FlushDelegate FlushHandler;

        public event WriteDelegate WriteHandler;

        public event ReadDelegate ReadHandler;

        /// <summary>
        /// Null after Close and in instances built with the protected constructor; derived classes
        /// may assign it directly.
        /// </summary>
        protected Stream m_baseStream;

        public StreamEvents ( Stream baseStream )
        {
            m_baseStream = baseStream;
        }

        /// <summary>
        /// Leaves the inner stream unset, so a derived class must assign m_baseStream before
        /// Position, Length, Seek or any read or write is used.
        /// </summary>
        protected StreamEvents ()
        {
            m_baseStream = null;
        }

        protected override void Dispose ( bool disposing )
        {
            base.Dispose ( disposing );
            // Close clears the field before base.Close reaches this method, so the events fire
            // here only if Dispose(bool) is called while the field is still set.
            if ( m_baseStream != null )
            {
                if ( ClosingHandler != null )
                {
                    ClosingHandler ( this );
                }

                m_baseStream.Close ();

                if ( ClosedHandler != null )
                {
                    ClosedHandler ( this );
                }
            }
        }

        public override void Close ()
        {
            if ( m_baseStream != null )
            {
                if ( ClosingHandler != null )
                {
                    ClosingHandler ( this );
                }

                m_baseStream.Close ();

                if ( ClosedHandler != null )
                {
                    ClosedHandler ( this );
                }
                // Cleared before base.Close, which calls Dispose(true); with the field still set,
                // Dispose would raise both events and close the inner stream a second time.
                m_baseStream = null;
            }
            base.Close ();
        }

        /// <summary>
        /// Swaps in a new inner stream without raising any close event. The old stream is closed
        /// and disposed, then the Position setter rewinds the new one to its start, which throws if
        /// newstream is null.
        /// </summary>
        internal void SetNewBasestream ( MemoryStream newstream )
        {
            if ( m_baseStream != null )
            {
                m_baseStream.Close ();
                m_baseStream.Dispose ();
            }
            m_baseStream = newstream;
            Position = 0;
        }

        #region Stream

        public override long Position
        {
            get
            {
                return m_baseStream.Position;
            }
            set
            {
                m_baseStream.Position = value;
            }
        }

        public override void Flush ()
        {
            if ( m_baseStream != null )
            {
                m_baseStream.Flush ();
                // The event fires only after the inner flush has returned; on a closed wrapper
                // Flush neither flushes nor raises anything.
                if ( this.FlushHandler != null )
                {
                    FlushHandler ( this );
                }
            }
        }

        public override void SetLength ( long value )
        {
            m_baseStream.SetLength ( value );
        }

        public override bool CanWrite
        {
            get
            {
                // Reporting false once the inner stream is gone lets callers tell that the wrapper
                // is closed.
                if ( m_baseStream == null )
                {
                    return false;
                }
                else
                {
                    return m_baseStream.CanWrite;
                }
            }
        }

        public override bool CanRead
        {
            get
            {
                if ( m_baseStream == null )
                {
                    return false;
                }
                else
                {
                    return m_baseStream.CanRead;
                }
            }
        }

        public override bool CanSeek
        {
            get
            {
                if ( m_baseStream == null )
                {
                    return false;
                }
                else
                {
                    return m_baseStream.CanSeek;
                }
            }
        }

        public override IAsyncResult BeginWrite ( byte[] buffer, int offset, int count, AsyncCallback
                                                  callback, object state )
        {
            IAsyncResult result = m_baseStream.BeginWrite ( buffer, offset, count, callback, state );
            // Raised as soon as the write has been started, not when it has finished; EndWrite
            // raises WriteHandler again, so one asynchronous write produces two events.
            if ( WriteHandler != null )
            {
                WriteHandler ( this );
            }
            return result;
        }

        public override void EndWrite ( IAsyncResult asyncResult )
        {
            m_baseStream.EndWrite ( asyncResult );
            if ( WriteHandler != null )
            {
                WriteHandler ( this );
            }
        }

        public override IAsyncResult BeginRead ( byte[] buffer, int offset, int count, AsyncCallback callback, object state )
        {
            IAsyncResult result = m_baseStream.BeginRead ( buffer, offset, count, callback, state );
            // As with writes, one asynchronous read raises ReadHandler twice: here at the start
            // and again in EndRead.
            if ( ReadHandler != null )
            {
                ReadHandler ( this );
            }
            return result;
        }

        public override int EndRead ( IAsyncResult asyncResult )
        {
            int i = m_baseStream.EndRead ( asyncResult );
            if ( ReadHandler != null )
            {
                ReadHandler ( this );
            }
            return i;
        }

        public override long Seek ( long offset, SeekOrigin origin )
        {
            return m_baseStream.Seek ( offset, origin );
        }

        public override long Length
        {
            get
            {
                return m_baseStream.Length;
            }
        }

        public override int Read ( byte[] buffer, int offset, int count )
        {
            int i = m_baseStream.Read ( buffer, offset, count );

            // Raised after every call, including one that returns 0 at end of stream, so a handler
            // cannot assume data arrived.
            if ( ReadHandler != null )
            {
                ReadHandler ( this );
            }
            return i;
        }

        public override int ReadByte ()
        {
            int i = m_baseStream.ReadByte ();

            // Also fires when ReadByte returns -1 at end of stream.
            if ( ReadHandler != null )
            {
                ReadHandler ( this );
            }
            return i;
        }

        public override void Write ( byte[] buffer, int offset, int count )
        {
            // If the inner write throws, the exception passes through and no event is raised.
            m_baseStream.Write ( buffer, offset, count );
            if ( WriteHandler != null )
            {
                WriteHandler ( this );
            }
        }

        public override void WriteByte ( byte value )
        {
            m_baseStream.WriteByte ( value );
            if ( WriteHandler != null )
            {
                WriteHandler ( this );
            }
        }

        #endregion
    }
}

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
	using System;
	using System.Data;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using Torderel.Framework.Diagnostics;
	using Torderel.Framework.Diagnostics.RealTimeTracing;

	/// <summary>
	/// Wrapper around an IDataReader which keeps track of the IDbCommand
	/// und IDbConnection and disposes them when being closed
	/// </summary>
	internal class DataReader : IDataReader, ITraceable
	{

		private DataConnection connection;
		private IDbCommand dbCommand;
		private IDataReader dataReader;
		private bool disposed = false;
		private readonly TraceObject self;
		/// <summary>
		/// The count starts at -1 because Read increments it before every call, including the last
		/// one that returns false. Reading n rows to the end therefore yields n.
		/// </summary>
		private int count = -1;

		public DataReader( DataConnection connection, IDbCommand dbCommand, IDataReader dataReader )
		{
			self = new TraceObject(
				DataAccessOPCodes.Object.DataReader,
				ObjectId.New(),
				Traceable.GetObjectId( connection ),
				dbCommand.CommandText,
				0,
				( int[] )null );

			self.Open();
			// The trace object is already opened above, so a null reader throws after tracing has
			// started. dbCommand is dereferenced before this check.
			Guard.ArgumentNotNull( dataReader, "dataReader" );
			this.connection = connection;
			this.dbCommand = dbCommand;
			this.dataReader = dataReader;
		}

		#region IDataReader Members

		/// <see cref="IDataReader.Close()"/>
		public void Close()
		{
			try
			{
				// The command is cancelled before the reader is closed so that a reader with
				// unread rows does not wait to drain the remaining results.
				dbCommand.Cancel();
			}
			catch
			{
				// this should not happen, but we observed that it might happen on 
				// some connections/drivers, see WI 76324. If any exception is raised
				// here it is probably due to incorrect implementation on driver's side
				// (so it might happen on other connections/driver), so we just ignore
				// them...
			}

			dataReader.Close();
			// The number recorded here is RecordsAffected, which is this wrapper's own read count,
			// not the inner reader's value.
			self.SetIntVal0( RecordsAffected );
			self.Close();
		}

		public int Depth
		{
			get
			{
				Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

				return dataReader.Depth;
			}
		}

		public DataTable GetSchemaTable()
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.GetSchemaTable();
		}

		public bool IsClosed
		{
			get
			{
				// After disposal the inner reader is null, so the disposed flag is checked first
				// to avoid dereferencing it.
				return disposed || dataReader.IsClosed;
			}
		}

		public bool NextResult()
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.NextResult();
		}

		public bool Read()
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			count++;
			return dataReader.Read();
		}

		public int RecordsAffected
		{
			get
			{
				return count;
			}
		}

		/// <see cref="IDisposable.Dispose()"/>
		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		/// <see cref="IDisposable.Dispose()"/>
		protected virtual void Dispose( bool disposing )
		{
			if ( !disposed )
			{

				if ( disposing )
				{
					// The nested using blocks dispose in the order reader, then command, then
					// connection, even if an inner step throws.
					using( connection )
					{
						using( dbCommand )
						{
							using( dataReader )
							{
								// We cannot handle finalize of the DataReader here,
								// because the Finalizer of all Security Managers is invoked
								// before this Finalizer method is called. So we
								// can only explicitly close it, as we need to
								// invoke non-static methods of other classes for that
								// in the finalizing method, but these other classes
								// are already finalized...
								// On the other hand in general there was no need
								// for previous versions to Close the DataReader,
								// so we cannot just throw an Exception if it
								// hasn't been closed yet...
								if ( !IsClosed )
								{
									Close();
								}
							}
							// These references are cleared so that later member calls fail at the
							// disposed guard and the objects can be collected.
							dataReader = null;
						}
						dbCommand = null;
						if ( connection != null )
						{
							// only close the connection, we are not allowed to throw an
							// exception in the Dispose/Finalizer methods
							connection.Close( false );
						}
					}
					connection = null;
					using( self ) {
					}
				}

				disposed = true;
			}

		}

		#endregion

		#region IDataRecord Members

		public int FieldCount
		{
			get
			{
				Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

				return dataReader.FieldCount;
			}
		}

		public bool GetBoolean( int i )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.GetBoolean( i );
		}

		public byte GetByte( int i )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.GetByte( i );
		}

		public long GetBytes( int i, long fieldOffset, byte[] buffer, int bufferoffset, int length )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.GetBytes( i, fieldOffset, buffer, bufferoffset, length );
		}

		public char GetChar( int i )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			// The value is read as a string and converted, so a string that is not exactly one
			// character throws.
			return Convert.ToChar( dataReader.GetString( i ), CultureInfo.CurrentCulture );
		}

		public long GetChars( int i, long fieldoffset, char[] buffer, int bufferoffset, int length )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.GetChars( i, fieldoffset, buffer, bufferoffset, length );
		}

		public IDataReader GetData( int i )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.GetData( i );
		}

		public string GetDataTypeName( int i )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.GetDataTypeName( i );
		}

		public DateTime GetDateTime( int i )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.GetDateTime( i );
		}

		public decimal GetDecimal( int i )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.GetDecimal( i );
		}

		public double GetDouble( int i )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.GetDouble( i );
		}

		public Type GetFieldType( int i )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.GetFieldType( i );
		}

		public float GetFloat( int i )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.GetFloat( i );
		}

		public Guid GetGuid( int i )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.GetGuid( i );
		}

		public short GetInt16( int i )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.GetInt16( i );
		}

		public int GetInt32( int i )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.GetInt32( i );
		}

		public long GetInt64( int i )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.GetInt64( i );
		}

		public string GetName( int i )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.GetName( i );
		}

		public int GetOrdinal( string name )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.GetOrdinal( name );
		}

		public string GetString( int i )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.GetString( i );
		}

		public object GetValue( int i )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.GetValue( i );
		}

		public int GetValues( object[] values )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.GetValues( values );
		}

		public bool IsDBNull( int i )
		{
			Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

			return dataReader.IsDBNull( i );
		}

		public object this[ string name ]
		{
			get
			{
				Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

				return dataReader[ name ];
			}
		}

		public object this[ int i ]
		{
			get
			{
				Guard.ObjectAlreadyDisposed( disposed, typeof( DataReader ), "dataReader" );

				return dataReader[ i ];
			}
		}

		#endregion

		TraceObject ITraceable.TraceObject
		{
			get
			{
				return self;
			}
		}

	}

}

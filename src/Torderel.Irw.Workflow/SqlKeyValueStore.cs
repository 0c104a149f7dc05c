namespace Torderel.Irw.Workflow
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.SqlClient;
	using System.Globalization;
	using System.IO;
	using System.Runtime.Serialization;
	using System.Text;
	using System.Xml;
	using Torderel.Framework.Data;
	using Torderel.Framework.PlugInModel;
	using Torderel.Framework.ServiceModel;
	using Torderel.Framework.WorkItemModel;

	/// <summary>
	/// Stores values as DataContract XML under string keys in one table of the settings database.
	/// </summary>
	[Service(typeof(IPersistentKeyValueStore))]
	public class SqlKeyValueStore : IPersistentKeyValueStore, IDisposable
	{
		private const string CheckExistsStatement = "IF EXISTS (SELECT * FROM [TORDEREL].[u_irw_ccs_workflow_store] where [key] = @key) select 1 else select 0";
		private const string DeleteItemStatement = "DELETE FROM [TORDEREL].[u_irw_ccs_workflow_store] where [key] = @key";
		private const string InsertItemStatement = "INSERT into [TORDEREL].[u_irw_ccs_workflow_store] ([key], [value]) VALUES (@key, @value)";
		/// <summary>
		/// Longer keys are rejected before any query is sent.
		/// </summary>
		private const int MaxKeyLength = 449;
		private const string SelectItemStatement = "SELECT [value] from [TORDEREL].[u_irw_ccs_workflow_store] where [key] = @key";
		private const string UpdateItemStatement = "UPDATE [TORDEREL].[u_irw_ccs_workflow_store] set [value] = @value where [key] = @key";

		/// <summary>
		/// The connection manager.
		/// </summary>
		private readonly IConnectionManager connectionManager;

		private readonly TorderelConnectionWrapper connectionWrapper;

		/// <summary>
		/// Initializes a new instance of the <see cref="SqlKeyValueStore"/> class.
		/// </summary>
		/// <param name="parent">The parent workitem.</param>
		public SqlKeyValueStore([ServiceDependency] WorkItem parent)
		{
			// Looks up the folder of the "Einstellungen" category for component IRW20000.
			var sqlAdmin = parent.Services.Get<ISqlAdmin>();

			var configDbHelper = new ConfigDbHelper("IRW20000");
			var dataDir = configDbHelper.GetActiveDataPath("Einstellungen");

			bool tableExists = sqlAdmin.ExistDatabase(Path.Combine(dataDir, "RWMisc.mdf"), false);

			// If the database file does not exist, the store is created without a connection, and
			// every later call fails with a NullReferenceException.
			if (!tableExists)
			{
				return;
			}

			connectionManager = parent.Services.Get<IConnectionManager>();

			connectionWrapper = new TorderelConnectionWrapper(connectionManager, dataDir, "RWMisc.mdf", "TORDEREL");
		}

		// return connection and opens it
		private SqlConnection GetConnectionAndOpen()
		{
			SqlConnection conn = connectionWrapper.Connection;
			// Connections from the wrapper are new and closed, so this opens them before use.
			if (conn.State == ConnectionState.Closed || conn.State == ConnectionState.Broken)
			{
				conn.Open();
			}
			return conn;
		}

		/// <summary>
		/// True if the key is contained. Otherwise false.
		/// </summary>
		/// <param name="key">The key to check.</param>
		/// <returns>True if the key is contained. Otherwise false.</returns>
		public bool Contrains(string key)
		{
			CheckKeyLength(key);

			using (SqlConnection conn = GetConnectionAndOpen())
			using (SqlCommand cmd = conn.CreateCommand())
			{
				cmd.CommandText = CheckExistsStatement;
				cmd.Parameters.Add(new SqlParameter("@key", SqlDbType.NChar) { Value = key });
				// The statement always returns 1 or 0 as an int.
				return (int)cmd.ExecuteScalar() > 0;
			}
		}

		/// <summary>
		/// Gets the stored value for the given key.
		/// </summary>
		/// <typeparam name="T">The type of the returned values.</typeparam>
		/// <param name="key">The key of the stored value.</param>
		/// <returns>The stored value.</returns>
		public T Get<T>(string key)
		{
			CheckKeyLength(key);

			// The cast throws if the stored XML was deserialized to a type other than T.
			return (T)this.Get(key, typeof(T));
		}

		/// <summary>
		/// Gets the stored value for the given key.
		/// </summary>
		/// <param name="key">The key of the stored value.</param>
		/// <param name="type">The type of the stored value.</param>
		/// <returns>The stored value.</returns>
		public object Get(string key, Type type)
		{
			CheckKeyLength(key);

			try
			{
				using (SqlConnection conn = GetConnectionAndOpen())
				using (SqlCommand cmd = conn.CreateCommand())
				{
					cmd.CommandText = SelectItemStatement;
					cmd.Parameters.Add(new SqlParameter("@key", SqlDbType.NChar) { Value = key });
					using (SqlDataReader reader = cmd.ExecuteReader())
					{
						if (!reader.Read())
						{
							// A missing row and any read or deserialization error are all reported
							// as KeyNotFoundException; the catch wraps it again with the key.
							throw new KeyNotFoundException();
						}

						var xmlInput = reader.GetString(0);
						using (var sr = new StringReader(xmlInput))
						{
							using (var xmlReader = new XmlTextReader(sr))
							{
								// The type passed in must match the type that was stored, because
								// Put serializes with the runtime type of the value.
								var serializer = new DataContractSerializer(type);
								return serializer.ReadObject(xmlReader);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				throw new KeyNotFoundException(key, e);
			}
		}

		/// <summary>
		/// Stores a given value using its key.
		/// </summary>
		/// <param name="key">The key for which the item is to be stored.</param>
		/// <param name="value">The value which is to be stored.</param>
		public void Put(string key, object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			CheckKeyLength(key);

			using (SqlConnection conn = GetConnectionAndOpen())
			using (SqlCommand cmd = conn.CreateCommand())
			{
				// Contains opens its own connection, so the check and the write are not atomic;
				// two writers can both choose INSERT for the same key.
				cmd.CommandText = this.Contrains(key) ? UpdateItemStatement : InsertItemStatement;
				cmd.Parameters.Add(new SqlParameter("@key", SqlDbType.NChar) { Value = key });

				var sb = new StringBuilder();
				using (var sw = new StringWriter(sb, CultureInfo.InvariantCulture))
				using (var writer = new XmlTextWriter(sw))
				{
					// The XML is complete only once the writer is disposed, so it is read from sb
					// after the using block.
					var serializer = new DataContractSerializer(value.GetType());
					serializer.WriteObject(writer, value);
				}

				cmd.Parameters.Add(new SqlParameter("@value", SqlDbType.NChar) { Value = sb.ToString() });
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Removes the stored item for the given key.
		/// </summary>
		/// <param name="key">The key of the stored item.</param>
		public void Remove(string key)
		{
			CheckKeyLength(key);

			using (SqlConnection conn = GetConnectionAndOpen())
			using (SqlCommand cmd = conn.CreateCommand())
			{
				cmd.CommandText = DeleteItemStatement;
				cmd.Parameters.Add(new SqlParameter("@key", SqlDbType.NChar) { Value = key });
				// Removing a key that does not exist affects no rows and raises no error.
				cmd.ExecuteNonQuery();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Does nothing when the store was built without a connection because the database file
			// was missing.
			if (!disposing || this.connectionWrapper == null)
			{
				return;
			}
			this.connectionWrapper.Dispose();
		}

		private static void CheckKeyLength(string key)
		{
			// A null key throws a NullReferenceException here, before any database access.
			if (key.Length > MaxKeyLength)
			{
				throw new ArgumentOutOfRangeException("key", key, "The maximum key size is " + MaxKeyLength);
			}
		}
	}
}

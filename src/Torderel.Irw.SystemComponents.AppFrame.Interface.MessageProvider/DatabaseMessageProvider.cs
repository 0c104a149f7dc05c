/*
 * Loads localized message definitions from a SQL Server table and turns them into message objects.
 * The constructor reads the connection reference, table name, optional default culture and token
 * flag from the provider parameters, and fails early if any required value or the connection is
 * missing. GetMessageObject opens a fresh connection per call and runs the query built by
 * BuildMessageCommand for the message id and the current UI culture. It then picks the best row in
 * memory by culture fallback and highest version, and deserializes that row's XML payload into a
 * MessageXml before converting it. The fields set by the constructor are readonly, so later calls
 * share no mutable state.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Interface.MessageProvider
{
	#region Usings
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Globalization;
	using System.IO;
	using System.Text;
	using System.Threading;
	using System.Xml.Serialization;
	using Torderel.Framework;
	using Torderel.Framework.Data;
	using Torderel.Framework.Messages;
	using Torderel.Framework.ObjectBuilder;
	using Torderel.Framework.ResourceDataModel;
	using Torderel.Framework.ServiceModel;
	using Torderel.Framework.Utility;
    using Torderel.Irw.Kernel;
	using p = Torderel.Irw.SystemComponents.AppFrame.Interface.MessageProvider.DatabaseMessages;
    using System.Data;
    #endregion
	/// <summary>
	/// Message provider that reads messages from a database with a fixed schema
	/// </summary>
    [IrwTypeCatalogEntry(typeof(DatabaseMessageProvider))]
	public sealed class DatabaseMessageProvider : IMessageProvider
	{
		#region Dependencies
		/// <summary>
		/// Required; passed to MessageXml.ToMessageObject when a found row is converted.
		/// </summary>
		[ServiceDependency]
		public IMessageManager MessageManager { get; set; }
		[ServiceDependency(Required = false)]
		public IResourceDataManager ResourceDataManager { get; set; }
        /// <summary>
        /// Optional; when it is null, token replacement is skipped even if replaceTokens was
        /// configured.
        /// </summary>
        [ServiceDependency(Required = false)]
		public ITokenReplacer TokenReplacer { get; set; }
		#endregion
		#region Constructors
        /// <summary>
        /// Reads provider settings from the parameter dictionary; connectionRef and messageTable
        /// are required and are trimmed, and an absent or blank value throws MessageException
        /// naming the provider key.
        /// </summary>
        [InjectionConstructor]
		public DatabaseMessageProvider([ServiceDependency] IConnectionManager connectionManager, [Dependency(Name = "providerKey")] string key, [Dependency(Name = "providerCustomParameters")] IDictionary<string, object> parameters)
		{			
			this.key = key;
			this.connectionManager = connectionManager;
            if (parameters.ContainsKey("connectionRef"))
            {
                this.connectionKey = parameters["connectionRef"].ToString().Trim();
            }
            if (string.IsNullOrEmpty(this.connectionKey))
            {
                throw new MessageException(string.Format(CultureInfo.InvariantCulture, "Connection Key for message provider {0} not specified", this.key));
            }

			if (parameters.ContainsKey("messageTable"))
            {
                this.databaseTable = parameters["messageTable"].ToString().Trim();
            }
            if (string.IsNullOrEmpty(this.databaseTable))
            {
                throw new MessageException(string.Format(CultureInfo.InvariantCulture, MessageProviderResources.TablenameNotSpecified, this.key));
            }
			
			// defaultCulture is optional; when it is absent, the field stays empty and both the
			// SQL query and the in-memory selection leave out the default-culture fallback.
			if (parameters.ContainsKey("defaultCulture"))
			{
				this.defaultCulture = parameters["defaultCulture"].ToString().Trim();
			}

            // replaceTokens stays false when the key is absent; when present, it must be a string
            // that Boolean.TryParse accepts ("true"/"false", case-insensitive), and any other
            // value, including a non-string object, throws.
            if(parameters.ContainsKey("replaceTokens") && !Boolean.TryParse(parameters["replaceTokens"] as string, out this.replaceTokens))
            {
                throw new ArgumentOutOfRangeException("parameters", "replaceTokens has an invalid value, check your configuration");
            }

			// Requests a connection once so that construction fails with MessageException when the
			// connection manager is missing or cannot supply the configured connection.
			GetTorderelConnection();//just leave this call here
			
		}
		#endregion
		/// <summary>
		/// Appends the provider key to the default type-name text so that instances can be told
		/// apart in logs.
		/// </summary>
		public override string ToString()
		{
			return base.ToString() + ", " + this.key;
		}     
        #region Methods
        /// <summary>
        /// Builds a parameterized SELECT of every column of the typed u_msg table, limited to one
        /// message id and up to three cultures; the caller owns the returned command and must
        /// dispose it.
        /// </summary>
        internal SqlCommand BuildMessageCommand(string messageId)
        {
            SqlCommand command = null;
            // The typed table is only used here for its column names and table name, which serves
            // as the alias in the FROM clause, and it is disposed when the command text is built.
            using (p.u_msgDataTable table = CreateMessageTable())
            {
                try
                {
                    command = CreateSqlCommand();
                    StringBuilder commandText = new StringBuilder();
                    commandText.Append(MessageProviderResources.SqlSelectOperator);
                    foreach (DataColumn column in table.Columns)
                    {
                        //Select all Columns
                        commandText.Append(column.ColumnName);                          
                        commandText.Append(MessageProviderResources.SqlSeperatorOperator);
                    }
                    //Replace last Seperator with the from part of the Sql-Query
                    commandText.Remove(commandText.Length - 2, 2);
                    // Produces the shape "FROM schema.table alias WHERE number = @id AND culture
                    // IN (@culture, @neutral[, @default])".
                    commandText.Append(MessageProviderResources.SqlFromOperator);
                    commandText.Append(MessageProviderResources.SqlSchemeName);
                    commandText.Append(MessageProviderResources.SqlObjectSeperator);
                    commandText.Append(this.databaseTable);
                    commandText.Append(MessageProviderResources.EmptySpace);
                    commandText.Append(table.TableName);
                    commandText.Append(MessageProviderResources.SqlWhereOperator);
                    commandText.Append(table.msgNumberColumn.ColumnName);
                    commandText.Append(MessageProviderResources.SqlEqualsOperator);
                    commandText.Append(MessageProviderResources.SqlParameterMessageId);
                    commandText.Append(MessageProviderResources.SqlAndOperator);
                    commandText.Append(table.msgCultureColumn.ColumnName);
                    commandText.Append(MessageProviderResources.SqlInOperator);
                    commandText.Append(MessageProviderResources.OpeningRoundBracket);
                    commandText.Append(MessageProviderResources.SqlParameterCulture);
                    commandText.Append(MessageProviderResources.SqlSeperatorOperator);
                    commandText.Append(MessageProviderResources.SqlParameterNeutralCulture);
                    //only if a default culture is configured
                    //the default culture is also queried from the database
                    if (this.defaultCulture.Trim().Length > 0)
                    {
                        commandText.Append(MessageProviderResources.SqlSeperatorOperator);
                        commandText.Append(MessageProviderResources.SqlParameterDefaultCulture);
                    }
                    commandText.Append(MessageProviderResources.ClosingRoundBracket);

                    command.CommandText = commandText.ToString();
                    // Values go in as NVarChar parameters rather than being spliced into the text;
                    // the parameter names must match the placeholders appended above.
                    command.Parameters.Add(MessageProviderResources.SqlParameterMessageId, System.Data.SqlDbType.NVarChar).Value = messageId;
                    command.Parameters.Add(MessageProviderResources.SqlParameterCulture, System.Data.SqlDbType.NVarChar).Value = Thread.CurrentThread.CurrentUICulture.Name;
                    command.Parameters.Add(MessageProviderResources.SqlParameterNeutralCulture, System.Data.SqlDbType.NVarChar).Value = Thread.CurrentThread.CurrentUICulture.Parent.Name;
                    if (this.defaultCulture.Trim().Length > 0)
                    {
                        command.Parameters.Add(MessageProviderResources.SqlParameterDefaultCulture, System.Data.SqlDbType.NVarChar).Value = this.defaultCulture;
                    }
                }
                catch (Exception)
                {
                    // Disposes a partly built command on failure so that only a fully built
                    // command ever leaves this method.
                    if (command != null)
                    {
                        command.Dispose();
                    }
                    throw;
                }
            }
            return command;
        }

        #region dependent properties
        /// <summary>
        /// Exposes the configured settings for code in the same assembly.
        /// </summary>
        internal string DatabaseTable
        {
            get
            {
                return this.databaseTable;
            }
        }

        internal string DefaultCulture
        {
            get 
            {
                return this.defaultCulture;
            }
        }

        internal bool ReplaceTokens
        {
            get 
            {
                return this.replaceTokens;
            }
        }            
        #endregion
        #endregion


        #region IDisposable Members

        /// <summary>
        /// The provider holds no unmanaged resources or open connections between calls, because
        /// each lookup opens and disposes its own connection, so Dispose has nothing to release.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }     

        private void Dispose(bool disposing)
        {
        }

        #endregion

        #region IMessageProvider Members

        /// <summary>
        /// The provider key given at construction, also used in error messages and in ToString.
        /// </summary>
        public string Key
        {
            get 
            {
                return this.key;
            }
        }

        /// <summary>
        /// Returns null when no row matches the id in any allowed culture or when the payload does
        /// not deserialize to a MessageXml. SQL errors are rethrown as MessageException, while
        /// other exceptions pass through unchanged.
        /// </summary>
        public IMessageObject GetMessageObject(string messageId)
        {
            p.u_msgRow messageRow = null;
            StringBuilder sb = new StringBuilder();
            IMessageObject result = null;
            try
            {
                // Each call gets and disposes its own connection, so concurrent calls do not share
                // connection state.
                using (ITorderelSqlConnection connection = GetTorderelConnection())
                {
                    connection.Connection.Open();
                    using (SqlDataAdapter adapter = new SqlDataAdapter())
                    {
                        using (SqlCommand command = BuildMessageCommand(messageId))
                        {
                            command.Connection = connection.Connection;
                            adapter.SelectCommand = command;
                            using (DatabaseMessages messages = new DatabaseMessages())
                            {                            
                                // Fills the typed table with every matching row across all queried
                                // cultures and versions; the preferred row is then chosen in
                                // memory below.
                                adapter.Fill(messages.u_msg);
                                if(messages.u_msg.Rows.Count > 0)
                                {
									StringBuilder sort = new StringBuilder();
                                    #region selecting the message row

                                    /*
                                     * the following algorithm is applied to select the right message:
                                     * 1. sort descending by version
                                     * 2. filter by culture and take the message with the highest version
                                     * 3. if nothing found now filter by neutral culture and repeat point 2
                                     * 4. if nothing found and a default culture is configured filter by default culture and repeat point 2
                                     */
                                    sort.Append(messages.u_msg.msgVersionColumn);
                                    sort.Append(MessageProviderResources.SqlDescOperator);
                                    // Sorting the view by version descending makes row 0 of any
                                    // filtered view the highest version for that culture.
                                    messages.u_msg.DefaultView.Sort = sort.ToString();
                                    sb.Append(messages.u_msg.msgCultureColumn);
                                    sb.Append(MessageProviderResources.SqlEqualsOperator);
                                    sb.Append(MessageProviderResources.Apostroph);
                                    sb.Append(Thread.CurrentThread.CurrentUICulture.Name);
                                    sb.Append(MessageProviderResources.Apostroph);
                                    // Culture names are quoted with apostrophes inside the
                                    // RowFilter expression.
                                    messages.u_msg.DefaultView.RowFilter = sb.ToString();
                                    // The exact UI culture wins even over a newer version in a
                                    // fallback culture: with rows (de-CH, v1) and (de, v3) and UI
                                    // culture de-CH, the v1 row is chosen.
                                    if (messages.u_msg.DefaultView.Count > 0)
                                    {
                                        messageRow = messages.u_msg.DefaultView[0].Row as DatabaseMessages.u_msgRow;
                                    }
                                    if (messageRow == null)
                                    {
                                        // Clears the filter text so that the parent (neutral)
                                        // culture filter can be built in the same builder.
                                        sb.Remove(0, sb.Length);
                                        sb.Append(messages.u_msg.msgCultureColumn);
                                        sb.Append(MessageProviderResources.SqlEqualsOperator);
                                        sb.Append(MessageProviderResources.Apostroph);
                                        sb.Append(Thread.CurrentThread.CurrentUICulture.Parent.Name);
                                        sb.Append(MessageProviderResources.Apostroph);
                                        messages.u_msg.DefaultView.RowFilter = sb.ToString();
                                        if (messages.u_msg.DefaultView.Count > 0)
                                        {
                                            messageRow = messages.u_msg.DefaultView[0].Row as DatabaseMessages.u_msgRow;
                                        }
                                    }
                                    // The default culture is tried last, and only when it is
                                    // configured and neither the UI culture nor its parent
                                    // produced a row.
                                    if (messageRow == null && this.defaultCulture.Trim().Length > 0)
                                    {
                                        sb.Remove(0, sb.Length);
                                        sb.Append(messages.u_msg.msgCultureColumn);
                                        sb.Append(MessageProviderResources.SqlEqualsOperator);
                                        sb.Append(MessageProviderResources.Apostroph);
                                        sb.Append(this.defaultCulture.Trim());
                                        sb.Append(MessageProviderResources.Apostroph);
                                        messages.u_msg.DefaultView.RowFilter = sb.ToString();
                                        if (messages.u_msg.DefaultView.Count > 0)
                                        {
                                            messageRow = messages.u_msg.DefaultView[0].Row as DatabaseMessages.u_msgRow;
                                        }
                                    }
                                    #endregion
                                }
                            }
                        }
                    }
                }
            }
            catch(System.Data.SqlClient.SqlException sqlEx)
            {
                // we don't want to see any sql implementation in the upper layers
                // so we wrap the sqlexception here in a messageexception.
                throw new  MessageException( MessageProviderResources.SQLException, sqlEx);
            }
            #region creating message object
            // Row selection ends inside the using blocks, so the connection and data set are
            // already released when deserialization starts.
            if (messageRow !=null)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(MessageXml));
                using (MemoryStream stream = new MemoryStream())
                {
                    // Writes the msgData text into the memory stream with the StreamWriter's
                    // default encoding, flushes it, and rewinds to the start, because the
                    // serializer reads from the current stream position.
                    using (TextWriter tw = new StreamWriter(stream))
                    {
                        tw.Write(messageRow.msgData);
                        tw.Flush();
                        stream.Seek(0, SeekOrigin.Begin);
                        MessageXml messageXml = serializer.Deserialize(stream) as MessageXml;
                        if (messageXml != null)
                        {
                            result = messageXml.ToMessageObject(this.MessageManager);
                        }                                                
                    }
                }
            }
            #endregion
            // Token replacement runs only when a message was built, replaceTokens was configured
            // as true, and a TokenReplacer was injected.
            if (result != null && this.replaceTokens && TokenReplacer != null)
            {
                result.ReplaceTokens(this.TokenReplacer, null);
            }
            return result;
        }

        #endregion

		#region Helper
		/// <summary>
		/// Returns a new, empty typed message table that the caller owns and must dispose.
		/// </summary>
		private static DatabaseMessages.u_msgDataTable CreateMessageTable()
		{
			DatabaseMessages.u_msgDataTable table = null;
			try
			{
                table = new DatabaseMessages.u_msgDataTable();                    
			}
            catch (Exception)
			{
				if (table != null)
				{
					table.Dispose();
				}
				throw;
			}
			return table;
		}
        /// <summary>
        /// Returns a new command with no text or connection; BuildMessageCommand fills it in and
        /// the caller disposes it.
        /// </summary>
        private static SqlCommand CreateSqlCommand()
        {
            SqlCommand command = null;
            try
            {
                command = new SqlCommand();
            }
            catch (Exception)
            {
                if (command != null)
                {
                    command.Dispose();
                }
                throw;
            }
            return command;
        }
		/// <summary>
        /// Gets a new <see cref="ITorderelSqlConnection"/> through the connection manager
		/// </summary>
		/// <returns></returns>
		private ITorderelSqlConnection GetTorderelConnection()
		{
            // Returns a new connection for connectionKey that the caller must dispose. A missing
            // connection manager and a null result from the manager both end in the same
            // MessageException.
            ITorderelSqlConnection connection = null;
            if (this.connectionManager != null)
            {
                connection = this.connectionManager.Get(this.connectionKey);
            }
            if (connection == null)
            {
                throw new MessageException(MessageProviderResources.ConnectionCouldNotBeEstablished);
            }
			return connection;
		}
		#endregion
		#region Fields
		/// <summary>
		/// connectionKey, databaseTable and defaultCulture start empty and are overwritten only
		/// from trimmed parameter values; an empty defaultCulture means there is no default-culture
		/// fallback.
		/// </summary>
		private readonly IConnectionManager connectionManager;
		private readonly string key;
        private readonly string connectionKey = string.Empty;
		private readonly string databaseTable = string.Empty;
		private readonly string defaultCulture = string.Empty;
		private readonly bool replaceTokens;
		#endregion
	}
}

/*
 * Stores settings sections as XML rows in a SQL Server configurations table, keyed by section
 * name, configuration key, MdtId, application key, user name and an optional component id. Init
 * runs first, either through IStorageProvider.Init or through ClearStorage. It resolves the SQL
 * data access service, builds the DatabaseInfo and caches the key fields, which SetParameter
 * copies into every command. Read and ReadKeys query through GetAllDataByConfigurationKey and
 * GetConfigurationKeys. Write either merges a row through StoreNewData or deletes rows through
 * DeleteEntry. Read, ReadKeys and Write set IsLocked for the duration of their database work and
 * reset it in a finally block.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.XPath;

    using Torderel.Framework.Collections;
    using Torderel.Framework.ConfigurationModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Irw.SystemComponents.Data.Interface;

    /// <summary>
    /// Provides the database storages for the settings framework. 
    /// </summary>
    [StorageProvider("Torderel.Irw.SystemComponents.AppFrame.Workflow.IrwXmlDBStorageProvider")]
    [StorageManagement(typeof(IrwXmlDBStorageProvider))]
    public sealed class IrwXmlDBStorageProvider : IControlCaching, IStorageProvider, IStorageManagement
    {
        /// <summary>
        /// Result of one select. When no row matched, XmlData stays null, which Read treats as "not
        /// found". ConfigParameters stays null unless the row had at least one of revision,
        /// fallbackKey or fallbackRevision set.
        /// </summary>
        private struct TableContainerConfigParams
        {
            /// <summary>
            /// The stored XML text, after any decompression by SettingsHelper.UnzipXmlSettingsData.
            /// </summary>
            public string XmlData;

            /// <summary>
            /// Holds only the revision, fallbackKey and fallbackRevision columns that were
            /// non-NULL, as strings keyed by column name.
            /// </summary>
            public IDictionary<string, string> ConfigParameters;
        }

        private const string TableName = "TORDEREL.u_dfl_IrwConfigurations";

        private const string WhereClause = " where (SectionName = @SectionName and ConfigurationKey = @ConfigurationKey" +
                                           " and MdtId = @MdtId" +
                                           " and ApplicationKey = @ApplicationKey" +
                                           " and UserName = @UserName and (TorderelCompID = @TorderelCompID or @TorderelCompID is null))";

        /// <summary>
        /// The merge matches on TorderelCompID by equality or by both sides being null, so a null
        /// component id updates the existing null row. Keep the match columns in
        /// line with WhereClause when either changes.
        /// </summary>
        private const string UpdateOrInsertEntrySqlCommand =
            "merge into TORDEREL.u_dfl_IrwConfigurations AS t" +
            " using (values (@SectionName,@ConfigurationKey,@MdtId,@ApplicationKey,@UserName,@TorderelCompID,@ConfigurationData,@CompressedData,@revision,@fallbackKey,@fallbackRevision))  " +
            " as s ( SectionName, ConfigurationKey, MdtId, ApplicationKey, UserName, TorderelCompID, ConfigurationData, CompressedData, revision, fallbackKey, fallbackRevision) " +
            " on t.SectionName = s.SectionName" +
            " and t.ConfigurationKey = s.ConfigurationKey" +
            " and t.MdtId = s.MdtId" +
            " and t.ApplicationKey = s.ApplicationKey" +
            " and t.UserName = s.UserName" +
            " and (t.TorderelCompID = s.TorderelCompID or (t.TorderelCompID is null and s.TorderelCompID is null))" +
            "  when matched then " +
            " update set SectionName = s.SectionName, UserName = s.UserName, MdtId = s.MdtId, TorderelCompID = s.TorderelCompID, ApplicationKey = s.ApplicationKey, ConfigurationKey = s.ConfigurationKey, ConfigurationData = s.ConfigurationData, CompressedData = s.CompressedData, LastModified = sysUtcDateTime(), revision = s.revision, fallbackKey = s.fallbackKey, fallbackRevision = s.fallbackRevision" +
            " when not matched then " +
            " insert (SectionName, UserName, MdtId, TorderelCompID, ApplicationKey, ConfigurationKey, ConfigurationData, CompressedData, LastModified, revision, fallbackKey, fallbackRevision) " +
            "values (SectionName, UserName, MdtId, TorderelCompID, ApplicationKey, ConfigurationKey, ConfigurationData, CompressedData, sysUtcDateTime(), revision, fallbackKey, fallbackRevision);";

        /// <summary>
        /// Used by Read, which takes only the first returned row.
        /// </summary>
        private const string SelectDataSqlCommand = "select ConfigurationData, CompressedData, revision, fallbackKey, fallbackRevision from TORDEREL.u_dfl_IrwConfigurations" + WhereClause;

        /// <summary>
        /// Lists keys filtered only by section, application key and component id, not by user or
        /// MdtId. A null application key or a null component id widens the match to all values.
        /// </summary>
        private const string SelectConfigurationKeySqlCommand = "select ConfigurationKey from TORDEREL.u_dfl_IrwConfigurations where (SectionName = @SectionName" +
                                                                " and (ApplicationKey = @ApplicationKey or @ApplicationKey is NULL) and (TorderelCompID = @TorderelCompID or @TorderelCompID is null))";

        private const string DeleteEntrySqlCommand = "delete from TORDEREL.u_dfl_IrwConfigurations" +
                                                     " where (SectionName = @SectionName and (ConfigurationKey = @ConfigurationKey or @ConfigurationKey is null)" +
                                                     " and MdtId = @MdtId" +
                                                     " and ApplicationKey = @ApplicationKey" +
                                                     " and UserName = @UserName and (TorderelCompID = @TorderelCompID or @TorderelCompID is null))";

        /// <summary>
        /// If instance of app server hosting settings node.
        /// </summary>
        private int? mdtId;

        /// <summary>
        /// The database ino
        /// </summary>
        private DatabaseInfo dbInfo;

        /// <summary>
        /// The work item
        /// </summary>
        private readonly WorkItem WorkItem;

        /// <summary>
        /// The section name
        /// </summary>
        private string sectionName;

        /// <summary>
        /// Application key
        /// </summary>
        private string applicationKey;

        /// <summary>
        /// The user
        /// </summary>
        private string userName;

        /// <summary>
        /// Torderel ComponentId (optionale configurationKey-Extension)
        /// </summary>
        private string torderelCompId;

        /// <summary>
        /// Gets or sets the SQL data access service.
        /// </summary>
        private ISqlDataAccessService SqlDataAccess { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:IrwXmlDBStorageProvider"/>.
        /// </summary>
        /// <param name="workItem">The work item.</param>
        [InjectionConstructor]
        public IrwXmlDBStorageProvider([ServiceDependency] WorkItem workItem)
        {
            // The constructor only keeps the work item; services are looked up later in Init, so
            // no service needs to be registered when the provider is built.
            using (var ts = new TraceScope(TracingOpcodes.IrwXmlDBStorageManager, "IrwXmlDBStorageProvider: ctor"))
            {
                this.WorkItem = workItem;
                ts.Done();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is storage locked.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is storage locked; otherwise, <c>false</c>.
        /// </value>
        public bool IsLocked { get; private set; }

        /// <summary>
        /// Implement with initializing the necessary resources.
        /// </summary>
        /// <param name="setup">the IStorageProviderSetup to use</param>
        /// <param name="confContext">The conf context.</param>
        void IStorageManagement.LockStorage(IStorageProviderSetup setup, IConfigurationContext confContext)
        {
        }

        /// <summary>
        /// Implement with releasing the respective resources.
        /// </summary>
        /// <param name="setup">the IStorageProviderSetup to use</param>
        /// <param name="confContext">The conf context.</param>
        void IStorageManagement.UnlockStorage(IStorageProviderSetup setup, IConfigurationContext confContext)
        {
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        /// <param name="setup">the IStorageProviderSetup to use</param>
        /// <param name="confContext">The conf context.</param>
        void IStorageManagement.ClearStorage(IStorageProviderSetup setup, IConfigurationContext confContext)
        {
            // ClearStorage uses the configuration context as the section key, then deletes with no
            // configuration key, so @ConfigurationKey is sent as null and matches every key.
            this.Init(confContext, setup);
            this.DeleteEntry();
        }

        /// <summary>
        /// Occurs when [section data changed without notification parameter].
        /// </summary>
        private event EventHandler<SectionDataChangedEventArgs> OnSectionDataChanged;

        /// <summary>
        /// Occurs when [section data changed].
        /// </summary>
        public event EventHandler<SectionDataChangedEventArgs> SectionDataChanged
        {
            add { OnSectionDataChanged += value; }
            remove { OnSectionDataChanged -= value; }
        }

        /// <summary>
        /// Inits the specified section.
        /// </summary>
        /// <param name="section">the ISectionSetup to use</param>
        /// <param name="setup">the IStorageProviderSetup to use</param>
        private void Init(IKeyedObject section, IStorageProviderSetup setup)
        {
            // Must run before Read, ReadKeys, Write or any SQL helper, because those use
            // SqlDataAccess, dbInfo and the cached key fields set here. Calling it again
            // overwrites all of them.
            using (var ts = new TraceScope(TracingOpcodes.IrwXmlDBStorageManager, "Init"))
            {
                Guard.ArgumentNotNull(section, "section");
                Guard.ArgumentNotNull(setup, "setup");

                // Resolved here rather than in the constructor; every command builder and execute
                // call below goes through this service.
                this.SqlDataAccess = this.WorkItem.Services.Get<ISqlDataAccessService>(true);

                this.sectionName = section.Key;
                object setupParam;
                setup.CustomParameters.TryGetValue("ApplicationKey", out setupParam);
                this.applicationKey = setupParam as string;
                // Empty is folded to null, so SetParameter sends SQL NULL, which widens the
                // key-list select to all application keys.
                if (string.IsNullOrEmpty(this.applicationKey)) this.applicationKey = null;
                setup.CustomParameters.TryGetValue("ComponentId", out setupParam);
                this.torderelCompId = setupParam as string;
                // A null component id matches any component in select and delete, but only the row
                // with a NULL component id in the merge.
                if (string.IsNullOrEmpty(this.torderelCompId)) this.torderelCompId = null;
                setup.CustomParameters.TryGetValue("User", out setupParam);
                this.userName = setupParam as string;
                // A null user is later sent as an empty string, because the where clauses compare
                // UserName by equality.
                if (string.IsNullOrEmpty(this.userName)) this.userName = null;

                var environment = this.WorkItem.Services.Get<ISpecificEnvironmentService>(true);

                // Every ExecuteReader and ExecuteNonQuery call in this class passes this
                // DatabaseInfo, built from the current data path with a fixed database identifier
                // and database user.
                this.dbInfo = new DatabaseInfo(environment.GetCurrentDataPath(), "(Irw){87007A7A-8811-4269-8048-2C28CF7B6C3E}") { DatabaseUser = "D_IRW_SettingsUser" };

                setup.CustomParameters.TryGetValue("MdtId", out setupParam);
                var mdtIdParam = setupParam as string;
                int mdtIdInt;
                if (string.IsNullOrEmpty(mdtIdParam))
                {
                    this.mdtId = null;
                }
                else
                {
                    // For example "12" gives 12, while "abc" gives null, which SetParameter then
                    // sends as 0, the same value used when MdtId is missing.
                    this.mdtId = int.TryParse(mdtIdParam, out mdtIdInt) ? mdtIdInt : (int?)null;
                }

                ts.Done();
            }
        }

        /// <summary>
        /// Reads the section from the storage.
        /// </summary>
        /// <param name="protocol">the IProtocol to use</param>
        /// <param name="key">The configurationKey.</param>
        /// <returns>
        /// true if the operation succeeded, false
        /// otherwise
        /// </returns>
        public bool Read(object protocol, object key)
        {
            // In service mode, reads for UserBeraterMandant return false without touching the
            // database. Any context other than BeraterMandant is only traced, and the read still
            // goes ahead.
            if (ApplicationInstance.IsServiceMode)
            {
                if (this.applicationKey == "UserBeraterMandant")
                    return false;

                if (this.applicationKey != "BeraterMandant")
                    Tracer.Warning(TraceCategories.Default, "Read: unexpected settings context {0}", this.applicationKey);
            }
            Tracer.Information(TraceCategories.Default, "IrwXmlDBStorageProvider: Reading ConfigurationKey '{0}', ApplicationKey '{1}', SectionName'{2}'", key, this.applicationKey, this.sectionName);
            // The null check comes after the trace line, so a null key is still logged before it
            // is rejected.
            Guard.ArgumentNotNull(key, "key");
            using (var ts = new TraceScope(TracingOpcodes.IrwXmlDBStorageManager, $"Read: ConfigurationKey '{key}', ApplicationKey '{this.applicationKey}', SectionName'{this.sectionName}'"))
            {
                try
                {
                    // Set inside try so the finally block clears it even when the query or the XML
                    // parsing throws.
                    this.IsLocked = true;
                    ts.ExtraTrace("Getting data from Database");
                    var customersSchemaTablesContainer = this.GetAllDataByConfigurationKey(key.ToString());
                    ts.ExtraTrace("Got data");
                    // A null XmlData means no row matched the where clause; control then falls
                    // through and Read returns false.
                    if (customersSchemaTablesContainer.XmlData != null)
                    {
                        var doc = new XmlDocument { InnerXml = customersSchemaTablesContainer.XmlData };
                        var nav = doc.CreateNavigator();

                        // If protocol is not an XmlProtocol, the data is parsed but not handed on,
                        // and Read still returns true.
                        var xmlProtocol = protocol as XmlProtocol;
                        if (xmlProtocol != null)
                        {
                            xmlProtocol.XmlData = nav;
                            // Attributes are copied only when the row carried revision or fallback
                            // values.
                            if (customersSchemaTablesContainer.ConfigParameters != null)
                            {
                                foreach (var param in customersSchemaTablesContainer.ConfigParameters)
                                {
                                    xmlProtocol.DataAttributes.Add(param);
                                }
                            }
                        }

                        ts.Done();
                        return true;
                    }
                }
                finally
                {
                    this.IsLocked = false;
                }

                // Reached only when no row was found.
                ts.Done();
            }

            return false;
        }

        /// <summary>
        /// GetConfigurationKeys is a lazy iterator; ToArray enumerates it inside the try, so the
        /// query runs and the reader closes while IsLocked is true.
        /// </summary>
        public object[] ReadKeys()
        {
            try
            {
                this.IsLocked = true;

                var configKeys = this.GetConfigurationKeys();

                return configKeys.ToArray<object>();
            }
            finally
            {
                this.IsLocked = false;
            }
        }

        /// <summary>
        /// Writes the section to the storage.
        /// </summary>
        /// <param name="protocol">the IProtocol to use</param>
        /// <param name="key">The configurationKey.</param>
        public void Write(object protocol, object key)
        {
            // In service mode writes are dropped without any trace or error.
            if (ApplicationInstance.IsServiceMode)
            {
                return;
            }

            using (var ts = new TraceScope(TracingOpcodes.IrwXmlDBStorageManager, $"Write: ConfigurationKey '{key}', ApplicationKey '{this.applicationKey}', SectionName'{this.sectionName}'"))
            {
                var xmlProtocol = protocol as XmlProtocol;

                if (xmlProtocol == null)
                {
                    return;
                }

                // A key that is not a string becomes null here. On the delete path that removes
                // every key in the current scope.
                var configurationKey = key as string;
                var xmlData = xmlProtocol.XmlData != null ? xmlProtocol.XmlData.InnerXml : null;
                var attributes = xmlProtocol.DataAttributes;

                Tracer.Information(TraceCategories.Default, "IrwXmlDBStorageProvider: Storing ConfigurationKey '{0}', ApplicationKey '{1}', SectionName'{2}'", key, this.applicationKey, this.sectionName);

                // With no attributes collection, nothing is stored or deleted.
                if (attributes == null)
                {
                    return;
                }

                try
                {
                    this.IsLocked = true;

                    // XML with a null section name takes neither branch, so nothing is written.
                    if (xmlData != null && this.sectionName != null)
                    {
                        ts.ExtraTrace("storing new/ updating data");
                        this.StoreNewData(xmlData, configurationKey, attributes);
                    }
                    else if (xmlData == null)
                    {
                        ts.ExtraTrace("deleting data");
                        // Null XML means delete. A null or empty key widens the delete to all keys
                        // of the section, user, MdtId and application key.
                        this.DeleteEntry(configurationKey);
                    }

                    ts.Done();
                }
                catch (Exception ex)
                {
                    ts.Error(ex);
                    throw;
                }
                finally
                {
                    this.IsLocked = false;
                }
            }
        }

        #region SQL Methods

        SqlCommand CreateSelectDataCommand(string configurationKey)
        {
            var cmd = this.SqlDataAccess.CreateCommand(SelectDataSqlCommand, CommandType.Text);
            this.SetParameter(cmd, (SqlString)configurationKey);

            return cmd;
        }

        SqlCommand CreateSelectAllKeysCommand()
        {
            var cmd = this.SqlDataAccess.CreateCommand(SelectConfigurationKeySqlCommand, CommandType.Text);
            this.SetParameter(cmd);

            return cmd;
        }

        SqlCommand CreateInsertOrUpdateDataCommand(string configurationKey, SqlXml configurationData, byte[] compressedData, IDictionary<string, string> configParams)
        {
            var cmd = this.SqlDataAccess.CreateCommand(UpdateOrInsertEntrySqlCommand, CommandType.Text);
            this.SetParameter(cmd, (SqlString)configurationKey, configurationData, compressedData, configParams);

            return cmd;
        }

        SqlCommand CreateDeleteDataCommand(string configurationKey)
        {
            var cmd = this.SqlDataAccess.CreateCommand(DeleteEntrySqlCommand, CommandType.Text);
            this.SetParameter(cmd, (SqlString)configurationKey);

            return cmd;
        }

        void SetParameter(
            SqlCommand cmd,
            SqlString? configurationKey = null,
            SqlXml configurationData = null, byte[] compressedData = null,
            IDictionary<string, string> configParams = null)
        {
            var sectionNameParameter = new SqlParameter("@SectionName", SqlDbType.VarChar);
            var applicationKeyParameter = new SqlParameter("@ApplicationKey", SqlDbType.VarChar);
            // HasValue tests the nullable wrapper, not the SqlString inside it, so a
            // SqlString.Null key still creates the parameter.
            var configurationKeyParameter = configurationKey.HasValue ? new SqlParameter("@ConfigurationKey", SqlDbType.NVarChar) : null;
            var userParameter = new SqlParameter("@UserName", SqlDbType.VarChar);
            var torderelCompIdParameter = new SqlParameter("@TorderelCompID", SqlDbType.VarChar);
            var configurationDataParameter = configurationData != null ? new SqlParameter("@ConfigurationData", SqlDbType.Xml) : null;
            var compressedDataParameter = new SqlParameter("@CompressedData", SqlDbType.VarBinary);

            cmd.Parameters.Add(sectionNameParameter);
            cmd.Parameters.Add(applicationKeyParameter);
            if (configurationKey.HasValue)
                cmd.Parameters.Add(configurationKeyParameter);
            cmd.Parameters.Add(torderelCompIdParameter);
            cmd.Parameters.Add(userParameter);
            if (configurationData != null)
                cmd.Parameters.Add(configurationDataParameter);
            cmd.Parameters.Add(compressedDataParameter);

            cmd.Parameters["@SectionName"].Value = this.sectionName;
            // A null application key goes out as SQL NULL, which widens the key-list query and the
            // component-id tests.
            cmd.Parameters["@ApplicationKey"].Value = this.applicationKey != null ? (SqlString)this.applicationKey : SqlString.Null;
            if (configurationKey.HasValue)
                cmd.Parameters["@ConfigurationKey"].Value = configurationKey.Value;
            // An empty string instead of NULL, since UserName is matched by equality in every
            // where clause and the merge.
            cmd.Parameters["@UserName"].Value = this.userName ?? "";
            cmd.Parameters["@TorderelCompID"].Value = this.torderelCompId != null ? (SqlString)this.torderelCompId : SqlString.Null;
            if (configurationData != null)
                cmd.Parameters["@ConfigurationData"].Value = configurationData;
            // DBNull when there is no compressed payload, so the merge writes NULL into
            // CompressedData.
            cmd.Parameters["@CompressedData"].Value = compressedData ?? (object)DBNull.Value;

            var mdtIdParameter = new SqlParameter("@MdtId", SqlDbType.Int);
            cmd.Parameters.Add(mdtIdParameter);
            // A missing or unparsable MdtId is stored and matched as 0.
            cmd.Parameters["@MdtId"].Value = this.mdtId.HasValue ? this.mdtId.Value : 0;

            string str;
            int i;

            // INSERT or UPDATE for revision, fallback and fallbackRevision
            var revisionParameter = new SqlParameter("@revision", SqlDbType.Int);
            cmd.Parameters.Add(revisionParameter);
            // Only positive integers are kept: "5" gives 5, while "0", "-3", "x" or a missing
            // entry give NULL.
            cmd.Parameters["@revision"].Value = configParams != null && configParams.TryGetValue("revision", out str)
                && int.TryParse(str, out i) && i > 0
                ? (SqlInt32)i
                : SqlInt32.Null;

            var fallbackKeyParameter = new SqlParameter("@fallbackKey", SqlDbType.VarChar);
            cmd.Parameters.Add(fallbackKeyParameter);
            // An empty or missing fallbackKey is written as NULL.
            cmd.Parameters["@fallbackKey"].Value = configParams != null && configParams.TryGetValue("fallbackKey", out str)
                && !string.IsNullOrEmpty(str)
                ? (SqlString)str
                : SqlString.Null;

            var fallbackRevisionParameter = new SqlParameter("@fallbackRevision", SqlDbType.Int);
            cmd.Parameters.Add(fallbackRevisionParameter);
            // Same rule as revision: only a positive integer survives; anything else becomes NULL.
            cmd.Parameters["@fallbackRevision"].Value = configParams != null && configParams.TryGetValue("fallbackRevision", out str)
                && int.TryParse(str, out i) && i > 0
                ? (SqlInt32)i
                : SqlInt32.Null;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Runs the select for one key and reads only the first row, even if the widened
        /// component-id match returns several.
        /// </summary>
        private TableContainerConfigParams GetAllDataByConfigurationKey(string configurationKey)
        {
            Tracer.Information(TraceCategories.Default, "IrwXmlDBStorageProvider: Getting data by config key {0}", configurationKey);

            var cmd = this.CreateSelectDataCommand(configurationKey);

            try
            {
                var tableContainerConfigParams = new TableContainerConfigParams();
                var configParameters = new Dictionary<string, string>();

                try
                {
                    using (var reader = this.SqlDataAccess.ExecuteReader(this.dbInfo, cmd))
                    {
                        if (reader.Read())
                        {
                            // The column text is passed by ref to UnzipXmlSettingsData together
                            // with the CompressedData bytes, so the helper can replace it. The
                            // bytes are null when that column is NULL, because "as byte[]" on
                            // DBNull yields null.
                            tableContainerConfigParams.XmlData = reader["ConfigurationData"].ToString();
                            var compressedData = reader["CompressedData"] as byte[];
                            SettingsHelper.UnzipXmlSettingsData(ref tableContainerConfigParams.XmlData, compressedData);
                            var rev = reader["revision"];
                            if (rev != null && rev != DBNull.Value)
                            {
                                configParameters.Add("revision", rev.ToString());
                            }
                            var fbKey = reader["fallbackKey"];
                            if (fbKey != null && fbKey != DBNull.Value)
                            {
                                configParameters.Add("fallbackKey", fbKey.ToString());
                            }
                            var fbRev = reader["fallbackRevision"];
                            if (fbRev != null && fbRev != DBNull.Value)
                            {
                                configParameters.Add("fallbackRevision", fbRev.ToString());
                            }
                            // The dictionary is attached only when non-empty, so Read can test
                            // ConfigParameters for null.
                            if (configParameters.Count > 0)
                            {
                                tableContainerConfigParams.ConfigParameters = configParameters;
                            }
                        }
                        reader.Close();
                    }
                }
                catch (Exception ex)
                {
                    Tracer.Error(TraceCategories.Default, "Error IrwXmlDBStorageProvider.GetAllDataByConfigurationKey: {0}", ex.InnerException);
                    throw;
                }

                return tableContainerConfigParams;
            }
            finally
            {
                // The command is disposed whether the read succeeds or throws.
                cmd?.Dispose();
            }
        }

        /// <summary>
        /// The query runs only when the sequence is enumerated, and the command and reader stay
        /// open until enumeration ends or the enumerator is disposed.
        /// </summary>
        private IEnumerable<string> GetConfigurationKeys()
        {
            Tracer.Information(TraceCategories.Default, "IrwXmlDBStorageProvider: Getting data by section name {0} and application key {1}.", this.sectionName, this.applicationKey);

            using (var cmd = this.CreateSelectAllKeysCommand())
            using (var reader = this.SqlDataAccess.ExecuteReader(this.dbInfo, cmd))
            {
                while (reader.Read())
                {
                    var ck = reader["ConfigurationKey"].ToString();

                    yield return ck;
                }

                reader.Close();
            }
        }

        /// <summary>
        /// Zips the XML by ref and out, so configurationData may be replaced before it is parsed
        /// into SqlXml. The merge then inserts or updates the row matched on the full key.
        /// </summary>
        private void StoreNewData(string configurationData, string configurationKey, IDictionary<string, string> configParams)
        {
            Tracer.Information(TraceCategories.Default, "IrwXmlDBStorageProvider: Storing new configs row: ApplicationKey = {0}, SectionName = {1}, ConfigurationKey = {2}", this.applicationKey, this.sectionName, configurationKey);

            byte[] compressedData = null;
            // compressedData may remain null, in which case SetParameter writes DBNull.
            SettingsHelper.ZipXmlSettingsData(ref configurationData, out compressedData);

            using (var reader = XmlReader.Create(new StringReader(configurationData)))
            {
                // The command runs inside the using that owns the XmlReader behind the SqlXml
                // value, so the reader is still open when ExecuteNonQuery executes.
                var cmd = this.CreateInsertOrUpdateDataCommand(configurationKey, new SqlXml(reader), compressedData, configParams);

                try
                {
                    this.SqlDataAccess.ExecuteNonQuery(this.dbInfo, cmd);
                }
                catch (Exception e)
                {
                    Tracer.Error(TraceCategories.Default, "IrwXmlDBStorageProvider: Error in StoreNewData Error: {0} Parameters: ApplikationKey: {1}, SectionName: {2}, ConfigurationKey: {3}", e.Message, this.applicationKey, this.sectionName, configurationKey);
                    throw;
                }
                finally
                {
                    cmd?.Dispose();
                }
            }
        }

        /// <summary>
        /// With no key, or a null or empty key, every configuration key in the current scope is
        /// deleted; ClearStorage uses this.
        /// </summary>
        private void DeleteEntry(string configurationKey = null)
        {
            Tracer.Information(TraceCategories.Default, configurationKey == null ? "Deleting all entries" : $"Deleting entry {configurationKey}");

            // An empty key is sent as null, which makes the delete match every configuration key.
            using (var cmd = this.CreateDeleteDataCommand((string.IsNullOrEmpty(configurationKey)) ? null : configurationKey))
            {
                this.SqlDataAccess.ExecuteNonQuery(this.dbInfo, cmd);
            }
        }

        /// <summary>
        /// Implement with initializing the necessary resources.
        /// </summary>
        /// <param name="section">the ISectionSetup to use</param>
        /// <param name="setup">the IStorageProviderSetup to use</param>
        void IStorageProvider.Init(ISectionSetup section, IStorageProviderSetup setup)
        {
            // The explicit interface member forwards to the private Init, which only needs the
            // section's Key.
            this.Init(section, setup);
        }

        #endregion
    }
}

/*
 * Resolves the tables, columns and data elements of one specific database for the rest of the
 * program, through a data objects context it builds on first use. InitNow or Init clones or
 * creates the active database info, fixes its data path, opens the path, creates the context,
 * reads the alias-to-table list and only then marks the service Initialized. Every table lookup
 * goes through GetTableData, which starts initialization on demand under the same syncRoot lock
 * and falls back from aliases to the database object metadata. The DataTable helpers build columns
 * and primary keys from that metadata. The constructor also runs static constructors named by
 * assembly attributes, once per AppDomain.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

using Torderel.Framework.Collections;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Dataelements;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.MetaData.Interface
   {
   /// <summary>
   /// Subclasses supply the component name and may override the virtual hooks that shape the data
   /// path checks and the context creator.
   /// </summary>
   public abstract class MetaDataServiceBase : ServiceBase, IMetaDataSpecificService, ITraceable, IDisposable
      {
      private static readonly String TraceCategory = typeof( MetaDataServiceBase ).Namespace;

      /// <summary>
      /// Shared by all instances, so the assembly scan and the AssemblyLoad subscription happen on
      /// the first construction only.
      /// </summary>
      private static volatile Boolean isAttached;

      private readonly WorkItem workItem;

      /// <summary>
      /// Each of these caches a service taken lazily from the work item; a null result is not
      /// cached, so the next access asks the work item again.
      /// </summary>
      private IDbManager            dbManagerFld;
      private ISqlDataAccessService sqlDataAccessServiceFld;
      private IDataelementManager   dataelementManagerFld;
      private IDataObjectsContextManager dataObjectsContextManagerFld;

      private ISpecificImplementationManager specificImplementationManagerFld;

      /// <summary>
      /// Moves NotInitialized, Initializing, Initialized and back to NotInitialized on failure; it
      /// is read and written under syncRoot.
      /// </summary>
      protected InitState State { get; private set; }

      private readonly Object syncRoot = new Object();

      protected Object SyncRoot
         {
         get
            {
            return syncRoot;
            }
         }

      protected String SpecificServiceComponentName { get; private set; }

      /// <summary>
      /// Stored by InitNow and read later by GetMetadataProviderOptions and PrefetchTables, so
      /// changing it after initialization does not alter the context already built.
      /// </summary>
      protected Boolean LoadOnDemand { get; set; }

      protected IEnumerable<String> PrefetchAdditionalTables { get; set; }

      protected DatabaseInfo ActiveDbInfo { get; private set; }

      protected IDbObjectMetadataCollection DbObjects { get; private set; }

      /// <summary>
      /// Keyed by alias. Filled once per successful Init by BuildAliasTableList; a duplicate alias
      /// keeps its first row.
      /// </summary>
      protected Dictionary<String, ITableData> AliasTableList { get; private set; }

      protected internal WorkItem WorkItem
         {
         get
            {
            this.TraceEvent( MetaDataOPCodes.GetProperty, "WorkItem" );
            return workItem;
            }
         }

      protected internal ISpecificImplementationManager SpecificImplementationManager
         {
         get
            {
            this.TraceEvent( MetaDataOPCodes.GetProperty, "EnvironmentService" );
            // The ?? only stores a non-null result, so a service that is missing now can still be
            // picked up on a later access.
            return specificImplementationManagerFld ?? (specificImplementationManagerFld = workItem.Services.Get<ISpecificImplementationManager>());
            }
         }

      protected internal IDbManager DbManager
         {
         get
            {
            this.TraceEvent( MetaDataOPCodes.GetProperty, "DbManager" );
            return dbManagerFld ?? (dbManagerFld = workItem.Services.Get<IDbManager>());
            }
         }

      protected internal ISqlDataAccessService SqlDataAccessService
         {
         get
            {
            this.TraceEvent( MetaDataOPCodes.GetProperty, "SqlDataAccessService" );
            return sqlDataAccessServiceFld ?? (sqlDataAccessServiceFld = workItem.Services.Get<ISqlDataAccessService>());
            }
         }

      protected internal IDataelementManager DataelementManager
         {
         get
            {
            this.TraceEvent( MetaDataOPCodes.GetProperty, "DataelementManager" );
            return dataelementManagerFld ?? (dataelementManagerFld = workItem.Services.Get<IDataelementManager>());
            }
         }

      protected internal IDataObjectsContextManager DataObjectsContextManager
         {
         get
            {
            this.TraceEvent( MetaDataOPCodes.GetProperty, "DataObjectsContextManager" );
            return dataObjectsContextManagerFld ?? (dataObjectsContextManagerFld = workItem.Services.Get<IDataObjectsContextManager>());
            }
         }

      /// <summary>
      /// The context lives in the root work item's items under the component name, so every service
      /// built with the same name in that root shares one context.
      /// </summary>
      public IDataObjectsContext DataObjectsContext
         {
         get
            {
            return WorkItem.RootWorkItem.Items.Get<IDataObjectsContext>( SpecificServiceComponentName );
            }
         protected set
            {
            WorkItem.RootWorkItem.Items.Add( value, SpecificServiceComponentName );
            }
         }

      private readonly TraceObject traceObject = new TraceObject( MetaDataOPCodes.Service, ObjectId.New() );

      /// <summary>
      /// The component name must be non-empty and not the NotSpecified constant, because it keys
      /// the shared context and the default DatabaseInfo. Construction does no database work; that
      /// waits for InitNow or the first table lookup.
      /// </summary>
      [InjectionConstructor]
      protected MetaDataServiceBase( [ServiceDependency] WorkItem workItem, String specificServiceComponentName )
         {
         Guard.ArgumentNotNull( workItem, "workItem" );
         Guard.ArgumentNotNullOrEmptyString( specificServiceComponentName, "specificServiceComponentName" );
         Guard.ArgumentMatchesCondition( specificServiceComponentName != SpecificImplementationComponentConstants.NotSpecified, "SpecificImplementationComponentConstants.NotSpecified" );

         this.workItem = workItem;

         this.SpecificServiceComponentName = specificServiceComponentName;

         State = InitState.NotInitialized;

         // Runs before the trace object opens; after the first instance it only checks the static
         // flag.
         InspectInitializeOnLoadAttributes();

         traceObject.Open();
         }

      TraceObject ITraceable.TraceObject
         {
         get
            {
            return traceObject;
            }
         }

      /// <summary>
      /// Only closes the trace object; the shared context stays in the root work item.
      /// </summary>
      public void Dispose()
         {
         traceObject.Close();
         }

      /// <summary>
      /// Reuses the stored LoadOnDemand and prefetch list, and a null dbInfo keeps any ActiveDbInfo
      /// from an earlier call or falls back to a default one.
      /// </summary>
      public void InitNow()
         {
         InitNow( null, LoadOnDemand, PrefetchAdditionalTables );
         }

      public void InitNow( DatabaseInfo dbInfo )
         {
         InitNow( dbInfo, LoadOnDemand, PrefetchAdditionalTables );
         }

      /// <summary>
      /// The options are written even when the service is already initialized, in which case Init
      /// returns at once and they only affect later prefetches.
      /// </summary>
      public void InitNow( DatabaseInfo dbInfo, Boolean loadOnDemand, IEnumerable<String> tableList )
         {
         this.LoadOnDemand          = loadOnDemand;
         this.PrefetchAdditionalTables = tableList;

         // Init returns quietly when the service is already initialized, so success is checked
         // again under the lock afterwards.
         Init( dbInfo );

         // Worst case: die/ein anderer Thread hat Init() aufgerufen.
         lock ( this.syncRoot )
            {
            // Fails whenever the state is not Initialized at this point, for example when Init
            // left it NotInitialized.
            Guard.OperationIsValid( this.State == InitState.Initialized );
            }
         }

      protected enum InitState
         {
         NotInitialized,
         Initializing,
         Initialized
         }

      /// <summary>
      /// All state changes happen under syncRoot. Since Monitor locks are re-entrant,
      /// GetTableDataImpl can call InitNow while it already holds the lock.
      /// </summary>
      protected virtual void Init( DatabaseInfo dbInfo )
         {
         TraceEvent.Assert( dbInfo != null, "InitNow called with empty DatabaseInfo" );

         if ( dbInfo != null && String.IsNullOrEmpty( dbInfo.Datapath ) )
            {
            TraceEvent.Trace( MetaDataOPCodes.Init, "InitNow called with empty Datapath" );
            }

         using ( TraceScope trace = this.TraceScope( MetaDataOPCodes.Init, "Init" ) )
            {
            try
               {
               // Checked before the lock so a missing data access service fails before any state
               // is touched.
               Guard.MemberNotNull( this.SqlDataAccessService, "SqlDataAccessService" );

               lock ( this.syncRoot )
                  {
                  // Initializing is only visible between Initialize's return and the end of this
                  // block, or briefly after a failure before the catch resets it; a call landing
                  // there fails instead of waiting.
                  Guard.OperationIsValid( this.State != InitState.Initializing );

                  // A repeated call on an initialized service does nothing, even if dbInfo names
                  // another database.
                  if ( this.State == InitState.Initialized )
                     {
                     trace.Done();
                     return;
                     }

                  // Initialize leaves ActiveDbInfo set and the state at Initializing; the alias
                  // list below needs the context it creates.
                  this.Initialize( dbInfo );

                  Guard.MemberNotNull( this.ActiveDbInfo, "ActiveDbInfo" );
                  Guard.MemberNotNullOrEmptyString( this.ActiveDbInfo.Datapath, "ActiveDbInfo.Datapath" );

                  this.BuildAliasTableList();

                  // Set before PrefetchTables so the Table calls made there see Initialized and do
                  // not re-enter InitNow.
                  this.State = InitState.Initialized;

                  this.PrefetchTables();
                  }
               trace.ExtraTrace( "ready to use" );
               }
            catch ( Exception ex )
               {
               // MS Guideline: Make initialization thread safe, if the creation of the object cannot be thread safe
               lock ( this.syncRoot )
                  {
                  // Lets a later call start over from scratch; the exception is rethrown after
                  // being traced.
                  this.State = InitState.NotInitialized;
                  }
               TraceEvent.Assert( false, "Metadata service Init was aborted", this.GetObjectId() );

               throw trace.Error( ex );
               }
            finally
               {
               lock ( this.syncRoot )
                  {
                  // Covers any exit that did not reach Initialized.
                  if ( this.State != InitState.Initialized )
                     {
                     this.State = InitState.NotInitialized;
                     TraceEvent.Assert( false, "Metadata service set to NotInitialized (Init)", this.GetObjectId() );
                     }
                  }

               trace.Done();
               }
            }
         }

      /// <summary>
      /// Runs inside Initialize, after ActiveDbInfo is set and before the data path is opened.
      /// </summary>
      protected virtual void ValidateActiveDatabaseInfo()
         {
         // ReSharper disable once CanBeReplacedWithTryCastAndCheckForNull
         if ( String.IsNullOrEmpty( ActiveDbInfo.Datapath ) )
            {
            var specificEnvironmentService = SpecificImplementationManager.GetInstance( new SpecificImplementationIdentifier( ActiveDbInfo.SpecificServiceComponentName, typeof( ISpecificEnvironmentService ) ) ) as ISpecificEnvironmentService;
            // An empty path is filled from the environment service registered for the database
            // info's component name.
            ActiveDbInfo.Datapath = specificEnvironmentService.GetCurrentDataPath();
            }
         if ( String.IsNullOrEmpty( ActiveDbInfo.Datapath ) )
            {
            throw new DatapathUnavailableException( "Torderel.Irw.Basis.44049", "DataAccess/Versioning: Kein gültiger Kanzlei-Rechnungswesen pro Datenpfad gefunden!" );
            }

         // Rebuilds the folder from the full file path. With Datapath "C:\data\" and DatabaseName
         // "x.mdf" the full path is "C:\data\x.mdf", so Datapath becomes "C:\data"; a DatabaseName
         // of "sub\x.mdf" would move it to "C:\data\sub".
         var dbFullPath = Path.Combine( ActiveDbInfo.Datapath, ActiveDbInfo.DatabaseName );
         ActiveDbInfo.Datapath = Path.GetDirectoryName( dbFullPath );
         }

      /// <summary>
      /// Asks the data access service to open the data path of ActiveDbInfo or to create it.
      /// </summary>
      protected virtual void ValidateActiveDatapath()
         {
         SqlDataAccessService.OpenOrCreateDatapath( ActiveDbInfo );
         }

      /// <summary>
      /// Holds syncRoot already, since only Init calls it.
      /// </summary>
      private void Initialize( DatabaseInfo dbInfo )
         {
         Guard.MemberNotNull( DbManager, "dbManager" );
         Guard.MemberNotNull( DataelementManager, "dataelementManager" );
         Guard.MemberNotNull( SqlDataAccessService, "sqlDataAccessService" );
         Guard.MemberNotNull( SpecificImplementationManager, "specificImplementationManager" );

         using ( var trace = this.TraceScope( MetaDataOPCodes.InitDatapath, ActiveDbInfo != null ? ActiveDbInfo.Datapath : null ) )
            {
            if ( dbInfo != null )
               {
               Guard.ArgumentNotNullOrEmptyString( dbInfo.SpecificServiceComponentName, "dbInfo.SpecificServiceComponentName" );
               Guard.ArgumentMatchesCondition( dbInfo.SpecificServiceComponentName != SpecificImplementationComponentConstants.NotSpecified, "dbInfo.SpecificServiceComponentName NotSpecified" );

               // A clone, so later path fixes in ValidateActiveDatabaseInfo never change the
               // caller's object.
               ActiveDbInfo = (DatabaseInfo)dbInfo.Clone();
               }

            if ( ActiveDbInfo == null )
               {
               // Only reached on the first call with no dbInfo; later null calls reuse what is
               // already active.
               ActiveDbInfo = new DatabaseInfo( this.SpecificServiceComponentName );
               }

            this.ValidateActiveDatabaseInfo();
            this.ValidateActiveDatapath();

            var dbFullPath = Path.Combine( ActiveDbInfo.Datapath, ActiveDbInfo.DatabaseName );
            trace.ExtraTrace( String.Format( CultureInfo.InvariantCulture, "checked {0}", dbFullPath ) );

            // The connection key comes from the database manager for the final ActiveDbInfo, so it
            // reflects the corrected data path.
            this.CreateDataObjectsContext( this.DbManager.GetTorderelConnectionKey( ActiveDbInfo ) );

            trace.SetText( ActiveDbInfo.Datapath + " " + ActiveDbInfo.DatabaseUser + " " + ActiveDbInfo.SpecificServiceComponentName );
            trace.Done();
            }

         this.State = InitState.Initializing;
         }

      protected virtual CreatorTypeInfoProviderType GetTypeInfoProviderType()
         {
         return CreatorTypeInfoProviderType.EntityBasedInventory;
         }

      /// <summary>
      /// Should return the project inventory the metadata-provider created from the database should be based on.
      /// </summary>
      public virtual String GetInventoryKey()
         {
         return "Torderel.Irw.ProjectInventory";
         }

      protected virtual MetadataProviderOptions GetMetadataProviderOptions()
         {
         // With LoadOnDemand the provider is asked to create metadata on demand; PrefetchTables
         // then loads the chosen tables right away.
         return LoadOnDemand ? MetadataProviderOptions.CreatorOnDemand : MetadataProviderOptions.Default;
         }

      /// <summary>
      /// Handed to the context creator as Prefixes; overriders return a fresh collection each call.
      /// </summary>
      protected virtual Collection<String> GetMetadataPrefixes()
         {
         return new Collection<String>( new[] { "u_", "v_", "s_" } );
         }

      /// <summary>
      /// Called once per Initialize and replaces the context stored under the component name.
      /// </summary>
      protected virtual void CreateDataObjectsContext( String connectionKey )
         {
         using ( var trace = this.TraceScope( MetaDataOPCodes.CreateDOContext, connectionKey ) )
            {
               // softly plugin loading here for tests without workflow
            if ( this.DataObjectsContextManager == null )
               {
               trace.ExtraTrace("DataObjectsContextManager is null");
               // Loads and activates the data objects plug-in only when it is not loaded yet; any
               // exception is ignored and the guard below decides.
               try
                  {
                  // die Prüfung läuft ansonsten auf mehrere Exceptions, Plugin wird aber trotzdem geladen
                  IPlugInManager plugInManager = WorkItem.Services.Get<IPlugInManager>();
                  if( !plugInManager.PlugIns.Contains( "Torderel.Framework.Data.DataObjects" ) )
                     {
                     trace.ExtraTrace( "load Plugin" );
                     plugInManager.LoadPlugIn( "Torderel.Framework.Data.DataObjects" );
                     trace.ExtraTrace( "activate Plugin" );
                     plugInManager.ActivatePlugIns();
                     trace.ExtraTrace( "ok" );
                     }
                  }
               // ReSharper disable once EmptyGeneralCatchClause
               catch ( Exception )
                  {
                  }
               }

            // Every virtual hook is read here, so overrides take effect only when a context is
            // created.
            var contextCreator = new ContextCreator( SpecificServiceComponentName )
               {
               ConnectionKey = connectionKey,
               TypeInfoProviderType = this.GetTypeInfoProviderType(),
               MetadataOptions = this.GetMetadataProviderOptions(),
               InventoryKey = this.GetInventoryKey(),
               Prefixes = this.GetMetadataPrefixes()
               };

            // Defensive Programming
            Guard.MemberNotNull( DataObjectsContextManager, "DataObjectsContextManager" );

            // Reading DataObjectsContextManager again asks the work item anew, which picks up a
            // manager the plug-in just registered.
            DataObjectsContext = DataObjectsContextManager.GetContext( contextCreator );

            trace.Done();
            }
         }

      /// <summary>
      /// Needs DataObjectsContext from Initialize and runs under syncRoot from Init.
      /// </summary>
      private void BuildAliasTableList()
         {
         using ( var trace = this.TraceScope( MetaDataOPCodes.BuildAliasTableList, LoadOnDemand ? "OnDemand" : null ) )
            {
            DbObjects = DataObjectsContext.MetadataProvider.GetMetadata();
            trace.SetText( "E4 table count" );
            trace.SetIntVal0( DbObjects.Count );

            // Only the default database name, compared case-insensitively, reads the full view;
            // any other name uses the second query, which keeps rows whose ValidTo year is 9999
            // and gives only alias and table name.
            var isE4v9 = ActiveDbInfo.DatabaseName.Equals( DatabaseInfo.DefaultDatabaseName, StringComparison.InvariantCultureIgnoreCase );
            var sqlStatement = isE4v9
                                  ? "select AliasName,TableName,FileId,KonsistenzRelevant,StartupInfo,WriteViaStP,WriteBulk from TORDEREL.v_irw_Metadata_Tables"
                                  : "select distinct AliasName, [Name] as TableName from TORDEREL.u_dly_Meta_DbObjects where DATEPART(year,ValidTo)=9999";

            // Built locally and published at the end, so a failing read leaves the previous list
            // in place.
            var aliasTableList = new Dictionary<String, ITableData>();
            using ( var cancelManager = TimeoutCancelManager.Infinite )
               {
               using ( var reader = SqlDataAccessService.ExecuteReader( ActiveDbInfo, sqlStatement, cancelManager ) )
                  {
                  while ( reader.Read() )
                     {
                     // Ordinals follow the select order; in the second query only columns 0 and 1
                     // exist, so the other values stay 0 or false.
                     if ( !reader.IsDBNull( 0 ) )
                        {
                        var alias          = reader.GetString( 0 );
                        var tableName      = reader.IsDBNull( 1 ) ? null : reader.GetString( 1 );
                        var fileId         = isE4v9 && !reader.IsDBNull( 2 ) ? reader.GetInt32( 2 ) : 0;
                        var konsistenzrel  = isE4v9 && !reader.IsDBNull( 3 ) ? reader.GetInt32( 3 ) : 0;
                        var startupInfo    = isE4v9 && !reader.IsDBNull( 4 ) && reader.GetBoolean( 4 );
                        var writeViaStP    = isE4v9 && !reader.IsDBNull( 5 ) && reader.GetBoolean( 5 );
                        var writeBulk      = isE4v9 && !reader.IsDBNull( 6 ) && reader.GetBoolean( 6 );

                        var tableData = new TableData( alias, tableName, fileId, konsistenzrel, startupInfo, writeViaStP, writeBulk, null );
                        // The first row for an alias wins; later duplicates are dropped without
                        // trace.
                        if ( !aliasTableList.ContainsKey( alias ) )
                           {
                           aliasTableList.Add( alias, tableData );
                           }
                        }
                     }
                  reader.Close();
                  }
               }

            AliasTableList = aliasTableList;

            trace.Done();
            }
         }

      /// <summary>
      /// Runs under syncRoot at the end of Init and only when LoadOnDemand is set.
      /// </summary>
      protected virtual void PrefetchTables()
         {
         if ( !LoadOnDemand )
            {
            return;
            }

         using ( var trace = this.TraceScope( MetaDataOPCodes.PrefetchTables, "OnDemand" ) )
            {
            try
               {
               var tableList = new List<String>();

               if ( PrefetchAdditionalTables != null )
                  tableList.AddRange( PrefetchAdditionalTables );

               // Adds every alias whose row has StartupInfo set, after the caller's extra tables;
               // a name in both lists is looked up twice.
               var dbWarmIpTable = AliasTableList.Where( entry => (entry.Value as TableData).StartupInfo ).Select( entry => entry.Key );
               tableList.AddRange( dbWarmIpTable );

               foreach ( var tableAlias in tableList )
                  {
                  try
                     {
                     // Loads the table's metadata through the normal lookup; a failure is traced
                     // and the loop goes on.
                     Table( tableAlias );
                     }
                  catch ( Exception ex )
                     {
                     trace.ExtraTrace( ex.Message );
                     }
                  }

               trace.Done();
               }
            catch ( Exception ex )
               {
               // Traced without rethrowing, so prefetch never makes Init fail.
               trace.Error( ex );
               }
            }
         }

      /// <summary>
      /// Returns false for a null dbInfo or an empty path; otherwise the data paths must match
      /// ignoring case and the component names must match exactly. It needs initialization to have
      /// started.
      /// </summary>
      public virtual Boolean IsInitialDatapath( DatabaseInfo dbInfo )
         {
         Boolean result;

         lock ( this.syncRoot )
            {
            Guard.OperationIsValid( this.State != InitState.NotInitialized );

            result = dbInfo != null && !String.IsNullOrEmpty( dbInfo.Datapath ) && String.Equals( this.ActiveDbInfo.Datapath, dbInfo.Datapath, StringComparison.InvariantCultureIgnoreCase ) && this.ActiveDbInfo.SpecificServiceComponentName == dbInfo.SpecificServiceComponentName;
            }

         return result;
         }

      /// <summary>
      /// Wraps the lookup in a trace. Exceptions are traced and swallowed, so callers get null both
      /// when nothing is found and when the lookup fails.
      /// </summary>
      private ITableData GetTableData( String typeName, Int32 fileId )
         {
         var trace = new SimpleTraceScope( MetaDataOPCodes.GetTableData, this.GetObjectId(), typeName, fileId );

         try
            {
            ITableData value = null;
            try
               {
               value = GetTableDataImpl( typeName, fileId );
               if ( value != null && value.IsValid )
                  {
                  // Valid results under 1000 in the trace's duration units are not reported.
                  if ( trace.Duration < 1000 )
                     {
                     trace.Suppress();
                     }
                  else
                     {
                     trace.Done();
                     }
                  }
               }
            catch ( Exception ex )
               {
               trace.Error( ex );
               }

            return value;
            }
         finally
            {
            trace.Dispose();
            }
         }

      /// <summary>
      /// With a name, fileId is ignored; with a null or empty name, the file id is used instead. On
      /// first use it initializes under the lock it already holds.
      /// </summary>
      private ITableData GetTableDataImpl( String typeName, Int32 fileId )
         {
         lock ( this.syncRoot )
            {
            if ( this.State != InitState.Initialized )
               {
               // Re-enters syncRoot on the same thread, which Monitor allows.
               InitNow();
               }

            ITableData td;

            if ( !String.IsNullOrEmpty( typeName ) )
               {
               // .NET Entity Assembly names that are supported are:
               // ... .I<entityname>
               // ... .I<entityname>List
               // ... .<typename>
               // Just handle these versions and give back the expected metadata for found assemblies.
               //
               // If there is no Alias registered, try to get the metadata from the database (import restored databases)

               IDbObjectMetadata dbObj;

               // On a miss TryGetValue sets td to null, which the checks below rely on.
               if ( this.AliasTableList.TryGetValue( typeName, out td ) )
                  {
                  }
               else if ( this.DbObjects.TryGetValue( typeName, out dbObj ) && !AliasTableList.TryGetValue( dbObj.Alias, out td ) )
                  {
                  // This entry is built from the database object when its alias has no entry of
                  // its own, and it is not added to AliasTableList, so it is built again on every
                  // lookup.
                  td = new TableData( dbObj.Alias, dbObj.Name, dbObj );
                  this.TraceEvent( MetaDataOPCodes.SetDBObjectMetadata, dbObj.Name, dbObj.Id );
                  }
               else
                  {
                  // Reached also when the database object's alias is in the list: then td already
                  // holds that entry and the name trimming is skipped. For "IFooList" with no
                  // matches this calls itself with "IFoo", which then tries "Foo".
                  if ( td == null && typeName.EndsWith( "List", StringComparison.InvariantCultureIgnoreCase ) )
                     {
                     td = GetTableDataImpl( typeName.Remove( typeName.Length - 4, 4 ), fileId );
                     }
                  // The prefix test ignores case, so any name starting with "i" or "I" loses its
                  // first letter.
                  if ( td == null && typeName.StartsWith( "I", StringComparison.InvariantCultureIgnoreCase ) )
                     {
                     td = this.GetTableDataImpl( typeName.Remove( 0, 1 ), fileId );
                     }
                  }
               }
            else
               {
               // Takes the first entry the dictionary enumerates with that file id; rows from the
               // second query all have file id 0.
               td = this.AliasTableList.Values.FirstOrDefault( value => value.FileId == fileId );
               }

            // An entry that is not yet valid gets its metadata from the database objects, looked
            // up first by the requested name and then by its raw table name.
            if ( td != null && !td.IsValid )
               {
               IDbObjectMetadata dbObj = null;
               if ( !String.IsNullOrEmpty( typeName ) )
                  {
                  this.DbObjects.TryGetValue( typeName, out dbObj );
                  }
               if ( dbObj == null && !String.IsNullOrEmpty( td.RawTableName ) )
                  {
                  this.DbObjects.TryGetValue( td.RawTableName, out dbObj );
                  }
               if ( dbObj != null )
                  {
                  // Changes the entry in place, so an alias-list entry stays filled for later
                  // lookups.
                  td.SetDBObjectMetadata( dbObj );
                  this.TraceEvent( MetaDataOPCodes.SetDBObjectMetadata, dbObj.Name, dbObj.Id );
                  }
               }

            return td;
            }
         }

      /// <summary>
      /// Passes file id 0, so the lookup goes by name only.
      /// </summary>
      public ITableData Table( String typeName, IDatabaseInfo dbinfo )
         {
         return GetTableData( typeName, 0 );
         }

      public ITableData Table( Int32 fileId, IDatabaseInfo dbinfo )
         {
         return GetTableData( null, fileId );
         }

      public ITableData Table<T>( IDatabaseInfo dbinfo )
         {
         // Uses the short type name; a list interface name such as "IFooList" is resolved by the
         // trimming in GetTableDataImpl.
         return GetTableData( typeof( T ).Name, 0 );
         }

      public ITableData Table( String typeName )
         {
         return GetTableData( typeName, 0 );
         }

      public ITableData Table<T>()
         {
         return GetTableData( typeof( T ).Name, 0 );
         }

      /// <summary>
      /// Resolves the alias like Table does and returns the table's Fields.
      /// </summary>
      public IEnumerable<IFieldData> Fields( IDatabaseInfo dbinfo, String aliasName )
         {
         var td = this.GetTableData( aliasName, 0 );
         return td.Fields;
         }

      [SuppressMessage( "Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter" )]
      public void CreateTableColumns<T>( DataTable target ) where T : IBaseList
         {
         // defensive programming
         Guard.ArgumentNotNull( target, "target" );

         using ( var trace = this.TraceScope( MetaDataOPCodes.CreateTableColumns, target.TableName ) )
            {
            // A table that already has columns is left unchanged, which keeps repeated calls from
            // adding duplicate columns.
            if ( target.Columns.Count != 0 )
               { // wenn fertig vorbelegt, dann raus...
               return;
               }
            try
               {
               var metaTable = Table<T>();
               foreach ( var field in metaTable.AllFields )
                  {
                  target.Columns.Add( field.Name, field.SystemType );
                  }
               trace.Done();
               }
            catch ( Exception ex )
               {
               // Failures are traced and swallowed here, so the table may be left with only some
               // of its columns.
               trace.Error( ex );
               Tracer.Information( TraceCategory, ex );
               }
            }
         }

      [SuppressMessage( "Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter" )]
      public void CreateTableColumns<T>( DataTable target, IFieldCollection fields ) where T : IBaseList
         {
         // defensive programming
         Guard.ArgumentNotNull( target, "target" );
         // A null field list falls back to adding every column of the table.
         if ( fields == null )
            {
            CreateTableColumns<T>( target );
            return;
            }

         using ( var trace = this.TraceScope( MetaDataOPCodes.CreateTableColumns, target.TableName, fields.Count ) )
            {
            try
               {
               var metaTable = Table<T>();
               // Columns follow the order of the given fields, each looked up by its output name.
               // Unlike the other overload this one does not skip a table that already has
               // columns.
               var columns = from @field in fields
                             select metaTable[@field.OutputName];

               foreach ( var fieldData in columns )
                  {
                  target.Columns.Add( fieldData.Name, fieldData.SystemType );
                  }
               trace.Done();
               }
            catch ( Exception ex )
               {
               trace.Error( ex );
               Tracer.Information( TraceCategory, ex );
               // Unlike the overload without fields, errors reach the caller after tracing.
               throw;
               }
            }
         }

      [SuppressMessage( "Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter" )]
      public void CreateTableColumnsUsingMetaData<T>( DataTable target ) where T : IBaseList
         {
         CreateTableColumns<T>( target );
         }

      /// <summary>
      /// Returns the number of key columns in the table's primary key after the call, or 0 when
      /// neither the table nor the metadata defines one.
      /// </summary>
      [SuppressMessage( "Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter" )]
      public Int32 SetPrimaryKey<T>( DataTable target ) where T : IBaseList
         {
         using ( var trace = this.TraceScope( MetaDataOPCodes.SetPrimaryKey, target.TableName ) )
            {
            Guard.ArgumentNotNull( target, "target" );
            // An existing primary key is kept, and its length is returned as is.
            if ( target.PrimaryKey.Length == 0 )
               {
               try
                  {
                  var metaTable = Table<T>();
                  if ( metaTable.AnzPrimaryKeySegm > 0 )
                     {
                     var index = 0;
                     // Sized from AnzPrimaryKeySegm and filled by name from PrimaryKeyFields in
                     // their order.
                     var primaryKeyFields = new DataColumn[metaTable.AnzPrimaryKeySegm];

                     foreach ( var field in metaTable.PrimaryKeyFields )
                        {
                        primaryKeyFields[index] = target.Columns[field.Name];
                        index++;
                        }
                     // The true flag makes the constraint the table's primary key, which is what
                     // the returned PrimaryKey length reads.
                     target.Constraints.Add( new UniqueConstraint( primaryKeyFields, true ) );
                     if ( target.DataSet != null )
                        target.DataSet.EnforceConstraints = true;
                     }
                  trace.Done();
                  }
               catch ( Exception ex )
                  {
                  trace.Error( ex );
                  Tracer.Information( TraceCategory, ex );
                  throw;
                  }
               }
            return target.PrimaryKey.Length;
            }
         }

      /// <summary>
      /// The flag is set before scanning; the scan covers assemblies already loaded, and the
      /// AssemblyLoad handler covers later ones for the rest of the AppDomain's life.
      /// </summary>
      private static void InspectInitializeOnLoadAttributes()
         {
         if ( isAttached )
            return;

         isAttached = true;

         AppDomain.CurrentDomain.GetAssemblies().ForEach( ExecuteInitializeOnLoadAttributes );
         // The handler stays attached to the AppDomain and runs for every assembly loaded later.
         AppDomain.CurrentDomain.AssemblyLoad += ( sender, eventArgs ) => ExecuteInitializeOnLoadAttributes( eventArgs.LoadedAssembly );
         }

      /// <summary>
      /// Running an assembly's attributes more than once is harmless, since the runtime runs a
      /// type's static constructor at most once.
      /// </summary>
      private static void ExecuteInitializeOnLoadAttributes( Assembly assembly )
         {
         // INFO: We use the dynamic property here, as we do not know if the method was called, because of loading an MetaData Assembly,
         // or an Business Object Assembly. There is a possibility, that the Meta Data Assembly is loaded, when already the Business Object Assembly is
         // open in AppDomain. For that cases we do not warrant, that the assembly attributes are not set.

         if ( assembly.ReflectionOnly )
            return;

         String assemblyLocation;
         try
            {
            // The location is used only as trace text; dynamic assemblies throw
            // NotSupportedException here.
            assemblyLocation = String.IsNullOrEmpty( assembly.Location ) ? String.Empty : assembly.Location;
            }
         catch ( NotSupportedException )
            {
            assemblyLocation = "unknown Dynamic assembly";
            }

         using ( var trace = new TraceScope( MetaDataOPCodes.InitializeCreatorOnLoad, assemblyLocation ) )
            {
            // Each InitializeOnLoadAttribute names a type whose static constructor is forced to
            // run now, in attribute order.
            assembly.GetCustomAttributes( typeof( InitializeOnLoadAttribute ), true ).OfType<InitializeOnLoadAttribute>().ForEach( attribute => RuntimeHelpers.RunClassConstructor( attribute.Type.TypeHandle ) );
            trace.Done();
            }
         }

      /// <summary>
      /// The inventory key here is a fixed string, so overriding GetInventoryKey does not change
      /// which inventory is read.
      /// </summary>
      public IDataelement GetDataelement( Int32 projectDeid )
         {
         using ( var trace = this.TraceScope( MetaDataOPCodes.GetDataElement, "GetDataelement", projectDeid ) )
            {
            var projectInventory = DataelementManager.GetProjectInventory( "Torderel.Irw.ProjectInventory" );
            var dataelement = projectInventory.GetDataelement( projectDeid );
            trace.Done();

            return dataelement;
            }
         }

      public T GetDataelement<T>( Int32 projectDeid ) where T : IDataelement
         {
         using ( var trace = this.TraceScope( MetaDataOPCodes.GetDataElement, typeof( T ).Name, projectDeid ) )
            {
            var projectInventory = DataelementManager.GetProjectInventory( "Torderel.Irw.ProjectInventory" );
            var dataelement = projectInventory.GetDataelement<T>( projectDeid );
            trace.Done();

            return dataelement;
            }
         }

      /// <summary>
      /// Matches by the value's ToString text against InternalValue, exactly. An Int32 3 finds the
      /// entry "3", but number formatting follows the current culture, so a decimal 1.5 gives "1,5"
      /// under a German culture.
      /// </summary>
      public ISingleValue GetDataelementSingleValue( Int32 projectDeid, Object columnValue )
         {
         // defensive programming
         if ( columnValue != null )
            {
            var dataelement = GetDataelement<ISingleValueEnumerationDataelement>( projectDeid );
            return dataelement.SingleValues.FirstOrDefault( deEntry => columnValue.ToString() == deEntry.InternalValue );
            }

         return null;
         }

      /// <summary>
      /// Goes from type name to table, then to column, then to that column's DEId. It returns null
      /// when the table, the column or the value is missing.
      /// </summary>
      public ISingleValue GetDataelementSingleValue( String typeName, String columnName, Object columnValue )
         {
         var td = Table( typeName );
         if ( td != null )
            {
            var fd = td[columnName];
            if ( fd != null )
               {
               return GetDataelementSingleValue( fd.DEId, columnValue );
               }
            }
         return null;
         }
      }
   }

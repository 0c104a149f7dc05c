using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    /// <summary>
    /// Interface for IRW-Kernel-Services managing and executing access to IRW-Databases.
    /// <list type="bullet">
    /// <item>handling of IRWEntity objects to Insert\Update\Read data objects</item>
    /// <item>handling of query objects to stored procedures, temporary tables and views.</item>
    /// </list>
    /// </summary>
    public interface IDataAccessService
    {
        /// <summary>
        /// Starts a transaction and returns a clone of the given context enriched with the transactionimportance
        /// If a compendiumtransaction is already active in the given context, the original context is returned.
        /// The compendiumtransaction ends when SaveTransaction, AbortTransaction or CommitTransaction are called.
        /// </summary>
        /// <param name="context">Context</param>
        /// <returns>clone of the given context enriched with the transactionimportance</returns>
        IContext StartTransaction(IContext context);

        /// <summary>
        /// Saves all changes done since the transaction has been started and ends the transaction.
        /// If a compendiumtransaction is already active in the given context, the original context is returned.
        /// </summary>
        /// <param name="context">Context with active transaction</param>
        /// <returns>context without compendiumtransaction or original context if compendiumtransaction</returns>
        IContext SaveTransaction(IContext context);

        /// <summary>
        /// Aborts the transaction and discards all changes since the transaction has been started. 
        /// If a compendiumtransaction is already active in the given context, the original context is returned.
        /// </summary>
        /// <param name="context">Context with active transaction</param>
        /// <returns>context without compendiumtransaction or original context if compendiumtransaction</returns>
        IContext AbortTransaction(IContext context);
        
        /// <summary>
        /// Aborts the transaction and discards all changes since the transaction has been started. 
        /// If a compendiumtransaction is already active in the given context, the original context is returned.
        /// </summary>
        /// <param name="context">Context with active transaction</param>
        /// <param name="reason">Reason for an abortion</param>
        IContext AbortTransaction(IContext context, string reason);

        /// <summary>
        /// Creates a Temporal Table with data from a datasource. 
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">Context</param>
        /// <param name="name">name of the table, table is named by service #tempTable_name</param>
        /// <param name="source">SmartDataObject-collection used as datasource</param>
        /// <returns>handling-object of the TemporalTable</returns>
        ITempTable CreateTemporary<T>(Context context, string name, SmartDataObjectList<T> source) where T : SmartDataObject, new();

        /// <summary>
        /// Creates a Temporal Table with an int column. 
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="name">name of the table, table is named by service #tempTable_name</param>
        /// <param name="source">collection of ints used as datasource</param>
        /// <returns>handling-object of the TemporalTable</returns>
        ITempTable CreateTemporary(Context context, string name, IList<int> source);

        /// <summary>
        /// Creates a Temporal Table with a varchar column. 
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="name">name of the table, table is named by service #tempTable_name</param>
        /// <param name="source">collection of strings used as datasource</param>
        /// <returns>handling-object of the TemporalTable</returns>
        ITempTable CreateTemporary(Context context, string name, IList<string> source);

        /// <summary>
        /// create db-specific identifiers that are used as keys.
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity from which the identifiers are derived</typeparam>
        /// <param name="dbInfo">Desciption of the database the identifier are created at</param>
        /// <param name="MdtId">MdtId of the identifier</param>
        /// <param name="WJ">WJ of the identifier</param>
        /// <returns>identifiernumber</returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Scope = "member", Justification = "you dont't need an emty list")]
        int CreateIdentifier<T>(IDatabaseInfo dbInfo, int MdtId, int WJ) where T : IBaseList;

        /// <summary>
        /// create db-specific identifiers that are used as keys.
        /// </summary>
        /// <param name="dbInfo">Desciption of the database the identifier are created at</param>
        /// <param name="MdtId">MdtId of the identifier</param>
        /// <param name="WJ">fiscal year of the identifier</param>
        /// <param name="n">numbre of identifiers</param>
        /// <returns>first ID of identifier batch</returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Scope = "member", Justification = "you dont't need an emty list")]
        int CreateIdentifier<T>(IDatabaseInfo dbInfo, int MdtId, int WJ, int n) where T : IBaseList;

        /// <summary>
        /// create db-specific identifiers that are used as keys.
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity from which the identifiers are derived</typeparam>
        /// <param name="mdtId">MdtId of the identifier</param>
        /// <param name="fiscalYear">fiscal year of the identifier</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>the idetifier</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<int> CreateIdentifierAsync<T>(IDatabaseInfo dbInfo, int mdtId, int fiscalYear, CancellationToken cancellationToken) where T : IBaseList;

        /// <summary>
        /// create db-specific identifiers that are used as keys.
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity from which the identifiers are derived</typeparam>
        /// <param name="dbInfo">Desciption of the database the identifier are created at</param>
        /// <param name="mdtId">MdtId of the identifier</param>
        /// <param name="fiscalYear">fiscal year of the identifier</param>
        /// <param name="n">numbre of identifiers</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>first ID of identifier batch</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<int> CreateIdentifierAsync<T>(IDatabaseInfo dbInfo, int mdtId, int fiscalYear, int n, CancellationToken cancellationToken) where T : IBaseList;

        /// <summary>
        /// Creates a Temporal Table with data from a datasource. 
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">Context</param>
        /// <param name="name">name of the table, table is named by service #tempTable_name</param>
        /// <param name="source">SmartDataObject-collection used as datasource</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>handling-object of the TemporalTable</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<ITempTable> CreateTemporaryAsync<T>(Context context, string name, SmartDataObjectList<T> source, CancellationToken cancellationToken) where T : SmartDataObject, new();

        /// <summary>
        /// Creates a Temporal Table with an int column. 
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="name">name of the table, table is named by service #tempTable_name</param>
        /// <param name="source">collection of ints used as datasource</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>handling-object of the TemporalTable</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<ITempTable> CreateTemporaryAsync(Context context, string name, IList<int> source, CancellationToken cancellationToken);

        /// <summary>
        /// Creates a Temporal Table with a varchar column. 
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="name">name of the table, table is named by service #tempTable_name</param>
        /// <param name="source">collection of strings used as datasource</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>handling-object of the TemporalTable</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<ITempTable> CreateTemporaryAsync(Context context, string name, IList<string> source, CancellationToken cancellationToken);

        /// <summary>
        /// Count the objects in database according to the given filter.
        /// </summary>    
        /// <typeparam name="T">Type of IRWEntity from which the identifiers are derived</typeparam>
        /// <param name="context">Context</param>
        /// <param name="filter">The filter object. Can be built via FilterFactory</param>
        /// <returns>the number of objects in the database.</returns>       
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        int Count<T>(IContext context, IFilter filter) where T : IBaseList;

        /// <summary>
        /// Count the objects in database according to the given filter.
        /// </summary>    
        /// <param name="context">Context</param>
        /// <param name="statement">The statement object. Can be built via StatementFactory</param>
        /// <returns>the number of objects in the database.</returns>        
        int Count(IContext context, ISelectStatement statement);

        /// <summary>
        /// Count the objects in database according to the given filter.
        /// </summary>     
        /// <typeparam name="T">Type of IRWEntity from which the identifiers are derived</typeparam>
        /// <param name="context">Context</param>
        /// <param name="filter">The filter object. Can be built via FilterFactory</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>the number of objects in the database.</returns>       
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        Task<int> CountAsync<T>(IContext context, IFilter filter, CancellationToken cancellationToken) where T : IBaseList;

        /// <summary>
        /// Count the objects in database according to the given filter.
        /// </summary>    
        /// <param name="context">Context</param>
        /// <param name="statement">The statement object. Can be built via StatementFactory</param>
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <returns>the number of objects in the database.</returns>        
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<int> CountAsync(IContext context, ISelectStatement statement, CancellationToken cancellationToken);

        /// <summary>
        /// Create or update an IRW-Entity.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">Context</param>
        /// <param name="data">Data to write to</param>        
        /// <returns>Result from Create</returns>
        ServiceResultValueRefreshInfoBase<int> Write<T>(IContext context, T data) where T : IExtendedMappedDataObjectList;

        /// <summary>
        /// Create or update an IRW-Entity.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">Context</param>
        /// <param name="data">Data to write to</param>
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <returns>Result from Create</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<ServiceResultValueRefreshInfoBase<int>> WriteAsync<T>(IContext context, T data, CancellationToken cancellationToken) where T : IExtendedMappedDataObjectList;

        /// <summary>
        /// Create or update an IRW-Entity using a callback method for each row affected
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">Context</param>
        /// <param name="data">Data to write to</param>        
        /// <param name="cb">Pointer to callback function</param> 
        /// <returns>Result from Create</returns>
        ServiceResultValueRefreshInfoBase<int> Write<T>(IContext context, T data, DzsRowUpdatedCallback cb) where T : IExtendedMappedDataObjectList;

        /// <summary>
        /// Create or update an IRW-Entity using a callback method for each row affected
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">Context</param>
        /// <param name="data">Data to write to</param>       
        /// <param name="cb">Pointer to callback function</param> 
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <returns>Result from Create</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<ServiceResultValueRefreshInfoBase<int>> WriteAsync<T>(IContext context, T data, DzsRowUpdatedCallback cb, CancellationToken cancellationToken) 
                                                                                                                where T : IExtendedMappedDataObjectList;

        /// <summary>
        /// Create or update an IRW-Entity.
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="data">Data to write to</param>
        /// <param name="typeName">typename of entities</param>                
        /// <returns>Result from Create</returns>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        ServiceResultValueRefreshInfoBase<int> Write(IContext context, DataObjectList data, string typeName);

        /// <summary>
        /// Create or update an IRW-Entity.
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="data">Data to write to</param>
        /// <param name="typeName">typename of entities</param>   
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <returns>Result from Create</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<ServiceResultValueRefreshInfoBase<int>> WriteAsync(IContext context, DataObjectList data, string typeName, CancellationToken cancellationToken);

        /// <summary>
        /// Create or update an IRW-Entity using a callback method for each row affected
        /// </summary>    
        /// <param name="context">Context</param>
        /// <param name="data">Data to write to</param>
        /// <param name="typeName">typename of entities</param>  
        /// <param name="cb">Pointer to callback function</param> 
        /// <returns>Result from Create</returns>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        ServiceResultValueRefreshInfoBase<int> Write(IContext context, DataObjectList data, string typeName, DzsRowUpdatedCallback cb);

        /// <summary>
        /// Create or update an IRW-Entity using a callback method for each row affected
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="data">Data to write to</param>       
        /// <param name="typeName">typename of entities</param>  
        /// <param name="cb">Pointer to callback function</param> 
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <returns>Result from Create</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<ServiceResultValueRefreshInfoBase<int>> WriteAsync(IContext context, DataObjectList data, string typeName, DzsRowUpdatedCallback cb, CancellationToken cancellationToken);

        /// <summary>
        /// Create or update an IRW-Entity using a callback method for each row affected
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="data">Data to write to</param>       
        /// <param name="typeName">typename of entities</param>  
        /// <param name="cb">Pointer to callback function</param> 
        /// <param name="ignoreWjInContext">ignore wj inside taxpayer and householdcontext for identifier creation </param>
        /// <returns>Result from Create</returns>
        ServiceResultValueRefreshInfoBase<int> Write(IContext context, DataObjectList data, string typeName, DzsRowUpdatedCallback cb, bool ignoreWjInContext);

        /// <summary>
        /// Create or update an IRW-Entity using a callback method for each row affected
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="data">Data to write to</param>       
        /// <param name="typeName">typename of entities</param>  
        /// <param name="cb">Pointer to callback function</param> 
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <param name="ignoreWjInContext">ignore wj inside taxpayer and householdcontext for identifier creation </param>
        /// <returns>Result from Create</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<ServiceResultValueRefreshInfoBase<int>> WriteAsync(IContext context, DataObjectList data, string typeName, DzsRowUpdatedCallback cb, CancellationToken cancellationToken, bool ignoreWjInContext);

        /// <summary>
        /// Create or update an IRW-Entity.
        /// </summary>        
        /// <param name="context">Context</param>
        /// <param name="dataObjectSet">Data to write to</param>
        /// <returns>Result from Create</returns>
        ServiceResultValueRefreshInfoBase<int> Write(IContext context, DataObjectSet dataObjectSet);

        /// <summary>
        /// Create or update an IRW-Entity.
        /// </summary>        
        /// <param name="context">Context</param>
        /// <param name="dataObjectSet">Data to write to</param> 
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <returns>Result from Create</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<ServiceResultValueRefreshInfoBase<int>> WriteAsync(IContext context, DataObjectSet dataObjectSet, CancellationToken cancellationToken);

        /// <summary>
        /// Create or update an IRW-Entity using a callback method for each row affected
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="dataObjectSet">Data to write to</param>        
        /// <param name="cb">Pointer to callback function</param> 
        /// <returns>Result from Create</returns>
        ServiceResultValueRefreshInfoBase<int> Write(IContext context, DataObjectSet dataObjectSet, DzsRowUpdatedCallback cb);

        /// <summary>
        /// Create or update an IRW-Entity using a callback method for each row affected
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="dataObjectSet">Data to write to</param>        
        /// <param name="cb">Pointer to callback function</param> 
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <returns>Result from Create</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<ServiceResultValueRefreshInfoBase<int>> WriteAsync(IContext context, DataObjectSet dataObjectSet, DzsRowUpdatedCallback cb, CancellationToken cancellationToken);

        /// <summary>
        /// Create or update an IRW-Entity using a callback method for each row affected
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="dataSet">Data to write to</param>        
        /// <param name="cb">Pointer to callback function</param> 
        /// <param name="ignoreWjInContext">ignore wj inside taxpayer and householdcontext for identifier creation </param>
        /// <returns>Result from Create</returns>
        ServiceResultValueRefreshInfoBase<int> Write(IContext context, DataObjectSet dataSet, DzsRowUpdatedCallback cb, bool ignoreWjInContext);

        /// <summary>
        /// Create or update an IRW-Entity using a callback method for each row affected
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="dataSet">Data to write to</param>        
        /// <param name="cb">Pointer to callback function</param> 
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <param name="ignoreWjInContext">ignore wj inside taxpayer and householdcontext for identifier creation </param>
        /// <returns>Result from Create</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<ServiceResultValueRefreshInfoBase<int>> WriteAsync(IContext context, DataObjectSet dataSet, DzsRowUpdatedCallback cb, CancellationToken cancellationToken, bool ignoreWjInContext);

        /// <summary>
        /// Create or update list of mapped data objects.
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="MapObjList">Data to write to</param>
        /// <param name="cb">Pointer to callback function</param> 
        /// <returns>Result from Create</returns>
        ServiceResultValueRefreshInfoBase<int> WriteList(IContext context, IList<IExtendedMappedDataObjectList> MapObjList, DzsRowUpdatedCallback cb);

        /// <summary>
        /// Create or update list of mapped data objects.
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="MapObjList">Data to write to</param>
        /// <param name="cb">Pointer to callback function</param> 
        /// <returns>Result from Create</returns> 
        ServiceResultValueRefreshInfoBase<int> WriteList(IContext context, IList<DataObjectSet> MapObjList, DzsRowUpdatedCallback cb);

        /// <summary>
        /// Create or update list of mapped data objects.
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="mapObjList">Data to write to</param>
        /// <param name="cb">Pointer to callback function</param> 
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <returns>Result from Create</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<ServiceResultValueRefreshInfoBase<int>> WriteListAsync(IContext context, IList<IExtendedMappedDataObjectList> mapObjList, DzsRowUpdatedCallback cb, CancellationToken cancellationToken);

        /// <summary>
        /// Create or update list of mapped data objects.
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="mapObjList">Data to write to</param>
        /// <param name="cb">Pointer to callback function</param> 
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <returns>Result from Create</returns> 
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<ServiceResultValueRefreshInfoBase<int>> WriteListAsync(IContext context, IList<DataObjectSet> mapObjList, DzsRowUpdatedCallback cb, CancellationToken cancellationToken);

        /// <summary>
        /// Read one instance of an IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="filter">The filter object. Can be built via FilterFactory</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Scope = "member", Justification = "you dont't need an emty list")]
        T Read<T>(IContext context, IFilter filter) where T : IBaseList;

        /// <summary>
        /// Read one instance of an IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="filter">The filter object. Can be built via FilterFactory</param>
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <returns>An IrwEntity of the stated type</returns>       
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<T> ReadAsync<T>(IContext context, IFilter filter, CancellationToken cancellationToken) where T : IBaseList;

        /// <summary>
        /// Read one instance of an IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="param">ReadObjectId</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        T Read<T>(IContext context, ReadParam param) where T : IBaseList;

        /// <summary>
        /// Read one instance of an IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="param">ReadObjectId</param> 
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <returns>An IrwEntity of the stated type</returns>        
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<T> ReadAsync<T>(IContext context, ReadParam param, CancellationToken cancellationToken) where T : IBaseList;
        
        /// <summary>
        /// Read one instance of an IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="dbInfo">DatabaseInfo</param>
        /// <param name="param">ReadObjectId</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        T Read<T>(IDatabaseInfo dbInfo, ReadParam param) where T : IBaseList;

        /// <summary>
        /// Read one instance of an IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="dbInfo">DatabaseInfo</param>
        /// <param name="param">ReadObjectId</param>
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <returns>An IrwEntity of the stated type</returns>        
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<T> ReadAsync<T>(IDatabaseInfo dbInfo, ReadParam param, CancellationToken cancellationToken) where T : IBaseList;

        /// <summary>
        /// Read one instance of an IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="statement">The statement object. Can be built via StatementFactory</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Scope = "member", Justification = "you dont't need an emty list")]
        T Read<T>(IContext context, ISelectStatement statement) where T : IBaseList;

        /// <summary>
        /// Read one instance of an IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="statement">The statement object. Can be built via StatementFactory</param>
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <returns>An IrwEntity of the stated type</returns>        
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<T> ReadAsync<T>(IContext context, ISelectStatement statement, CancellationToken cancellationToken) where T : IBaseList;

        /// <summary>
        /// Read one instance of an IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="statement">The statement object. Can be built via StatementFactory</param>
        /// <param name="statementParam">Do not touch</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        T Read<T>(IContext context, ISelectStatement statement, bool statementParam) where T : IBaseList;

        /// <summary>
        /// Read one instance of an IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="statement">The statement object. Can be built via StatementFactory</param>
        /// <param name="statementParam">Do not touch</param>
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <returns>An IrwEntity of the stated type</returns>        
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<T> ReadAsync<T>(IContext context, ISelectStatement statement, bool statementParam, CancellationToken cancellationToken) where T : IBaseList;

        /// <summary>
        /// Read one instance of an IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="dbInfo">DatabaseInfo</param>
        /// <param name="statement">The statement object. Can be built via StatementFactory</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Scope = "member", Justification = "you dont't need an emty list")]
        T Read<T>(IDatabaseInfo dbInfo, ISelectStatement statement) where T : IBaseList;

        /// <summary>
        /// Read one instance of an IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="dbInfo">DatabaseInfo</param>
        /// <param name="statement">The statement object. Can be built via StatementFactory</param>
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <returns>An IrwEntity of the stated type</returns>        
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<T> ReadAsync<T>(IDatabaseInfo dbInfo, ISelectStatement statement, CancellationToken cancellationToken) where T : IBaseList;

        /// <summary>
        /// Read one instance of an IRW-Entity via stored procedure.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="dbInfo">DatabaseInfo</param>
        /// <param name="spname">stored procedures name</param>
        /// <param name="arg">Sp Parameters</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Scope = "member", Justification = "you dont't need an emty list")]
        [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", MessageId = "Member")]
        T ReadStP<T>(IDatabaseInfo dbInfo, string spname, params object[] arg) where T : IBaseList;        

        /// <summary>
        /// Read one instance of an IRW-Entity via stored procedure.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="dbInfo">DatabaseInfo</param>
        /// <param name="spname">stored procedures name</param>
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <param name="arg">Sp Parameters</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<T> ReadStPAsync<T>(IDatabaseInfo dbInfo, string spname, CancellationToken cancellationToken, params object[] arg) where T : IBaseList;
                
        /// <summary>
        /// Read one instance of an IRW-Entity via stored procedure.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="dbInfo">DatabaseInfo</param>
        /// <param name="spname">stored procedures name</param>
        /// <param name="arg">Sp Parameters</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", MessageId = "Member")]
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Scope = "member", Justification = "you dont't need an emty list")]
        T ReadStPSmartList<T>(IDatabaseInfo dbInfo, string spname, params object[] arg) where T : IBaseList;

        /// <summary>
        /// Read one instance of an IRW-Entity via stored procedure.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="dbInfo">DatabaseInfo</param>
        /// <param name="spname">stored procedures name</param>
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <param name="arg">Sp Parameters</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<T> ReadStPSmartListAsync<T>(IDatabaseInfo dbInfo, string spname, CancellationToken cancellationToken, params object[] arg) where T : IBaseList;

        /// <summary>
        /// Read one instance of an IRW-Entity.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>                
        /// <returns>An IrwEntity of the stated type</returns>        
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Scope = "member", Justification = "you dont't need an emty list")]
        T ReadAll<T>(IContext context) where T : IBaseList;
        
        /// <summary>
        /// Read one instance of an IRW-Entity.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <returns>An IrwEntity of the stated type</returns>        
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<T> ReadAllAsync<T>(IContext context, CancellationToken cancellationToken) where T : IBaseList;

        /// <summary>
        /// Delete one instance of an IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">IContext</param>
        /// <param name="filter">The filter object. Can be built via FilterFactory</param>
        /// <returns>count deleted records</returns>        
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        int Delete<T>(IContext context, IFilter filter) where T : IBaseList;

        /// <summary>
        /// Delete one instance of an IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">IContext</param>
        /// <param name="filter">The filter object. Can be built via FilterFactory</param>
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <returns>count deleted records</returns>        
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<int> DeleteAsync<T>(IContext context, IFilter filter, CancellationToken cancellationToken) where T : IBaseList;

        /// <summary>
        /// Read a list of IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="filter">The filter object. Can be built via FilterFactory</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "T is used for retrieving meta-information. An explicit object if Type T is not necessary in that case.")]
        T ReadSmartList<T>(IContext context, IFilter filter) where T : IBaseList;

        /// <summary>
        /// Read a list of IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="filter">The filter object. Can be built via FilterFactory</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        T ReadSmartList<T>(IContext context, IFilter filter, ICancelManager cancelManager) where T : IBaseList;
       
        /// <summary>
        /// Read a list of IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="filter">The filter object. Can be built via FilterFactory</param>
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <returns>An IrwEntity of the stated type</returns>        
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<T> ReadSmartListAsync<T>(IContext context, IFilter filter, CancellationToken cancellationToken) where T : IBaseList;

        /// <summary>
        /// Read a list of IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="statement">The statement object. Can be built via StatementFactory</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "T is used for retrieving meta-information. An explicit object if Type T is not necessary in that case.")]
        T ReadSmartList<T>(IContext context, ISelectStatement statement) where T : IBaseList;

        /// <summary>
        /// Read a list of IRW-Entity according to the given statement object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="statement">The statement object. Can be built via StatementFactory</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        T ReadSmartList<T>(IContext context, ISelectStatement statement, ICancelManager cancelManager) where T : IBaseList;

        /// <summary>
        /// Read a list of IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="statement">The statement object. Can be built via StatementFactory</param>
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <returns>An IrwEntity of the stated type</returns>        
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<T> ReadSmartListAsync<T>(IContext context, ISelectStatement statement, CancellationToken cancellationToken) where T : IBaseList;

        /// <summary>
        /// Read a list of IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="dbInfo">DatabaseInfo</param>
        /// <param name="statement">The statement object. Can be built via StatementFactory</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        T ReadSmartList<T>(IDatabaseInfo dbInfo, ISelectStatement statement) where T : IBaseList;

        /// <summary>
        /// Read a list of IRW-Entity according to the given statement object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="dbInfo">DatabaseInfo</param>
        /// <param name="statement">The statement object. Can be built via StatementFactory</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        T ReadSmartList<T>(IDatabaseInfo dbInfo, ISelectStatement statement, ICancelManager cancelManager) where T : IBaseList;

        /// <summary>
        /// Read a list of IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="dbInfo">DatabaseInfo</param>
        /// <param name="statement">The statement object. Can be built via StatementFactory</param>
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <returns>An IrwEntity of the stated type</returns>        
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<T> ReadSmartListAsync<T>(IDatabaseInfo dbInfo, ISelectStatement statement, CancellationToken cancellationToken) where T : IBaseList;

        /// <summary>
        /// Execute storedprocedure with result
        /// </summary>
        /// <param name="dbInfo">Tarket database info</param>
        /// <param name="spname">Storedprocedure name</param>
        /// <param name="arg">storedprocedure arguments</param>
        /// <returns>integer from storedprocedure</returns>
        int ExecuteStoredProcedure(IDatabaseInfo dbInfo, string spname, params object[] arg);

        /// <summary>
        /// Execute storedprocedure with result
        /// </summary>
        /// <param name="dbInfo">Tarket database info</param>
        /// <param name="spname">Storedprocedure name</param>
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <param name="arg">storedprocedure arguments</param>
        /// <returns>integer from storedprocedure</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<int> ExecuteStoredProcedureAsync(IDatabaseInfo dbInfo, string spname, CancellationToken cancellationToken, params object[] arg);

        /// <summary>
        /// Execute storedprocedure with result
        /// </summary>
        /// <param name="dbInfo">Tarket database info</param>
        /// <param name="spname">Storedprocedure name</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager </param>
        /// <param name="arg">storedprocedure arguments</param>
        /// <returns>integer from storedprocedure</returns>
        int ExecuteStoredProcedure(IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, params object[] arg);

        /// <summary>
        /// Execute storedprocedure
        /// </summary>
        /// <param name="dbInfo">Target database info</param>
        /// <param name="spname">Storedprocedure name</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager </param>
        /// <param name="callback">async callback method</param>
        /// <param name="arg">storedprocedure arguments</param>
        void ExecuteStoredProcedureAsync(IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, AsyncCallback<int> callback, params object[] arg);

        /// <summary>
        /// Execute storedprocedure with result
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="spname">Storedprocedure name</param>
        /// <param name="arg">storedprocedure arguments</param>
        /// <returns>integer from storedprocedure</returns>
        int ExecuteStoredProcedure(IContext context, string spname, params object[] arg);

        /// <summary>
        /// Execute storedprocedure with result
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="spname">Storedprocedure name</param>
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <param name="arg">storedprocedure arguments</param>
        /// <returns>integer from storedprocedure</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<int> ExecuteStoredProcedureAsync(IContext context, string spname, CancellationToken cancellationToken, params object[] arg);

        /// <summary>
        /// Execute storedprocedure with result
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="spname">Storedprocedure name</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager </param>
        /// <param name="arg">storedprocedure arguments</param>
        /// <returns>integer from storedprocedure</returns>
        int ExecuteStoredProcedure(IContext context, string spname, ICancelManager cancelManager, params object[] arg);

        /// <summary>
        /// Read a list of IRW-Entity via stored procedure.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="dbInfo">DatabaseInfo</param>
        /// <param name="spname">stored procedures name</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager </param>
        /// <param name="arg">Sp Parameters</param>
        /// <returns>An collection of IrwEntity of the stated type</returns>        
        T ReadStP<T>(IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, params object[] arg) where T : IBaseList;

        /// <summary>
        /// Read a list of IRW-Entity via stored procedure.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="dbInfo">DatabaseInfo</param>
        /// <param name="spname">stored procedures name</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager </param>
        /// <param name="callback">async callback method</param>
        /// <param name="arg">Sp Parameters</param>
        void ReadStPAsync<T>(IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, AsyncCallback<T> callback, params object[] arg) where T : IBaseList;

        /// <summary>
        /// Read a list of IRW-Entity via stored procedure.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="dbInfo">DatabaseInfo</param>
        /// <param name="spname">stored procedures name</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager </param>
        /// <param name="arg">Sp Parameters</param>
        /// <returns>An collection of IrwEntity of the stated type</returns>        
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Scope = "member", Justification = "you dont't need an emty list")]
        T ReadStPSmartList<T>(IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, params object[] arg) where T : IBaseList;

        /// <summary>
        /// Execute query that reads data and return it as data reader.
        /// </summary>
        /// <param name="dbInfo">Tarket database info</param>
        /// <param name="spname">Query or stored procedure name</param>
        /// <param name="arg">query arguments</param>
        /// <returns>Datareader of this query result</returns>
        IDataReader ExecuteReader(IDatabaseInfo dbInfo, string spname, params object[] arg);

        /// <summary>
        /// Execute query that reads data and return it as IDataReader.
        /// </summary>
        /// <param name="dbInfo">Tarket database info</param>
        /// <param name="spname">Query or stored procedure name</param>
        /// <param name="cancellationToken">the control cancellation token</param> 
        /// <param name="arg">query arguments</param>
        /// <returns>IDataReader of this query result</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<IDataReader> ExecuteReaderAsync(IDatabaseInfo dbInfo, string spname, CancellationToken cancellationToken, params object[] arg);

        /// <summary>
        /// Execute query that reads data and return it as data reader.
        /// </summary>
        /// <param name="dbInfo">Tarket database info</param>
        /// <param name="spname">Query or stored procedure name</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager </param>
        /// <param name="arg">query arguments</param>
        /// <returns>IDataReader of this query result</returns>
        IDataReader ExecuteReader(IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, params object[] arg);

        /// <summary>
        /// Execute query that reads data and return it as IDataReader.
        /// </summary>
        /// <param name="dbInfo">Tarket database info</param>
        /// <param name="spname">Query or stored procedure name</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager </param>
        /// <param name="callback">async callback method</param>
        /// <param name="arg">query arguments</param>
        void ExecuteReaderAsync(IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, AsyncCallback<IDataReader> callback, params object[] arg);

        /// <summary>
        /// Execute query that reads data and return it as data reader.
        /// </summary>
        /// <param name="dbInfo">Tarket database info</param>
        /// <param name="statement">database statement</param>
        /// <returns>Datareader of this query result</returns>
        IDataReader ExecuteReader(IDatabaseInfo dbInfo, ISelectStatement statement);

        /// <summary>
        /// Execute query that reads data and return it as IDataReader.
        /// </summary>
        /// <param name="dbInfo">Tarket database info</param>
        /// <param name="statement">database statement</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>IDataReader of this query result</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<IDataReader> ExecuteReaderAsync(IDatabaseInfo dbInfo, ISelectStatement statement, CancellationToken cancellationToken);

        /// <summary>
        /// Execute query that reads data and return it as data reader.
        /// </summary>
        /// <param name="dbInfo">Tarket database info</param>
        /// <param name="statement">database statement</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager </param>
        /// <returns>Datareader of this query result</returns>
        IDataReader ExecuteReader(IDatabaseInfo dbInfo, ISelectStatement statement, ICancelManager cancelManager);

        /// <summary>
        /// Execute query that reads data and return it as IDataReader.
        /// </summary>
        /// <param name="dbInfo">Tarket database info</param>
        /// <param name="statement">database statement</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager </param>
        /// <param name="callback">async callback method</param>
        void ExecuteReaderAsync(IDatabaseInfo dbInfo, ISelectStatement statement, ICancelManager cancelManager, AsyncCallback<IDataReader> callback);

        /// <summary>
        /// Execute query for an IRW-Entity according to the given filter object and return it as data reader.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="filter">The filter object. Can be built via FilterFactory</param>
        /// <returns>Datareader of this query result</returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Scope = "member", Justification = "you dont't need an emty list")]
        IDataReader ExecuteReader<T>(IContext context, IFilter filter) where T : IBaseList;

        /// <summary>
        /// Execute query for an IRW-Entity according to the given filter object and return it as data reader.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="filter">The filter object. Can be built via FilterFactory</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager </param>
        /// <returns>Datareader of this query result</returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        IDataReader ExecuteReader<T>(IContext context, IFilter filter, ICancelManager cancelManager) where T : IBaseList;

        /// <summary>
        /// Execute query for an IRW-Entity according to the given filter object and return it as IDataReader.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="filter">The filter object. Can be built via FilterFactory</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>IDataReader of this query result</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<IDataReader> ExecuteReaderAsync<T>(IContext context, IFilter filter, CancellationToken cancellationToken) where T : IBaseList;

        /// <summary>
        /// Execute query for an IRW-Entity according to the given filter object and return it as IDataReader.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="filter">The filter object. Can be built via FilterFactory</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager </param>
        /// <param name="callback">async callback method</param>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        void ExecuteReaderAsync<T>(IContext context, IFilter filter, ICancelManager cancelManager, AsyncCallback<IDataReader> callback) where T : IBaseList;

        /// <summary>
        /// Execute query for an IRW-Entity according to the given statement and return it as data reader.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="statement">The statement object. Can be built via StatementFactory</param>
        /// <returns>Datareader of this query result</returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Scope = "member", Justification = "you dont't need an emty list")]
        IDataReader ExecuteReader<T>(IContext context, ISelectStatement statement) where T : IBaseList;

        /// <summary>
        /// Execute query for an IRW-Entity according to the given statement and return it as data reader.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="statement">The statement object. Can be built via StatementFactory</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager </param>
        /// <returns>Datareader of this query result</returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        IDataReader ExecuteReader<T>(IContext context, ISelectStatement statement, ICancelManager cancelManager) where T : IBaseList;

        /// <summary>
        /// Execute query for an IRW-Entity according to the given statement and return it as IDataReader.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="statement">The statement object. Can be built via StatementFactory</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>IDataReader of this query result</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<IDataReader> ExecuteReaderAsync<T>(IContext context, ISelectStatement statement, CancellationToken cancellationToken) where T : IBaseList;

        /// <summary>
        /// Execute query for an IRW-Entity according to the given statement and return it as IDataReader.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="statement">The statement object. Can be built via StatementFactory</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager </param>
        /// <param name="callback">async callback method</param>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        void ExecuteReaderAsync<T>(IContext context, ISelectStatement statement, ICancelManager cancelManager, AsyncCallback<IDataReader> callback) where T : IBaseList;

        /// <summary>
        /// Execute query for all instances of an IRW-Entity and return it as data reader.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <returns>Datareader of this query result</returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Scope = "member", Justification = "you dont't need an emty list")]
        IDataReader ExecuteReaderAll<T>(IContext context) where T : IBaseList;

        /// <summary>
        /// Execute query for all instances of an IRW-Entity and return it as data reader.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager </param>
        /// <returns>Datareader of this query result</returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        IDataReader ExecuteReaderAll<T>(IContext context, ICancelManager cancelManager) where T : IBaseList;

        /// <summary>
        /// Execute query for all instances of an IRW-Entity and return it as IDataReader.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>IDataReader of this query result</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<IDataReader> ExecuteReaderAllAsync<T>(IContext context, CancellationToken cancellationToken) where T : IBaseList;

        /// <summary>
        /// Execute query for all instances of an IRW-Entity and return it as IDataReader.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager </param>
        /// <param name="callback">async callback method</param>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        void ExecuteReaderAllAsync<T>(IContext context, ICancelManager cancelManager, AsyncCallback<IDataReader> callback) where T : IBaseList;

        /// <summary>
        /// Execure Scalar subquery, 
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="statement">database statement</param>
        /// <returns>requested sclar</returns>
        object ExecuteScalar(IContext context, ISelectStatement statement);

        /// <summary>
        /// Execure Scalar subquery, 
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="statement">database statement</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>requested sclar</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<object> ExecuteScalarAsync(IContext context, ISelectStatement statement, CancellationToken cancellationToken);

        /// <summary>
        /// Execure Scalar subquery
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="statement">database statement</param>
        /// <param name="arg">statement arguments</param>
        /// <returns>requested sclar</returns>
        object ExecuteScalar(IContext context, string statement, params object[] arg);

        /// <summary>
        /// Execure Scalar subquery, 
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="statement">database statement</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <param name="arg">statement arguments</param>
        /// <returns>requested sclar</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<object> ExecuteScalarAsync(IContext context, string statement, CancellationToken cancellationToken, params object[] arg);

        /// <summary>
        /// Execure Scalar subquery, 
        /// </summary>
        /// <param name="dbInfo">Tarket database info</param>
        /// <param name="statement">database statement</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>requested sclar</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<object> ExecuteScalarAsync(IDatabaseInfo dbInfo, ISelectStatement statement, CancellationToken cancellationToken);

        /// <summary>
        /// Execure Scalar subquery, 
        /// </summary>
        /// <param name="dbInfo">Tarket database info</param>
        /// <param name="statement">database statement</param>
        /// <returns>requested sclar</returns>
        object ExecuteScalar(IDatabaseInfo dbInfo, ISelectStatement statement);          

        /// <summary>
        /// Execure query subquery and iterate over results
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">context</param>
        /// <param name="statement">database statement</param>
        /// <param name="action">delegate applied on each result object</param>
        /// <returns>number of iterations</returns>
        int ForEach<T>(IContext context, ISelectStatement statement, Action<T> action) where T : SmartDataObject, new();

        /// <summary>
        /// Execure query subquery and iterate over results
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">context</param>
        /// <param name="statement">database statement</param>
        /// <param name="action">delegate applied on each result object</param>
        /// <param name="filter">delegate for result object filtering</param>
        /// <returns>number of iterations</returns>
        int ForEach<T>(IContext context, ISelectStatement statement, Action<T> action, Predicate<T> filter) 
            where T : SmartDataObject, new();

        /// <summary>
        /// Execure query subquery and iterate over results
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">context</param>
        /// <param name="statement">database statement</param>
        /// <param name="action">delegate applied on each result object</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager </param>
        /// <returns>number of iterations</returns>
        int ForEach<T>(IContext context, ISelectStatement statement, Action<T> action, ICancelManager cancelManager) where T : SmartDataObject, new();

        /// <summary>
        /// Execure query subquery and iterate over results
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">context</param>
        /// <param name="statement">database statement</param>
        /// <param name="action">delegate applied on each result object</param>
        /// <param name="filter">delegate for result object filtering</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager </param>
        /// <returns>number of iterations</returns>
        int ForEach<T>(IContext context, ISelectStatement statement, Action<T> action, Predicate<T> filter, ICancelManager cancelManager) where T : SmartDataObject, new();

        /// <summary>
        /// Read database instance identifiers by stervice #dz_dataservice_ext.GetTransactionNumber.
        /// </summary>
        /// <param name="dbInfo">databa infos</param>
        /// <param name="mdtId">tax declaration identifier</param>
        /// <returns>transaction identifier</returns>
        int GetTransactionNumber(IDatabaseInfo dbInfo, int mdtId);
        
        /// <summary>
        /// Read database instance identifiers by stervice #dz_dataservice_ext.GetTransactionNumber.
        /// </summary>
        /// <param name="context">context</param>
        /// <returns>transaction identifier</returns>
        int GetTransactionNumber(IContext context);
        
        /// <summary>
        /// Read db instance used for consistent read operations by service #dz_dataservice_ext.GetConsistentTransactionNumber.
        /// </summary>
        /// <param name="context">context</param>
        /// <returns>consistent identifier</returns>
        int GetConsistentTransactionNumber(IContext context);

        /// <summary>
        /// Read internal informationen of the referred identifiers using stored procedure #dz_dataservice_ext.GetDataAccessData.
        /// </summary>
        /// <param name="dbInfo">database infos</param>
        /// <returns>internal informationen</returns>
        /// <remarks>Call the method once to check the correct procedure parameter inputs.</remarks>
        InternalDataAccessInfo GetInternalDataAccessInfo(IDatabaseInfo dbInfo);

        /// <summary>
        /// Read internal informationen of the referred identifiers using stored procedure #dz_dataservice_ext.GetDataAccessData.
        /// </summary>
        /// <param name="dbInfo">database infos</param>
        /// <param name="odbc">Determine the function call by using odbc.</param>
        /// <returns>internal informationen</returns>
        /// <remarks>Call the method once to check the correct procedure parameter inputs.</remarks>
        InternalDataAccessInfo GetInternalDataAccessInfo(IDatabaseInfo dbInfo, bool odbc);

        /// <summary>
        /// Suche über die Ordnungsmerkmale nach der MdtId im SOURCEDOC
        /// </summary>
        /// <param name="dbInfo">database infos</param>
        /// <param name="bnr">Beraternummer</param>
        /// <param name="mnr">Mandantennummer</param>
        /// <param name="recyclerNum">Eindeutige Nummer vom Buchungsumstellungslauf</param>
        /// <returns>Mandant ID</returns>
        int GetMdtId(IDatabaseInfo dbInfo, int bnr, int mnr, int recyclerNum);

        /// <summary>
        /// Get AnalgageWJId
        /// </summary>
        /// <param name="dbInfo">database infos</param>
        /// <param name="mdtid">tax declaration identifier</param>
        /// <param name="wj">fiscal year</param>
        /// <returns>freigegebenes Wj beim WJ-Erstanlage Lauf</returns>
        [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", MessageId = "Member")]
        int GetAnlagWjId(IDatabaseInfo dbInfo, int mdtid, int wj);

        /// <summary>
        /// Read the parameter information of a stored procedure.
        /// </summary>
        /// <param name="dbInfo">database infos</param>
        /// <param name="spname">stored procedures name</param>
        /// <returns>parameter information of the stored procedure</returns>
        [SuppressMessage("Microsoft.Naming", "CA1705:LongAcronymsShouldBePascalCased", MessageId = "Member")]
        object[] GetSTPParamsInfo(IDatabaseInfo dbInfo, string spname);

        /// <summary>
        /// Generic method to Existence of an IRW-Entity corresponding to the given type.
        /// </summary>     
        /// <typeparam name="T">Type of the IRWEntity required for the requested data object</typeparam>
        /// <param name="context">Context</param>
        /// <param name="filter">The filter object. Can be built via FilterFactory</param>
        /// <returns>true if all supplied data exists in database</returns>    
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Scope = "member", Justification = "you dont't need an emty list")]
        bool Exists<T>(IContext context, IFilter filter) where T : IBaseList;

        /// <summary>
        /// Method to test Existence of a single record
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="dataObject">The data object to determine existence for</param>
        /// <returns>true if data exists in database</returns>
        bool Exists(IContext context, IDataObject dataObject);

        /// <summary>
        /// Ermittelt über die statement-id, ob im SQL-Query Datensätze vorhanden sind
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="statement">SQLStatement</param>        
        /// <returns>Set of DataObjects as Result type from this Service</returns>
        bool Exists(IContext context, ISelectStatement statement);

        /// <summary>
        /// Ermittelt über die statement-id, ob im SQL-Query Datensätze vorhanden sind
        /// </summary>
        /// <param name="dbInfo">Database infos</param>
        /// <param name="statement">SQLStatement</param>        
        /// <returns>Set of DataObjects as Result type from this Service</returns>
        bool Exists(IDatabaseInfo dbInfo, ISelectStatement statement);

        /// <summary>
        /// Generic method to Existence of an IRW-Entity corresponding to the given type.
        /// </summary>     
        /// <typeparam name="T">Type of the IRWEntity required for the requested data object</typeparam>
        /// <param name="context">Context</param>
        /// <param name="filter">The filter object. Can be built via FilterFactory</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>true if all supplied data exists in database</returns>    
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<bool> ExistsAsync<T>(IContext context, IFilter filter, CancellationToken cancellationToken) where T : IBaseList;

        /// <summary>
        /// Method to test Existence of a single record
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="dataObject">The data object to determine existence for</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>true if data exists in database</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<bool> ExistsAsync(IContext context, IDataObject dataObject, CancellationToken cancellationToken);

        /// <summary>
        /// Ermittelt über die statement-id, ob im SQL-Query Datensätze vorhanden sind
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="statement">SQLStatement</param> 
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>Set of DataObjects as Result type from this Service</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<bool> ExistsAsync(IContext context, ISelectStatement statement, CancellationToken cancellationToken);

        /// <summary>
        /// Ermittelt über die statement-id, ob im SQL-Query Datensätze vorhanden sind
        /// </summary>
        /// <param name="dbInfo">Database infos</param>
        /// <param name="statement">SQLStatement</param> 
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>Set of DataObjects as Result type from this Service</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<bool> ExistsAsync(IDatabaseInfo dbInfo, ISelectStatement statement, CancellationToken cancellationToken);

        /// <summary>
        /// Delete an IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">IContext</param>
        /// <param name="filter">The filter object. Can be built via FilterFactory</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager</param>
        /// <returns>count deleted records</returns>        
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        int Delete<T>(IContext context, IFilter filter, ICancelManager cancelManager) where T : IBaseList;

        /// <summary>
        /// Read an IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="filter">The filter object. Can be built via FilterFactory</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        T Read<T>(IContext context, IFilter filter, ICancelManager cancelManager) where T : IBaseList;

        /// <summary>
        /// Read one instance of an IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="param">parameters passed</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        T Read<T>(IContext context, ReadParam param, ICancelManager cancelManager) where T : IBaseList;

        /// <summary>
        /// Read one instance of an IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="dbInfo">DatabaseInfo</param>
        /// <param name="param">ReadObjectId</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        T Read<T>(IDatabaseInfo dbInfo, ReadParam param, ICancelManager cancelManager) where T : IBaseList;

        /// <summary>
        /// Read one instance of an IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="statement">The statement object. Can be built via StatementFactory</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        T Read<T>(IContext context, ISelectStatement statement, ICancelManager cancelManager) where T : IBaseList;

        /// <summary>
        /// Read one instance of an IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="statement">The statement object. Can be built via StatementFactory</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager</param>
        /// <param name="statementParam">Do not touch</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        T Read<T>(IContext context, ISelectStatement statement, ICancelManager cancelManager, bool statementParam) where T : IBaseList;

        /// <summary>
        /// Read one instance of an IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="dbInfo">DatabaseInfo</param>
        /// <param name="statement">The statement object. Can be built via StatementFactory</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        T Read<T>(IDatabaseInfo dbInfo, ISelectStatement statement, ICancelManager cancelManager) where T : IBaseList;

        /// <summary>
        /// Read a collection of IRW-Entity according to the given filter object.
        /// </summary>
        /// <typeparam name="T">IRW-Entity</typeparam>
        /// <param name="context">context</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager</param>
        /// <returns>An IrwEntity of the stated type</returns>        
        T ReadAll<T>(IContext context, ICancelManager cancelManager) where T : IBaseList;

        /// <summary>
        /// Execute query and iterate over result objects while datachunks are read
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">context</param>
        /// <param name="deltaParam">Helper structure containing the IDs of missing objects</param>
        /// <param name="statement">return objects of this type</param>
        /// <returns>ServiceResultValueBase</returns>  
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        ServiceResultValueBase<T> ReadDelta<T>(Context context, DeltaReadingParam deltaParam, IExtendedSelectStatement statement) where T : IBaseList;

        /// <summary>
        /// Execute query and iterate over result objects while datachunks are read
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">context</param>
        /// <param name="deltaParam">Helper structure containing the IDs of missing objects</param>
        /// <param name="statement">return objects of this type</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager</param>
        /// <returns>ServiceResultValueBase</returns>  
        ServiceResultValueBase<T> ReadDelta<T>(Context context, DeltaReadingParam deltaParam, IExtendedSelectStatement statement, ICancelManager cancelManager) where T : IBaseList;

        /// <summary>
        /// Execute query and iterate over result objects while datachunks are read. Consider returned values are filtered.
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">context</param>
        /// <param name="deltaParam">Helper structure containing the IDs of missing objects</param>
        /// <param name="filter">return objects of this type</param>
        /// <returns>ServiceResultValueBase</returns>  
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        ServiceResultValueBase<T> ReadDelta<T>(Context context, DeltaReadingParam deltaParam, IFilter filter) where T : IBaseList;

        /// <summary>
        /// Execute query and iterate over result objects while datachunks are read. Consider returned values are filtered.
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">context</param>
        /// <param name="deltaParam">Helper structure containing the IDs of missing objects</param>
        /// <param name="filter">return objects of this type</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager</param>
        /// <returns>ServiceResultValueBase</returns>  
        ServiceResultValueBase<T> ReadDelta<T>(Context context, DeltaReadingParam deltaParam, IFilter filter, 
                                                                                        ICancelManager cancelManager) where T : IBaseList;

        /// <summary>
        /// Execute query and iterate over result objects while datachunks are read
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">context</param>
        /// <param name="deltaParam">Helper structure containing the IDs of missing objects</param>
        /// <param name="statement">return objects of this type</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>ServiceResultValueBase</returns>  
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<ServiceResultValueBase<T>> ReadDeltaAsync<T>(Context context, DeltaReadingParam deltaParam, IExtendedSelectStatement statement, CancellationToken cancellationToken) where T : IBaseList;

        /// <summary>
        /// Execute query and iterate over result objects while datachunks are read. Consider returned values are filtered.
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">context</param>
        /// <param name="deltaParam">Helper structure containing the IDs of missing objects</param>
        /// <param name="filter">return objects of this type</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>ServiceResultValueBase</returns>  
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<ServiceResultValueBase<T>> ReadDeltaAsync<T>(Context context, DeltaReadingParam deltaParam, IFilter filter, 
                                                                                                 CancellationToken cancellationToken) where T : IBaseList;

        /// <summary>
        /// Execute query that reads IRWEntity from an older version.
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">Context</param>
        /// <param name="versionToRead">version of the data which will be read</param>
        /// <param name="statement">return objects of this type</param>
        /// <returns>ServiceResultValueBase with type T as content</returns>  
        ServiceResultValueBase<T> ReadOlderVersion<T>(Context context, TemporalDataVersion versionToRead, IExtendedSelectStatement statement) where T : IBaseList;


        /// <summary>
        /// Execute query and iterate over result objects while datachunks are read. Consider returned values are filtered.
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">Context</param>
        /// <param name="versionToRead">version of the data which will be read</param>
        /// <param name="statement">return objects of this type</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>ServiceResultValueBase with type T as content</returns>  
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<ServiceResultValueBase<T>> ReadOlderVersionAsync<T>(Context context, TemporalDataVersion versionToRead, IExtendedSelectStatement statement, CancellationToken cancellationToken) where T : IBaseList;


        /// <summary>
        /// Execute query that reads IRWEntity from an older version.
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">Context</param>
        /// <param name="versionToRead">version of the data which will be read</param>
        /// <param name="statement">return objects of this type</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager</param>
        /// <returns>ServiceResultValueBase with type T as content</returns>  
        ServiceResultValueBase<T> ReadOlderVersion<T>(Context context, TemporalDataVersion versionToRead, IExtendedSelectStatement statement, ICancelManager cancelManager) where T : IBaseList;

        /// <summary>
        /// Execute query that reads IRWEntity from an older version. 
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">Context</param>
        /// <param name="filter">return objects of this type</param>
        /// <returns>ServiceResultValueBase with type T as content</returns>  
        ServiceResultValueBase<T> ReadOlderVersion<T>(Context context, IFilter filter) where T : IBaseList;


        /// <summary>
        /// Execute query and iterate over result objects while datachunks are read. Consider returned values are filtered.
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">Context</param>
        /// <param name="filter">return objects of this type</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>ServiceResultValueBase with type T as content</returns>  
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<ServiceResultValueBase<T>> ReadOlderVersionAsync<T>(Context context, IFilter filter, CancellationToken cancellationToken) where T : IBaseList;


        /// <summary>
        /// Execute query that reads IRWEntity from an older version. 
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">Context</param>
        /// <param name="filter">return objects of this type</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager</param>
        /// <returns>ServiceResultValueBase with type T as content</returns>  
        ServiceResultValueBase<T> ReadOlderVersion<T>(Context context, IFilter filter, ICancelManager cancelManager) where T : IBaseList;


        /// <summary>
        /// Execute query that reads IRWEntity from an older version.
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">Context</param>
        /// <param name="versionToRead">version of the data which will be read</param>    
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <param name="filter">return objects of this type</param>
        /// <returns>ServiceResultValueBase with type T as content</returns>  
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<ServiceResultValueBase<T>> ReadOlderVersionAsync<T>(Context context, TemporalDataVersion versionToRead, IFilter filter, CancellationToken cancellationToken) where T : IBaseList;


        /// <summary>
        /// Execute query and iterate over result objects while datachunks are read. Consider returned values are filtered.
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">Context</param>
        /// <param name="statement">return objects of this type</param>
        /// <returns>ServiceResultValueBase with type T as content</returns>  
        ServiceResultValueBase<T> ReadOlderVersion<T>(Context context, IExtendedSelectStatement statement) where T : IBaseList;




        /// <summary>
        /// Execute query and iterate over result objects while datachunks are read. Consider returned values are filtered.
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">Context</param>
        /// <param name="statement">return objects of this type</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>ServiceResultValueBase with type T as content</returns>  
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<ServiceResultValueBase<T>> ReadOlderVersionAsync<T>(Context context, IExtendedSelectStatement statement, CancellationToken cancellationToken) where T : IBaseList;


        /// <summary>
        /// Execute query that reads IRWEntity from an older version. 
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">Context</param>
        /// <param name="statement">return objects of this type</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager</param>
        /// <returns>ServiceResultValueBase with type T as content</returns>  
        ServiceResultValueBase<T> ReadOlderVersion<T>(Context context, IExtendedSelectStatement statement, ICancelManager cancelManager) where T : IBaseList;


        /// <summary>
        /// Execute query that reads IRWEntity from an older version. Consider returned values are filtered.
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">Context</param>
        /// <param name="versionToRead">version of the data which will be read</param>
        /// <param name="filter">return objects of this type</param>
        /// <returns>ServiceResultValueBase with type T as content</returns>  
        ServiceResultValueBase<T> ReadOlderVersion<T>(Context context, TemporalDataVersion versionToRead, IFilter filter) where T : IBaseList;


        /// <summary>
        /// Execute query that reads IRWEntity from an older version. Consider returned values are filtered.
        /// </summary>
        /// <typeparam name="T">Type of IRWEntity of Datasource</typeparam>
        /// <param name="context">Context</param>
        /// <param name="versionToRead">version of the data which will be read</param>
        /// <param name="filter">return objects of this type</param>
        /// <param name="cancelManager">cancel query using timeout value in database manager</param>
        /// <returns>ServiceResultValueBase with type T as content</returns>  
        ServiceResultValueBase<T> ReadOlderVersion<T>(Context context, TemporalDataVersion versionToRead, IFilter filter, ICancelManager cancelManager) where T : IBaseList;

        /// <summary>
        /// Determine the data version used for the refresh info.
        /// </summary>
        /// <param name="context">context</param>
        /// <returns>TemporalDataVersion</returns>
        TemporalDataVersion GetTemporalDataVersionForRefreshInfo(IContext context);

        /// <summary>
        /// Execute query that determines the smallest document version which should not be refreshedFirst time read as delta-refresh
        /// </summary>
        /// <param name="context">context</param>
        /// <returns>TemporalDataVersion</returns>
        TemporalDataVersion GetTemporalDataVersion(IContext context);



        /// <summary>
        /// Read SmartEnumerable
        /// </summary>
        /// <typeparam name="T">Result data of type T</typeparam>
        /// <param name="context">Context</param>
        /// <param name="statement">return objects of this type</param>
        /// <param name="filter">return objects of this type</param>
        /// <returns>Result of response</returns>
        ISmartEnumerable<T> GetSmartEnumerable<T>(IContext context, ISelectStatement statement, Predicate<T> filter) where T : SmartDataObject, new();

        /// <summary>
        /// Read SmartEnumerable
        /// </summary>
        /// <typeparam name="T">Result data of type T</typeparam>
        /// <param name="context">Context</param>
        /// <param name="statement">return objects of this type</param>
        /// <returns>Result of response</returns>
        ISmartEnumerable<T> GetSmartEnumerable<T>(IContext context, ISelectStatement statement) where T : SmartDataObject, new();

        /// <summary>
        /// Read SmartEnumerable
        /// </summary>
        /// <typeparam name="T">Result data of type T</typeparam>
        /// <param name="context">Context</param>
        /// <param name="statement">return objects of this type</param>
        /// <param name="filter">return objects of this type</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>Result of response</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<IEnumerable<T>> GetSmartEnumerableAsync<T>(IContext context, ISelectStatement statement, Predicate<T> filter, CancellationToken cancellationToken) where T : SmartDataObject, new();

        /// <summary>
        /// Read SmartEnumerable
        /// </summary>
        /// <typeparam name="T">Result data of type T</typeparam>
        /// <param name="context">Context</param>
        /// <param name="statement">return objects of this type</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>Result of response</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<IEnumerable<T>> GetSmartEnumerableAsync<T>(IContext context, ISelectStatement statement, CancellationToken cancellationToken) where T : SmartDataObject, new();

        /// <summary>
        /// Read SmartEnumerable
        /// Database will not be determined via current transaction.
        /// </summary>
        /// <typeparam name="T">Result data of type T</typeparam>        
        /// <param name="databaseInfo">Database Info instance</param>                
        /// <param name="statement">return objects of this type</param>
        /// <param name="filter">return objects of this type</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>Result of response</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<IEnumerable<T>> GetSmartEnumerableAsync<T>(DatabaseInfo databaseInfo, ISelectStatement statement, Predicate<T> filter, CancellationToken cancellationToken) where T : SmartDataObject, new();

        /// <summary>
        /// Read SmartEnumerable
        /// Database will not be determined via current transaction.
        /// </summary>
        /// <typeparam name="T">Result data of type T</typeparam> 
        /// <param name="databaseInfo">Database Info instance</param>                
        /// <param name="statement">return objects of this type</param>
        /// <param name="cancellationToken">the control cancellation token</param>
        /// <returns>Result of response</returns>
        [Obsolete("You should not use the Async DataAccessService methods with CancellationToken until overhaul, if you depend on reliable cancellation, i.e. in case of a timeout.")]
        Task<IEnumerable<T>> GetSmartEnumerableAsync<T>(DatabaseInfo databaseInfo, ISelectStatement statement, CancellationToken cancellationToken) where T : SmartDataObject, new();

        /// <summary>
        /// Read SmartEnumerable
        /// </summary>
        /// <typeparam name="T">Result data of type T</typeparam>
        /// <param name="context">Context</param>
        /// <param name="statement">return objects of this type</param>
        /// <param name="callback">callback</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void GetSmartEnumerableAsync<T>(IContext context, ISelectStatement statement, AsyncCallback<IEnumerable<T>> callback) where T : SmartDataObject, new();

        /// <summary>
        /// Read SmartEnumerable
        /// </summary>
        /// <typeparam name="T">Result data of type T</typeparam>
        /// <param name="context">Context</param>
        /// <param name="statement">return objects of this type</param>
        /// <param name="cancelManager">cancel Async Operation</param>
        /// <param name="callback">asynchronous callback</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void GetSmartEnumerableAsync<T>(IContext context, ISelectStatement statement, ICancelManager cancelManager, AsyncCallback<IEnumerable<T>> callback) where T : SmartDataObject, new();

        /// <summary>
        /// Read SmartEnumerable 
        /// </summary>
        /// <typeparam name="T">Result data of type T</typeparam>
        /// <param name="context">Context</param>
        /// <param name="statement">return objects of this type</param>
        /// <param name="filter">return objects of this type</param>
        /// <param name="cancelManager">Action to Cancel Action</param>
        /// <param name="callback">asynchronous callback</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void GetSmartEnumerableAsync<T>(IContext context, ISelectStatement statement, Predicate<T> filter, ICancelManager cancelManager, AsyncCallback<IEnumerable<T>> callback) where T : SmartDataObject, new();

        /// <summary>
        /// Read SmartEnumerable (not queries)
        /// </summary>
        /// <typeparam name="T">Result data of type T</typeparam>
        /// <param name="context">Context</param>
        /// <param name="statement">return objects of this type</param>
        /// <returns>Result of response</returns>
        ISmartEnumerable<T> GetSmartEnumerable<T>(IContext context, ISelectStatement statement, bool statementParam) where T : SmartDataObject, new();

        /// <summary>
        /// Read SmartEnumerable (not queries)
        /// </summary>
        /// <typeparam name="T">Result data of type T</typeparam>
        /// <param name="context">Context</param>
        /// <param name="statement">return objects of this type</param>
        /// <param name="filter">return objects of this type</param>
        /// <param name="cancelManager">Action to Cancel</param>
        /// <returns>Result of response</returns>
        ISmartEnumerable<T> GetSmartEnumerable<T>(IContext context, ISelectStatement statement, 
                                                                                Predicate<T> filter, ICancelManager cancelManager, bool statementParam) where T : SmartDataObject, new();

        /// <summary>
        /// Read SmartEnumerable (not queries)
        /// </summary>
        /// <typeparam name="T">Result data of type T</typeparam>
        /// <param name="context">Context</param>
        /// <param name="statement">return objects of this type</param>
        /// <param name="filter">return objects of this type</param>
        /// <returns>Result of response</returns>
        ISmartEnumerable<T> GetSmartEnumerable<T>(IContext context, ISelectStatement statement, Predicate<T> filter, bool statementParam) where T : SmartDataObject, new();

        /// <summary>
        ///  Fügt eine Liste von Objekten (ICollection of SmartDataObject) in die Datenbank ein.
        /// </summary>
        /// <typeparam name="T">Type on ICollection-Objects</typeparam>
        /// <param name="context">Context to get changes</param>
        /// <param name="source">Collection with data</param>
        /// <param name="ignoreWjInContext">ignore wj inside taxpayer and householdcontext for identifier creation</param> 
        /// <returns>List with changes from current transaction</returns>
        ServiceResultValueRefreshInfoBase<int> InsertSmartEnumerable<T>(IContext context, IEnumerable<T> source, bool ignoreWjInContext) where T : SmartDataObject, new();

        ///<summary>
        /// Fügt eine Liste von Objekten (ICollection of SmartDataObject) in die Datenbank ein.
        /// </summary>
        /// <typeparam name="T">Type on ICollection-Objects</typeparam>
        /// <param name="context">Context to get changes</param>
        /// <param name="source">Collection with data</param> 
        /// <returns>List with changes from current transaction</returns>
        ServiceResultValueRefreshInfoBase<int> InsertSmartEnumerable<T>(IContext context, IEnumerable<T> source) where T : SmartDataObject, new();

        /// <summary>
        /// Fügt mehrere Objekte in die Datenbank ein anhand einer Liste von Objekten vom Typ SmartDataObject. Die IDs in der SmartDataObjectList werden auf die durch die Datenbank zugewiesenen IDs aktualisiert.
        /// </summary>
        /// <typeparam name="T">Listentyp von Objekten vom Typ SmartDataObject</typeparam>
        /// <param name="context">Context to get changes</param>
        /// <param name="data">Liste von einzufügenden Objekten vom Typ SmartDataObject</param>        
        ServiceResultValueRefreshInfoBase<int> InsertSmartList<T>(IContext context, SmartDataObjectList<T> data) where T : SmartDataObject, new();

        /// <summary>
        /// Fügt mehrere Objekte in die Datenbank ein anhand einer Liste von Objekten vom Typ SmartDataObject. Die IDs in der SmartDataObjectList werden auf die durch die Datenbank zugewiesenen IDs aktualisiert.
        /// </summary>
        /// <typeparam name="T">Listentyp von Objekten vom Typ SmartDataObject</typeparam>
        /// <param name="context">Context to get changes</param>
        /// <param name="data">Liste von einzufügenden Objekten vom Typ SmartDataObject</param>   
        /// <param name="ignoreWjInContext">ignore wj inside taxpayer and householdcontext for identifier creation</param>
        ServiceResultValueRefreshInfoBase<int> InsertSmartList<T>(IContext context, SmartDataObjectList<T> data, bool ignoreWjInContext) where T : SmartDataObject, new();
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Dataelements;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.MetaData.Interface
{
    /// <summary>
    /// Interface for MetaData-Services
    /// </summary>
    public interface IMetaDataSpecificService
    {
        /// <summary>
        /// Gets the data objects context.
        /// </summary>
        /// <value>The data objects context.</value>
        IDataObjectsContext DataObjectsContext { get; }
        /// <summary>
        /// Inits framework now (to avoid delays at access time)
        /// </summary>
        void InitNow();

        /// <summary>
        /// Inits framework now (to avoid delays at access time)
        /// </summary>
        /// <param name="dbInfo">The db info.</param>
        void InitNow(DatabaseInfo dbInfo);

        /// <summary>
        /// Inits the data base specific meta data model
        /// </summary>
        /// <param name="dbInfo">The db info.</param>
        /// <param name="loadOnDemand">if set to <c>true</c> [load on demand].</param>
        /// <param name="tableList">List of tables or null</param>
        void InitNow(DatabaseInfo dbInfo, bool loadOnDemand, IEnumerable<string> tableList);

        /// <summary>
        /// Query for FileIdCacheTable if a Datapath is initial
        /// </summary>
        /// <param name="dbInfo">Current active dbInfo</param>
        /// <returns>Boolean value</returns>
        bool IsInitialDatapath(DatabaseInfo dbInfo);

        /// <summary> 
        /// Query for inventory key
        /// </summary>
        /// <returns>inventory key</returns>
        string GetInventoryKey();

        /// <summary>
        /// Query Table
        /// </summary>
        /// <typeparam name="T">IBusinessObjet</typeparam>
        /// <returns>Table[IBusinessOnject]</returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        ITableData Table<T>();

        /// <summary>
        /// Query Table
        /// </summary>
        /// <param name="typeName">Full qualified type name</param>
        /// <returns>Table[IBusinessObject]</returns>
        ITableData Table(string typeName);

        /// <summary>
        /// Query Table with database
        /// </summary>
        /// <typeparam name="T">BusinessObject</typeparam>
        /// <param name="dbinfo">th database information object</param>
        /// <returns>Table[IBusinessObject]</returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        ITableData Table<T>(IDatabaseInfo dbinfo);

        /// <summary>
        /// Query Table with db. seldom usage because tables inside one framework model have unique FileIds!!!!
        /// </summary>
        /// <param name="fileId">File id</param>
        /// <param name="dbinfo">Database information</param>
        /// <returns>Table</returns>
        ITableData Table(int fileId, IDatabaseInfo dbinfo);

        /// <summary>
        /// Query Table with db. seldom usage because tables inside one framework model have unique FileIds!!!!
        /// </summary>
        /// <param name="typeName">Full qualified type name</param>
        /// <param name="dbinfo">Database information</param>
        /// <returns>Table</returns>
        ITableData Table(string typeName, IDatabaseInfo dbinfo);

        /// <summary>
        /// Returns all fields whether it has an orginal name or an alias name
        /// </summary>
        /// <param name="dbinfo">Database information</param>
        /// <param name="aliasName">If no alias name is given then all field of all tables are returned</param>
        /// <returns>collection of FieldData</returns>
        IEnumerable<IFieldData> Fields(IDatabaseInfo dbinfo, string aliasName);


        #region Methods to get Dataelements and SingleValues
        /// <summary>
        /// get Dataelement
        /// </summary>
        /// <param name="projectDeid">Project DeId</param>
        /// <returns>a Dataelement</returns>
        IDataelement GetDataelement(int projectDeid);

        /// <summary>
        /// Get Dataelement from given project DeId and type T
        /// </summary>
        /// <param name="projectDeid">Project DeId</param>
        /// <typeparam name="T">Type of Dataelement to get</typeparam>
        /// <returns> Dataelement of type T</returns>
        T GetDataelement<T>(int projectDeid) where T: IDataelement;

        /// <summary>
        /// returns the single value
        /// </summary>
        /// <param name="projectDeid">project deid</param>
        /// <param name="columnValue">value of column</param>
        /// <returns>a single value object</returns>

        ISingleValue GetDataelementSingleValue(int projectDeid, object columnValue);

        /// <summary>
        /// returns the single value
        /// </summary>
        /// <param name="typeName">TYpename</param>
        /// <param name="columnName">column name</param>
        /// <param name="columnValue">value of column</param>
        /// <returns>a single value object</returns>
        ISingleValue GetDataelementSingleValue(string typeName, string columnName, object columnValue);

        #endregion

        #region Write target tables

        /// <summary>
        /// Creates a write target table based upon the columns of the primitive function class.
        /// </summary>
        /// <typeparam name="T">Concrete function.</typeparam>
        /// <param name="target">Instantiated concrete write target.</param>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        void CreateTableColumns<T>(DataTable target) where T: IBaseList;

        /// <summary>
        /// Creates a write target based upon the fields required for writing. This form is used
        /// by the Irw COM engine to create the correct target table.
        /// </summary>
        /// <typeparam name="T">Concrete write target.</typeparam>
        /// <param name="target">Instantiated concrete write target.</param>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        void CreateTableColumnsUsingMetaData<T>(DataTable target) where T: IBaseList;

        /// <summary>
        /// Creates a write target table based upon the columns of the primitive function class.
        /// </summary>
        /// <typeparam name="T">Concrete function.</typeparam>
        /// <param name="target">Instantiated concrete write target.</param>
        /// <param name="fields">Fields the columns are created for.</param>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        void CreateTableColumns<T>(DataTable target, IFieldCollection fields) where T: IBaseList;

        /// <summary>
        /// Sets the primary key of a table.
        /// </summary>
        /// <typeparam name="T">Concrete write target.</typeparam>
        /// <param name="target">Instantiated concrete write target.</param>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        int SetPrimaryKey<T>(DataTable target) where T: IBaseList;
        #endregion
    }
}

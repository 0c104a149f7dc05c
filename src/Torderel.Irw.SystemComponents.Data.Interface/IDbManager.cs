using Torderel.Irw.Kernel;
using Torderel.Framework.Data;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
	/// <summary>
	/// Interface for the database manager.
	/// </summary>
	public interface IDbManager
	{
		/// <summary>
		/// Checks whether the datapath in the database info exists and is accessible.
		/// </summary>
		/// <param name="dbInfo">Database information.</param>
		/// <returns>Standard service result object with boolean as result.</returns>
		ServiceResultValueErrorContainerBase<bool> IsUsableDatapath(DatabaseInfo dbInfo);

		/// <summary>
		/// Detaches the specified database on the path given in the <see cref="DatabaseInfo"/>.
		/// </summary>
		/// <param name="dbInfo">Database information, specifies the database to detach.</param>
		/// <param name="closeConnections">Close all open connections.</param>
		/// <param name="withSubfolder">True, if the sub folders should also be iterated for database files.</param>
		/// <returns>Standard service result object with boolean as result.</returns>
		ServiceResultValueErrorContainerBase<bool> DetachDatabases(DatabaseInfo dbInfo, bool closeConnections, bool withSubfolder);

		/// <summary>
		/// Detaches the specified database on the path given in the <see cref="DatabaseInfo"/> from the passed path.
		/// Can be used to detach the databases from a relative path.
		/// </summary>
		/// <param name="dbInfo">Database information, specifies the database to detach.</param>
		/// <param name="detachPath">Path relative to the path given in the <paramref name="dbInfo"/> from
		/// which the database should be detached. In case of null, the default set in the <paramref name="dbInfo"/> will be used</param>
		/// <param name="closeConnections">Close all open connections.</param>
		/// <param name="withSubfolder">True, if the sub folders should also be iterated for database files.</param>
		/// <returns>Standard service result object with boolean as result.</returns>
		ServiceResultValueErrorContainerBase<bool> DetachDatabases(DatabaseInfo dbInfo, string detachPath, bool closeConnections, bool withSubfolder);

		/// <summary>
		/// Detaches all databases on removable media for the path given with <paramref name="dbInfo"/>. Only databases on removable media are detached. If there is no such database the method gets nothing to do.
		/// </summary>
		/// <param name="dbInfo">Database information.</param>
		/// <returns>Standard service result object with boolean as result.</returns>
		ServiceResultValueErrorContainerBase<bool> DetachDatabasesOnRemovableMedia(DatabaseInfo dbInfo);

		/// <summary>
		/// Deletes all database files of the path given with <paramref name="dbInfo"/>. Works only on files not on CDs/DVDs.
		/// </summary>
		/// <param name="dbInfo">Database information.</param>
		/// <param name="withSubfolder">True, if also the subfolder should be iterated.</param>
		/// <returns>Standard service result object with boolean as result.</returns>
		ServiceResultValueErrorContainerBase<bool> DeleteAllDBInPath(DatabaseInfo dbInfo, bool withSubfolder);

		/// <summary>
		/// Deletes all database files in a relative path from a path given with <paramref name="dbInfo"/>. Works only on files not on CDs/DVDs.
		/// </summary>
		/// <param name="dbInfo">Database information.</param>
		/// <param name="delPath">Relative path below dbInfo.Datapath to start deletion of database files from</param>
		/// <param name="withSubfolder">True, if also the subfolder should be iterated.</param>
		/// <returns>Standard service result object with boolean as result.</returns>
		ServiceResultValueErrorContainerBase<bool> DeleteAllDBInPath(DatabaseInfo dbInfo, string delPath, bool withSubfolder);

		/// <summary>
		/// Clear all connection pools registered beneath
		/// the datapath directory.
		/// </summary>
		/// <param name="dbInfo">Database information.</param>
		/// <returns>Standard service result object with boolean as result.</returns>
		ServiceResultValueErrorContainerBase<bool> ClearConnectionPools(DatabaseInfo dbInfo);

		/// <summary>
		/// Gets the sqlserver connectionstring key for the specified database info.
		/// </summary>
		/// <param name="dbInfo">Database info, must not be null.</param>
		string GetTorderelConnectionKey(DatabaseInfo dbInfo);

		/// <summary>
		/// Gets the sqlserver connection for the specified database info.
		/// </summary>
		/// <param name="dbInfo">Database info, must not be null.</param>
		/// <returns>Connection, never null.</returns>
		ITorderelSqlConnection GetTorderelConnection(DatabaseInfo dbInfo);

		/// <summary>
		/// Executes the Torderel ODBC browser control (D_XBase.EXE).
		/// </summary>
		/// <param name="caption">Caption for the control.</param>
		/// <param name="infoText">Text for the control.</param>
		/// <param name="componentId">Torderel component id, which is already defined in the DvTable split file.</param>
		/// <param name="xmlPath">Directory for D_XBase.</param>
		/// <param name="xmlFile">D_XBase.xml file to read data from.</param>
		/// <param name="destPath">Destination for imported records in sqlserver database.</param>
		/// <returns>Standard service result object with boolean as result.</returns>
		ServiceResultValueErrorContainerBase<bool> ExecuteDimitra(
			string caption,
			string infoText,
			string componentId,
			string xmlPath,
			string xmlFile,
			string destPath);
	}
}

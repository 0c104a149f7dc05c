namespace Torderel.Irw.SystemComponents.Data.Interface
{
	/// <summary>
	/// This Interface describes the access to datasource-specific methods.
	/// </summary>
	public interface IDataAccessSpecificService
	{
		/// <summary>
		/// Checks whether the database paths exists for the given database info.
		/// </summary>
		Kernel.ServiceResultValueErrorContainerBase<bool> CheckDatapathExists(Kernel.DatabaseInfo dbInfo);

		/// <summary>
		/// Checks the database version.
		/// </summary>
		Kernel.ServiceResultValueErrorContainerBase<bool> CheckDatabaseVersion(Kernel.DatabaseInfo dbInfo, Framework.Data.ITorderelSqlConnection connection);
	}
}

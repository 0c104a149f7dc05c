namespace Torderel.Irw.SystemComponents.Data.Interface
{
	/// <summary>
	/// Extends the base checks with database settings read over an open connection. CheckBroker
	/// returns a plain result without an error container, so a failure there can't report error
	/// details the way the other checks can.
	/// </summary>
	public interface IDataAccessSpecificServiceEx : IDataAccessSpecificService
	{
		/// <summary>
		/// Checks whether the snapshot isolation level exists for the database of the given database path.
		/// </summary>
		Kernel.ServiceResultValueErrorContainerBase<bool> CheckSnapshotIsolation(Kernel.DatabaseInfo dbInfo, Framework.Data.ITorderelSqlConnection connection);

		/// <summary>
		/// Checks whether the boker is 1.
		/// </summary>
		Kernel.ServiceResultValueBase<bool> CheckBroker(Kernel.DatabaseInfo dbInfo, Framework.Data.ITorderelSqlConnection connection);

		/// <summary>
		/// Checks whether the is_trustworthy is 1.
		/// </summary>
		Kernel.ServiceResultValueErrorContainerBase<bool> CheckTrustworthy(Kernel.DatabaseInfo dbInfo, Framework.Data.ITorderelSqlConnection connection);
	}
}

using System.Security;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
	/// <summary>
	/// Provides a connection for datasources during the startup of the program.
	/// </summary>
	public interface IDataConnectionService
	{
		/// <summary>
		/// Returns the connection string for the master database.
		/// </summary>
		SecureString GetConnectionString();
	}
}

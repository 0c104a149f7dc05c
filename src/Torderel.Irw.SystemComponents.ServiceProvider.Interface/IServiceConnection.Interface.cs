/*
 * Disposable connection contract that opens and closes, and reports its ConnectionState, an
 * integer context id and error text.
 */
using System;
using System.Data;

namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
	public interface IServiceConnection : IDisposable
	{
		void Open();
		void Open(string connectionString);
		void Close();
		string ConnectionString { get; set; }
		ConnectionState State { get;}
		int ContextId { get; }
		string ErrorInfo { get; }
	}
}

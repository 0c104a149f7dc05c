/*
 * Disposable adapter contract that opens a command by context id, context info or
 * IServiceConnection, then fills DataSets or DataTables and writes DataTable changes back.
 */
using System;
using System.Data;

namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
    public interface IServiceDataAdapter : IDisposable
    {
        void Open(string command, int contextId);
        void Open(string command, string contextInfo);
        void Open(string command, IServiceConnection connection);
        void Close();
        int Fill(DataSet dataSet);
        int Fill(DataTable dataTable);
        int Fill(DataTable dataTable, string tableName);
        int Update(DataTable dataTable);
    }
}

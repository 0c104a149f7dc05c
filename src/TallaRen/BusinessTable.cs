/*
 * A thin Table subclass that forwards the connection string, table name and SQL statement to the
 * base constructor, with no statistics.
 */
namespace TallaRen
{
	/// <summary>
	/// Summary description for BusinessTable.
	/// </summary>
	public class BusinessTable : Table
	{
		public BusinessTable(string conStr, string tblName, string pysTblName, string sqlStmt) : base (conStr, tblName, sqlStmt)
		{
		}
	}
}

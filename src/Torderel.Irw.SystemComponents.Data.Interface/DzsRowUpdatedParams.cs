/*
 * Mutable holder for the outcome of one row update: any exception, the statement type, the
 * affected DataRow and a status. No property is validated, so each may be null or left at its
 * default.
 */
using System.Data;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    public class DzsRowUpdatedParams
    {
        private System.Exception errors;
        private System.Data.StatementType stmtType;
        private System.Data.DataRow row;
        private DzsUpdateStatus status;

        public System.Exception Errors
        {
            get { return errors; }
            set { errors = value; }
        }

        public StatementType StmtType
        {
            get { return stmtType; }
            set { stmtType = value; }
        }

        public DataRow Row
        {
            get { return row; }
            set { row = value; }
        }

        public DzsUpdateStatus Status
        {
            get { return status; }
            set { status = value; }
        }
    }
}

/*
 * Bundles list options and SQL options for a read. Both start as fresh default instances, so
 * callers can set their properties directly, but the setters accept null.
 */
using System;
using Torderel.Irw.Kernel;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    [Serializable]
    public class ReadParam : ServiceParametersBase
    {
        private ListParam listInfo = new ListParam();

        public ListParam ListInfo
        {
            get
            {
                return listInfo;
            }
            set
            {
                listInfo = value;
            }
        }

        private SqlParam sqlInfo = new SqlParam();

        public SqlParam SqlInfo
        {
            get
            {
                return sqlInfo;
            }
            set
            {
                sqlInfo = value;
            }
        }
    }
}

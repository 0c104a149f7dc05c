using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Irw.SystemComponents.Common.Business
{
    /// <summary>
    /// What the portionizers of a list type need to find an object again: the primary key
    /// properties (from the metadata) and the sort order of the list's statement.
    /// </summary>
    /// <typeparam name="T">The list type.</typeparam>
    internal sealed class BaseListInfo<T> where T : IBaseList
    {
        private readonly StandardServices services;

        /// <summary>Initializes the info with the services of the application.</summary>
        public BaseListInfo(StandardServices services)
        {
            this.services = services;
        }

        /// <summary>The primary key properties of the list type.</summary>
        public StringCollection PrimaryKeys(IDatabaseInfo dbInfo)
        {
            return Names(this.services.MetadataSpecificService(dbInfo).Table<T>());
        }

        /// <summary>The primary key properties of the type of the list's objects.</summary>
        public StringCollection PrimaryKeys(IDatabaseInfo dbInfo, IBaseList list)
        {
            return list == null ? this.PrimaryKeys(dbInfo) : this.PrimaryKeys(dbInfo, list.TypeName);
        }

        /// <summary>The primary key properties of the type.</summary>
        public StringCollection PrimaryKeys(IDatabaseInfo dbInfo, string typeName)
        {
            return Names(this.services.MetadataSpecificService(dbInfo).Table(typeName));
        }

        /// <summary>The sort fields of the statement the provider builds for the list's portions.</summary>
        public SortField[] SortFields(IPortionsStatementProvider statementProvider)
        {
            IExtendedSelectStatement statement = statementProvider.GetStatementForPortions<T>(PortionizerType.Statement, false);
            return statement.SortFields
                .Select(s => new SortField(s.Field.OutputName, s.SortOrder == SortOrder.Descending ? ListSortDirection.Descending : ListSortDirection.Ascending))
                .ToArray();
        }

        private static StringCollection Names(ITableData table)
        {
            var names = new StringCollection();
            if (table != null)
            {
                names.AddRange(table.PrimaryKeyFields.Select(f => f.PropertyName).ToArray());
            }

            return names;
        }
    }
}

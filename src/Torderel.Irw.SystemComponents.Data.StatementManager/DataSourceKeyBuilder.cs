/*
 * Turns a data source tree into a string key by checking the source against a fixed list of
 * interfaces and writing a short prefix for the first one it matches. Leaf kinds such as tables,
 * functions and pivots add their own SQL text after the prefix. Joins, unions, sub-selects and
 * extended sources recurse into their inner sources or statements, writing a running index before
 * each child. Every helper appends into the one StringBuilder that the public entry point creates
 * and returns as text, so the key depends only on prefixes, aliases, nesting and the SQL text the
 * nested sources render.
 */
using System.Text;
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    /// <summary>
    /// This class build an instance key from an data source
    /// </summary>
    internal static class DataSourceKeyBuilder
    {
        /// <summary>
        /// Two trees whose nested BuildSqlStatement calls, aliases and nesting produce the same
        /// text get the same key.
        /// </summary>
        public static string BuildSourceKey(IDataSource dataSource)
        {
            var sb = new StringBuilder();
            BuildSourceKey(dataSource, sb);

            return sb.ToString();
        }

        /// <summary>
        /// Tries each helper in turn, and each one returns false when its cast gave null. The first
        /// interface the source implements therefore decides the prefix. The extended kinds are
        /// checked before their plain counterparts, so an object implementing both IExtendedJoin
        /// and IJoin is keyed as xJ, not J.
        /// </summary>
        private static void BuildSourceKey(IDataSource dataSource, StringBuilder sb)
        {
            bool keyBuilt = BuildSourceKeyExtendedTable(dataSource as IExtendedTable, sb);
            if (!keyBuilt)
            {
                keyBuilt = BuildSourceKeyExtendedJoin(dataSource as IExtendedJoin, sb);
            }

            if (!keyBuilt)
            {
                keyBuilt = BuildSourceKeyExtendedFunction(dataSource as IExtendedFunctionSource, sb);
            }

            if (!keyBuilt)
            {
                keyBuilt = BuildSourceKeyExtendedUnion(dataSource as IExtendedUnion, sb);
            }

            if (!keyBuilt)
            {
                keyBuilt = BuildSourceKeyExtendedUnionAsTable(dataSource as IExtendedUnionAsTable, sb);
            }

            if (!keyBuilt)
            {
                keyBuilt = BuildSourceKeySubSelectAsTable(dataSource as ISubSelectAsTable, sb);
            }

            if (!keyBuilt)
            {
                keyBuilt = BuildSourceKeyUnionAsTable(dataSource as IUnionAsTable, sb);
            }

            if (!keyBuilt)
            {
                keyBuilt = BuildSourceKeyTable(dataSource as ITable, sb);
            }

            if (!keyBuilt)
            {
                keyBuilt = BuildSourceKeyJoin(dataSource as IJoin, sb);
            }

            if (!keyBuilt)
            {
                keyBuilt = BuildSourceKeyFunction(dataSource as IFunctionSource, sb);
            }

            if (!keyBuilt)
            {
                keyBuilt = BuildSourceKeyUnion(dataSource as IUnion, sb);
            }

            if (!keyBuilt)
            {
                keyBuilt = BuildSourceKeyExtendedDataSource(dataSource as IExtendedDataSource, sb);
            }

            if (!keyBuilt)
            {
                keyBuilt = BuildSourceKeyPivot(dataSource as IPivot, sb);
            }

            // Fallback for sources that match none of the interfaces. A null source also ends up
            // here, and the BuildSqlStatement call on it throws a NullReferenceException.
            if (!keyBuilt)
            {
                sb.Append("dummy");
                sb.Append(dataSource.BuildSqlStatement());
            }
        }

        private static bool BuildSourceKeyExtendedTable(IExtendedTable src, StringBuilder sb)
        {
            bool retValue = false;

            if (src != null)
            {
                sb.Append("xT");
                sb.Append(src.BuildSqlStatement());
                retValue = true;
            }

            return retValue;
        }

        private static bool BuildSourceKeyExtendedJoin(IExtendedJoin src, StringBuilder sb)
        {
            bool retValue = false;

            if (src != null)
            {
                sb.Append("xJ");
                // The index written before each inner key keeps the children apart; two inner
                // sources give xJ0<first key>1<second key>.
                int i = 0;
                foreach (var ds in src.InnerSources)
                {
                    sb.Append(i);
                    BuildSourceKey(ds, sb);
                    i++;
                }

                retValue = true;
            }

            return retValue;
        }

        private static bool BuildSourceKeyExtendedFunction(IExtendedFunctionSource src, StringBuilder sb)
        {
            bool retValue = false;

            if (src != null)
            {
                sb.Append("xF");
                sb.Append(src.BuildSqlStatement());
                retValue = true;
            }

            return retValue;
        }

        private static bool BuildSourceKeyExtendedUnion(IExtendedUnion src, StringBuilder sb)
        {
            bool retValue = false;

            if (src != null)
            {
                sb.Append("xU");
                int i = 0;
                foreach (var statement in src.Statements)
                {
                    sb.Append(i);
                    // Each statement adds only St plus the key of its From source, so other parts
                    // of the statement do not change the key.
                    BuildSourceKeyStatement(statement, sb);
                    i++;
                }

                retValue = true;
            }

            return retValue;
        }

        private static bool BuildSourceKeyExtendedUnionAsTable(IExtendedUnionAsTable src, StringBuilder sb)
        {
            bool retValue = false;

            if (src != null)
            {
                sb.Append("xUaT");
                // A null Union adds nothing after the prefix, but the method still reports
                // success, so the remaining checks are skipped.
                BuildSourceKeyUnion(src.Union, sb);
                retValue = true;
            }

            return retValue;
        }

        private static bool BuildSourceKeySubSelectAsTable(ISubSelectAsTable src, StringBuilder sb)
        {
            bool retValue = false;

            if (src != null)
            {
                sb.Append("S");
                // The alias is written before the statements, so two sub-selects over the same
                // statements but with different aliases get different keys.
                sb.Append(src.Alias);
                int i = 0;
                foreach (var statement in src.Statements)
                {
                    sb.Append(i);
                    BuildSourceKeyStatement(statement, sb);
                    i++;
                }

                retValue = true;
            }

            return retValue;
        }

        private static bool BuildSourceKeyUnionAsTable(IUnionAsTable src, StringBuilder sb)
        {
            bool retValue = false;

            if (src != null)
            {
                sb.Append("UaT");
                // Keyed like a plain union, but the UaT prefix keeps it apart from a bare IUnion
                // with the same statements.
                BuildSourceKeyUnion(src.Union, sb);
                retValue = true;
            }

            return retValue;
        }

        private static bool BuildSourceKeyTable(ITable src, StringBuilder sb)
        {
            bool retValue = false;

            if (src != null)
            {
                sb.Append("T");
                // A table is keyed by its full SQL text, so any difference in how it renders gives
                // a new key.
                sb.Append(src.BuildSqlStatement());
                retValue = true;
            }

            return retValue;
        }

        private static bool BuildSourceKeyJoin(IJoin src, StringBuilder sb)
        {
            bool retValue = false;

            if (src != null)
            {
                sb.Append("J");
                // Same scheme as the extended join; a join of two tables gives J0T<sql>1T<sql>.
                int i = 0;
                foreach (var ds in src.InnerSources)
                {
                    sb.Append(i);
                    BuildSourceKey(ds, sb);
                    i++;
                }

                retValue = true;
            }

            return retValue;
        }

        private static bool BuildSourceKeyFunction(IFunctionSource src, StringBuilder sb)
        {
            bool retValue = false;

            if (src != null)
            {
                sb.Append("F");
                sb.Append(src.BuildSqlStatement());
                retValue = true;
            }

            return retValue;
        }

        private static bool BuildSourceKeyUnion(IUnion src, StringBuilder sb)
        {
            bool retValue = false;

            if (src != null)
            {
                sb.Append("U");
                int i = 0;
                foreach (var statement in src.Statements)
                {
                    sb.Append(i);
                    BuildSourceKeyStatement(statement, sb);
                    i++;
                }

                retValue = true;
            }

            return retValue;
        }

        private static void BuildSourceKeyStatement(ISelectStatement statement, StringBuilder sb)
        {
            // A null statement adds nothing beyond the index the caller already wrote, and a
            // statement with no From adds only St.
            if (statement != null)
            {
                sb.Append("St");
                if (statement.From != null)
                {
                // Builds the From key in its own StringBuilder through the public entry point and
                // appends the result, which gives the same text as recursing into sb directly.
                sb.Append(DataSourceKeyBuilder.BuildSourceKey(statement.From));
                }
            }
        }

        private static bool BuildSourceKeyExtendedDataSource(IExtendedDataSource src, StringBuilder sb)
        {
            bool retValue = false;

            if (src != null)
            {
                sb.Append("xDs");
                // As with sub-selects, the alias comes before the indexed inner keys, so it takes
                // part in telling sources apart.
                sb.Append(src.Alias);
                int i = 0;
                foreach (var ds in src.InnerSources)
                {
                    sb.Append(i);
                    BuildSourceKey(ds, sb);
                    i++;
                }

                retValue = true;
            }

            return retValue;
        }

        private static bool BuildSourceKeyPivot(IPivot src, StringBuilder sb)
        {
            bool retValue = false;

            if (src != null)
            {
                sb.Append("P");
                // Pivots, like tables and function sources, are keyed by their full SQL text after
                // the prefix.
                sb.Append(src.BuildSqlStatement());
                retValue = true;
            }

            return retValue;
        }
    }
}

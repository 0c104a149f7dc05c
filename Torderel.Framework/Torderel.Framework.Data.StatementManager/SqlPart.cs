using System;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.Schema;

namespace Torderel.Framework.Data.StatementManager
{
    /// <summary>
    /// Base of the statement parts of the standard statement service: the text and command builds
    /// all go through <see cref="BuildSqlStatement(IStatementBuilder, bool)"/>, and copies go through
    /// a clone helper so that a source used twice stays one source in the copy.
    /// </summary>
    [Serializable]
    public abstract class SqlPart : ISqlStatementBuilderWithSuppression, ICloneable, IDataSourceCloneHelpable
    {
        /// <summary>Writes the part.</summary>
        public abstract void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias);

        /// <summary>Returns a copy made through the helper.</summary>
        protected abstract object CloneWith(IDataSourceCloneHelper cloneHelper);

        /// <inheritdoc/>
        public void BuildSqlStatement(IStatementBuilder builder)
        {
            BuildSqlStatement(builder, false);
        }

        /// <inheritdoc/>
        public string BuildSqlCommand(SqlParameterCollection commandParameters)
        {
            return BuildSqlCommand(commandParameters, false);
        }

        /// <inheritdoc/>
        public string BuildSqlCommand(SqlParameterCollection commandParameters, bool suppressTableAlias)
        {
            return SqlText.BuildCommand(b => BuildSqlStatement(b, suppressTableAlias), commandParameters);
        }

        /// <inheritdoc/>
        public string BuildSqlStatement()
        {
            return BuildSqlStatement(false);
        }

        /// <inheritdoc/>
        public string BuildSqlStatement(bool suppressTableAlias)
        {
            return SqlText.BuildStatement(b => BuildSqlStatement(b, suppressTableAlias));
        }

        /// <summary>Returns a copy.</summary>
        object ICloneable.Clone()
        {
            return CloneWith(new SqlCloneHelper());
        }

        /// <summary>Returns a copy made through the helper.</summary>
        object IDataSourceCloneHelpable.Clone(IDataSourceCloneHelper cloneHelper)
        {
            return CloneWith(cloneHelper);
        }

        /// <summary>Returns a typed copy.</summary>
        protected T CopyAs<T>()
        {
            return (T)CloneWith(new SqlCloneHelper());
        }

        /// <summary>No schema.</summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>Statement parts of the standard service are not read from XML.</summary>
        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException("Statement parts are not read from XML.");
        }

        /// <summary>Writes the statement text as the element's content.</summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteString(BuildSqlStatement());
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return BuildSqlStatement();
        }
    }

    /// <summary>
    /// Copies statement parts; every data source is copied once, so all fields of a source point
    /// at the same copy. With beautify the copies get short aliases t0, t1, ...
    /// </summary>
    public class SqlCloneHelper : IDataSourceCloneHelper
    {
        private readonly System.Collections.Generic.Dictionary<object, object> copies =
            new System.Collections.Generic.Dictionary<object, object>(ReferenceComparer.Instance);

        private readonly System.Collections.Generic.Dictionary<string, string> aliases;

        /// <summary>Initializes a helper that keeps the aliases.</summary>
        public SqlCloneHelper()
        {
        }

        /// <summary>Initializes a helper that shortens the aliases when asked.</summary>
        public SqlCloneHelper(bool beautify)
        {
            if (beautify)
            {
                aliases = new System.Collections.Generic.Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            }
        }

        /// <inheritdoc/>
        public T Clone<T>(T itemToClone)
        {
            object item = itemToClone;
            if (item == null)
            {
                return itemToClone;
            }

            object copy;
            if (copies.TryGetValue(item, out copy))
            {
                return (T)copy;
            }

            IDataSourceCloneHelpable helpable = item as IDataSourceCloneHelpable;
            ICloneable cloneable = item as ICloneable;
            if (helpable != null)
            {
                copy = helpable.Clone(this);
            }
            else if (cloneable != null && !(item is string))
            {
                copy = cloneable.Clone();
            }
            else
            {
                return itemToClone;
            }

            IDataSource source = copy as IDataSource;
            if (aliases != null && source != null && source.Alias.Length > 0 && !(source is IJoin))
            {
                string original = (string)source.Alias;
                string shortAlias;
                if (!aliases.TryGetValue(original, out shortAlias))
                {
                    shortAlias = "t" + aliases.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    if (shortAlias.Length > original.Length)
                    {
                        shortAlias = original;
                    }

                    aliases.Add(original, shortAlias);
                }

                source.Alias = (DataSourceAlias)shortAlias;
            }

            copies[item] = copy;
            return (T)copy;
        }

        private sealed class ReferenceComparer : System.Collections.Generic.IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}

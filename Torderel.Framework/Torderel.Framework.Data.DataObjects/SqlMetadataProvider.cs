/*
 * Reads the metadata of the tables, views and table valued functions in the schema TORDEREL from
 * the SQL Server catalog once, then serves it from memory. GetMetadata opens a connection and
 * calls Read. Read first loads an optional name-to-alias map through ReadAliases. It then walks
 * the column rows, which arrive ordered by object and column, and starts a new DbObjectMetadata
 * each time the object id changes. Each row becomes a ColumnMetadata filled straight from the
 * catalog. DbObjectMetadata derives its kind and flags from its type code and column names, and
 * DbObjectMetadataCollection indexes the objects by alias and by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Framework.Data.DataObjects
{
    /// <summary>
    /// Reads the metadata of the tables, views and table valued functions of the schema TORDEREL
    /// whose names start with one of the context's prefixes, through the SQL Server catalog views
    /// of the database that a connection string names. The metadata is read on the first request
    /// and kept.
    /// </summary>
    public class SqlMetadataProvider : IMetadataProvider
    {
        /// <summary>The columns of the objects with their type, key position and default.</summary>
        private const string ColumnsStatement =
            "SELECT o.object_id, o.name, o.type, c.name, TYPE_NAME(c.system_type_id), c.max_length, c.scale, c.is_nullable,"
            + " ic.key_ordinal, dc.definition"
            + " FROM sys.objects o"
            + " INNER JOIN sys.columns c ON c.object_id = o.object_id"
            + " LEFT OUTER JOIN sys.indexes i ON i.object_id = o.object_id AND i.is_primary_key = 1"
            + " LEFT OUTER JOIN sys.index_columns ic ON ic.object_id = i.object_id AND ic.index_id = i.index_id AND ic.column_id = c.column_id"
            + " LEFT OUTER JOIN sys.default_constraints dc ON dc.object_id = c.default_object_id"
            + " WHERE SCHEMA_NAME(o.schema_id) = @schema AND o.type IN ('U', 'V', 'IF', 'TF')"
            + " ORDER BY o.object_id, c.column_id";

        /// <summary>The alias names of the objects, from the metadata view of the database.</summary>
        private const string AliasStatement =
            "SELECT DISTINCT AliasName, [Name] FROM TORDEREL.u_dly_Meta_DbObjects WHERE DATEPART(year, ValidTo) = 9999 AND AliasName IS NOT NULL";

        private readonly string connectionString;
        private readonly string[] prefixes;
        /// <summary>
        /// Stays null until a read succeeds. If Read throws, nothing is stored and the next
        /// GetMetadata call tries again.
        /// </summary>
        private DbObjectMetadataCollection metadata;

        /// <summary>
        /// Initializes a provider reading through the connection string; only objects whose names
        /// start with one of the prefixes (ignoring case) belong to it (all objects without prefixes).
        /// </summary>
        public SqlMetadataProvider(string connectionString, IEnumerable<string> prefixes)
        {
            // A null and an empty connection string are both rejected with the same exception.
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentNullException("connectionString");
            }

            this.connectionString = connectionString;
            // The prefixes are copied into an array, so later changes to the caller's collection
            // do not change the filter. A null sequence means no filter at all.
            this.prefixes = (prefixes ?? Enumerable.Empty<string>()).ToArray();
        }

        /// <inheritdoc/>
        public IDbObjectMetadataCollection GetMetadata()
        {
            // Callers that arrive at the same time wait here, so the catalog is read only once and
            // all of them get the same collection.
            lock (this)
            {
                if (metadata == null)
                {
                    // The connection lives only for this one read. Later calls return the kept
                    // collection without touching the database.
                    using (SqlConnection connection = new SqlConnection(connectionString))
                    {
                        connection.Open();
                        metadata = Read(connection);
                    }
                }

                return metadata;
            }
        }

        private DbObjectMetadataCollection Read(SqlConnection connection)
        {
            // The aliases are read before the column reader opens, so only one reader is open on
            // the connection at a time.
            Dictionary<string, string> aliases = ReadAliases(connection);
            var objects = new List<DbObjectMetadata>();
            using (SqlCommand command = new SqlCommand(ColumnsStatement, connection))
            {
                command.Parameters.AddWithValue("@schema", "TORDEREL");
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    DbObjectMetadata current = null;
                    while (reader.Read())
                    {
                        string name = reader.GetString(1);
                        // Every row of an object carries the same name, so a name that fails the
                        // filter skips the whole object. With the prefix "u_", "U_Kunde" is kept
                        // and "v_Auftrag" is skipped.
                        if (prefixes.Length > 0 && !prefixes.Any(p => name.StartsWith(p, StringComparison.OrdinalIgnoreCase)))
                        {
                            continue;
                        }

                        int id = reader.GetInt32(0);
                        // This grouping depends on the ORDER BY of ColumnsStatement: rows of one
                        // object are consecutive, so a change of id marks the start of the next
                        // object.
                        if (current == null || current.Id != id)
                        {
                            string alias;
                            // Without an alias row the name also serves as the alias. The type
                            // code is trimmed because sys.objects.type is a char(2) column, which
                            // pads "U" to "U ".
                            current = new DbObjectMetadata(id, name, aliases.TryGetValue(name, out alias) ? alias : name, reader.GetString(2).Trim());
                            objects.Add(current);
                        }

                        string sqlType = reader.GetString(4);
                        // max_length is in bytes, and -1 marks a max type. So nvarchar(50) gives
                        // 100 / 2 = 50 characters, varchar(30) gives 30, and varchar(max) gives
                        // int.MaxValue.
                        int maxLength = reader.GetInt16(5);
                        bool unicode = sqlType == "nchar" || sqlType == "nvarchar";
                        // Ordinal is the count of columns already added, so the third column of an
                        // object gets 0-based position 2 (FieldPosition 3), whatever its catalog
                        // column_id. NumericScale is read for every column, so a non-numeric
                        // column gets 0, not null. PKOrder is null for columns outside the primary
                        // key because of the outer join.
                        current.Columns.Add(new ColumnMetadata
                        {
                            ColumnName = reader.GetString(3),
                            PropertyName = string.Empty,
                            Ordinal = current.Columns.Count,
                            SqlType = sqlType,
                            CharLength = sqlType.EndsWith("char", StringComparison.Ordinal) ? (maxLength < 0 ? int.MaxValue : (unicode ? maxLength / 2 : maxLength)) : (int?)null,
                            NumericScale = reader.GetByte(6),
                            IsNullable = reader.GetBoolean(7),
                            PKOrder = reader.IsDBNull(8) ? (int?)null : reader.GetByte(8),
                            DefaultValue = reader.IsDBNull(9) ? null : reader.GetString(9)
                        });
                    }
                }
            }

            return new DbObjectMetadataCollection(objects);
        }

        private static Dictionary<string, string> ReadAliases(SqlConnection connection)
        {
            var aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (SqlCommand command = new SqlCommand("SELECT OBJECT_ID('TORDEREL.u_dly_Meta_DbObjects')", connection))
            {
                // When the alias view does not exist, the map stays empty and every object's alias
                // is its own name.
                if (command.ExecuteScalar() is DBNull)
                {
                    return aliases;
                }
            }

            using (SqlCommand command = new SqlCommand(AliasStatement, connection))
            using (SqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Rows without a name are skipped, and the first alias seen for a name is
                    // kept. The statement has no ORDER BY, so if a name has several aliases, the
                    // one kept depends on the order the server returns them.
                    if (!reader.IsDBNull(1) && !aliases.ContainsKey(reader.GetString(1)))
                    {
                        aliases.Add(reader.GetString(1), reader.GetString(0));
                    }
                }
            }

            return aliases;
        }

        /// <summary>
        /// The metadata of a column as the catalog describes it.
        /// </summary>
        private sealed class ColumnMetadata : IColumnMetadata
        {
            public string ColumnName { get; set; }

            /// <summary>
            /// Left empty, which the interface defines as "use the column name".
            /// </summary>
            public string PropertyName { get; set; }

            public int Ordinal { get; set; }

            public int FieldPosition
            {
                get { return Ordinal + 1; }
            }

            public string SqlType { get; set; }

            public int? CharLength { get; set; }

            public int? NumericScale { get; set; }

            public int? PKOrder { get; set; }

            public bool IsNullable { get; set; }

            public bool IsTransient
            {
                // Catalog columns are always stored, so Fields yields the same columns as
                // AllFields.
                get { return false; }
            }

            public string DefaultValue { get; set; }

            public int? DatenelementId
            {
                get { return null; }
            }

            public bool MatchesName(string name)
            {
                return string.Equals(ColumnName, name, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// The columns of an object in position order.
        /// </summary>
        private sealed class ColumnMetadataCollection : List<IColumnMetadata>, IColumnMetadataCollection
        {
        }

        /// <summary>
        /// The metadata of a table, view or table valued function, its flags taken from its columns.
        /// </summary>
        private sealed class DbObjectMetadata : IDbObjectMetadata
        {
            private readonly string objectType;

            public DbObjectMetadata(int id, string name, string alias, string objectType)
            {
                Id = id;
                Name = name;
                Alias = alias;
                this.objectType = objectType;
                Columns = new ColumnMetadataCollection();
            }

            public ColumnMetadataCollection Columns { get; private set; }

            public int Id { get; private set; }

            public string Name { get; private set; }

            public string Alias { get; private set; }

            public TableTypes Type
            {
                // "U" maps to Table, "IF" and "TF" map to PARM, and the remaining selected kind,
                // "V", maps to View.
                get { return objectType == "U" ? TableTypes.Table : (IsTableValuedFunction ? TableTypes.PARM : TableTypes.View); }
            }

            public int FileId
            {
                get { return 0; }
            }

            public string ProjectPrefix
            {
                get
                {
                    // Takes the middle part of a name of three or more parts: "u_abc_Kunde" gives
                    // "abc", while "u_Kunde" gives an empty string.
                    string[] parts = Name.Split('_');
                    return parts.Length > 2 ? parts[1] : string.Empty;
                }
            }

            public IColumnMetadataCollection SortedColumns
            {
                get { return Columns; }
            }

            public IEnumerable<IFieldData> AllFields
            {
                // The query is lazy, so each enumeration wraps the columns in new FieldData
                // objects.
                get { return Columns.Select(c => (IFieldData)new FieldData(c)); }
            }

            public IEnumerable<IFieldData> Fields
            {
                get { return AllFields.Where(f => !f.IsTransient); }
            }

            public IEnumerable<IFieldData> PrimaryKeyFields
            {
                // A null PKOrder compares as false, so only key columns pass. They are then
                // ordered by their position in the key.
                get { return Columns.Where(c => c.PKOrder > 0).OrderBy(c => c.PKOrder).Select(c => (IFieldData)new FieldData(c)); }
            }

            public int AnzPrimaryKeySegm
            {
                get { return Columns.Count(c => c.PKOrder > 0); }
            }

            public bool IsTableValuedFunction
            {
                get { return objectType == "IF" || objectType == "TF"; }
            }

            public bool UseSTP4Writing
            {
                // Only table valued functions are marked for writing through stored procedures.
                get { return IsTableValuedFunction; }
            }

            public bool WriteBulk
            {
                get { return false; }
            }

            public bool HasGueltigkeit
            {
                // Both columns must be present. A table with only DatumVon does not count as
                // having validity columns.
                get { return Has("DatumVon") && Has("DatumBis"); }
            }

            public bool HasKostSystemNr
            {
                get { return Has("KostSystemNr"); }
            }

            public bool HasMdtId
            {
                get { return Has("MdtId"); }
            }

            public bool HasVersion
            {
                get { return Has("InsVersion") && Has("DelVersion"); }
            }

            public bool HasWJ
            {
                get { return Has("WJ"); }
            }

            public bool HasWJId
            {
                get { return Has("WjId"); }
            }

            public bool IsKonsistenzRelevant
            {
                get { return false; }
            }

            public bool IsStammdatum
            {
                // Any object without a WJ or WjId column counts as master data.
                get { return !HasWJ && !HasWJId; }
            }

            private bool Has(string columnName)
            {
                // Names are compared ignoring case, so "mdtid" also matches.
                return Columns.Any(c => c.MatchesName(columnName));
            }
        }

        /// <summary>
        /// The objects, found by alias or by name (ignoring case).
        /// </summary>
        private sealed class DbObjectMetadataCollection : IDbObjectMetadataCollection
        {
            private readonly List<DbObjectMetadata> objects;
            private readonly Dictionary<string, IDbObjectMetadata> byKey = new Dictionary<string, IDbObjectMetadata>(StringComparer.OrdinalIgnoreCase);

            public DbObjectMetadataCollection(List<DbObjectMetadata> objects)
            {
                this.objects = objects;
                // The alias is registered before the name. On a collision the earlier object keeps
                // the key, so one object's alias can hide another object's name.
                foreach (DbObjectMetadata item in objects)
                {
                    if (!byKey.ContainsKey(item.Alias))
                    {
                        byKey.Add(item.Alias, item);
                    }

                    if (!byKey.ContainsKey(item.Name))
                    {
                        byKey.Add(item.Name, item);
                    }
                }
            }

            public int Count
            {
                // Counts objects, not keys. An object is often reachable under two keys.
                get { return objects.Count; }
            }

            public bool TryGetValue(string alias, out IDbObjectMetadata metadata)
            {
                // A null key would make the dictionary throw, so a null alias simply reports not
                // found.
                if (alias == null)
                {
                    metadata = null;
                    return false;
                }

                return byKey.TryGetValue(alias, out metadata);
            }

            public IEnumerator<IDbObjectMetadata> GetEnumerator()
            {
                // Objects are enumerated in the catalog's object_id order, each exactly once.
                return objects.Cast<IDbObjectMetadata>().GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}

/*
 * Holds metadata for one named database object. It is built from an alias and a raw name, and
 * becomes usable once an IDbObjectMetadata is attached, either in the constructor or later through
 * SetDBObjectMetadata. That call runs at most once and scans the sorted columns a single time. It
 * records the positions of well-known columns, whether version and validity column pairs exist,
 * and the primary key in key order. Afterwards the indexers and field enumerations wrap those
 * columns in new FieldData objects. Column-based members fail through Guard.MemberNotNull until
 * metadata has been attached.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.MetaData.Interface
{
    /// <summary>
    /// Naming and prefix classification come from TableDataBase via RawTableName; everything
    /// column-related is derived here.
    /// </summary>
    internal class TableData : TableDataBase, ITableData
    {
        /// <summary>
        /// FullTableName fills in TableName, so "u_x" becomes "[Torderel].[u_x]".
        /// </summary>
        private const string FullTableNameFormat = "[Torderel].[{0}]";
        private readonly string aliasName;
        private readonly string rawTableName;
        private readonly bool isKonsistenzRelevant;
        private readonly bool startupInfo;
        private readonly int fileId;
        /// <summary>
        /// Stays null until SetDBObjectMetadata runs, and IsValid is defined by it.
        /// </summary>
        private IColumnMetadataCollection columns;

        /// <summary>
        /// Filled in ascending PKOrder; stays empty when duplicate key orders were found.
        /// </summary>
        private readonly List<IColumnMetadata> pkList;

        private bool hasVersion;
        private bool hasGueltigkeit;
        private readonly bool writeBulk;

        /// <summary>
        /// Uses file id 0, not consistency relevant, no startup info, no STP4 writing and no bulk
        /// writing.
        /// </summary>
        public TableData(string aliasName, string tableName, IDbObjectMetadata metaData)
            : this(aliasName, tableName, 0, 0, false, false, false, metaData)
        {
        }

        /// <summary>
        /// Any non-zero isKonsistenzRelevant counts as true, so 2 and -1 both set the flag.
        /// </summary>
        public TableData(string aliasName, string tableName, int tableId, int isKonsistenzRelevant, bool startupInfo, bool useSTP4Writing, bool writeBulk, IDbObjectMetadata metaData)
            : base()
        {
            Guard.ArgumentNotNullOrEmptyString(aliasName, nameof(aliasName));
            Guard.ArgumentNotNullOrEmptyString(tableName, nameof(tableName));

            this.aliasName = aliasName;
            this.rawTableName = tableName;
            this.fileId = tableId;
            this.isKonsistenzRelevant = isKonsistenzRelevant != 0;
            this.startupInfo = startupInfo;
            // Private setter, because SetDBObjectMetadata may later force this to true.
            this.UseSTP4Writing = useSTP4Writing;
            this.writeBulk = writeBulk;
            this.pkList = new List<IColumnMetadata>();

            // With null metadata the instance stays invalid until SetDBObjectMetadata is called.
            if (metaData != null)
            {
                this.SetDBObjectMetadata(metaData);
            }
        }

        public void SetDBObjectMetadata(IDbObjectMetadata metaData)
        {
            Guard.ArgumentNotNull(metaData, nameof(metaData));
            // Rejects a second call, which keeps the recorded ordinals and pkList from being
            // filled twice.
            Guard.OperationIsValid(!this.IsValid);
            // The metadata must describe the same object; alias and name are compared
            // case-insensitively and checked with Trace.Assert.
            Trace.Assert(string.Equals(this.aliasName, metaData.Alias, StringComparison.InvariantCultureIgnoreCase), "aliasName doesn't match");
            Trace.Assert(string.Equals(this.rawTableName, metaData.Name, StringComparison.InvariantCultureIgnoreCase), "tableName doesn't match");

            // Identification reads rawTableName, which is already set. A name such as "vft_irw_x"
            // classifies as a table-valued function, and such objects use STP4 writing whatever
            // the constructor flag said.
            if (this.IsTableValuedFunction)
            {
                this.UseSTP4Writing = true;
            }

            this.columns = metaData.SortedColumns;
            var hasGueltigDatumBis = false;
            var hasGueltigDatumVon = false;
            var hasDelVersion = false;
            var hasInsVersion = false;
            var hasPrimaryKeyInconsistency = false;

            // Keyed by PKOrder so the values come out ascending: columns with PKOrder 2 then 1
            // give the list [order 1, order 2].
            var unsortedPrimaryKeys = new SortedDictionary<int, IColumnMetadata>();

            // The else-if chain lets each column count for at most one well-known name. The "not
            // found before" tests keep the first match when a name repeats.
            foreach (var col in this.Columns)
            {
                // Only check for existence of column if column hasn't been found before
                if (!this.HasMdtId && col.MatchesName("MdtId"))
                {
                    this.ordinalMdtId = col.Ordinal;
                }
                else if (!this.HasWJ && col.MatchesName("WJ"))
                {
                    this.ordinalWJ = col.Ordinal;
                }
                else if (!hasInsVersion && col.MatchesName("InsVersion"))
                {
                    hasInsVersion = true;
                }
                else if (!hasDelVersion && col.MatchesName("DelVersion"))
                {
                    hasDelVersion = true;
                }
                else if (!hasGueltigDatumVon && col.MatchesName("DatumVon"))
                {
                    hasGueltigDatumVon = true;
                }
                else if (!hasGueltigDatumBis && col.MatchesName("DatumBis"))
                {
                    hasGueltigDatumBis = true;
                }
                else if (!this.HasWJId && col.MatchesName("WjId"))
                {
                    this.ordinalWJId = col.Ordinal;
                }
                else if (!this.HasKostSystemNr && col.MatchesName("KostSystemNr"))
                {
                    this.ordinalKostSystemNr = col.Ordinal;
                }

                // Only columns with PKOrder above zero are key columns. After one inconsistency,
                // no further columns are tried.
                if (!hasPrimaryKeyInconsistency && col.PKOrder.HasValue && col.PKOrder.Value > 0)
                {
                    try
                    {
                        // SortedDictionary.Add throws on a duplicate key. Two columns with PKOrder
                        // 1 end here, are traced, and the whole primary key is dropped.
                        unsortedPrimaryKeys.Add(col.PKOrder.Value, col);
                    }
                    catch (Exception ex)
                    {
                        TraceEvent.TraceError(MetaDataOPCodes.SetDBObjectMetadata, ex);
                        TraceEvent.Trace(MetaDataOPCodes.SetDBObjectMetadata, "Error occured adding Primary Key column - IGNORING PRIMARY KEY");
                        hasPrimaryKeyInconsistency = true;
                    }
                }
            }

            // For this one table the WJ position is cleared, so HasWJ is false even when a WJ
            // column exists.
            if (string.Compare(this.rawTableName,
                               "u_anl_MdtWjBereich",
                               StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                this.ordinalWJ = -1;
            }

            // Each flag needs both columns of its pair. InsVersion without DelVersion leaves
            // HasVersion false.
            this.hasVersion = hasInsVersion && hasDelVersion;
            this.hasGueltigkeit = hasGueltigDatumVon && hasGueltigDatumBis;

            // On inconsistency pkList stays empty, so AnzPrimaryKeySegm is 0 and PrimaryKeyFields
            // yields nothing.
            if (!hasPrimaryKeyInconsistency)
            {
                this.pkList.AddRange(unsortedPrimaryKeys.Values);
            }
        }

        public bool IsValid
        {
            get
            {
                return this.columns != null;
            }
        }

        public string AliasName
        {
            get
            {
                return this.aliasName;
            }
        }

        /// <summary>
        /// For a table-valued function the first character is dropped: "vft_irw_x" becomes
        /// "ft_irw_x". RawTableName keeps the full name.
        /// </summary>
        public override string TableName
        {
            get
            {
                return this.IsTableValuedFunction
                           ? this.rawTableName.Substring(1)
                           : this.rawTableName;
            }
        }

        public override string RawTableName
        {
            get
            {
                return this.rawTableName;
            }
        }

        public string FullTableName
        {
            get
            {
                return string.Format(FullTableNameFormat, this.TableName);
            }
        }

        public string Name
        {
            get
            {
                return this.FullTableName;
            }
        }

        public int FileId
        {
            get
            {
                return this.fileId;
            }
        }

        /// <summary>
        /// Returns the first column whose name matches case-insensitively, or null when none does.
        /// Each access creates a new FieldData.
        /// </summary>
        public IFieldData this[string property]
        {
            get
            {
                return
                    this.Columns
                        .Where(
                            col =>
                            col.MatchesName(property))
                        .Select(col => new FieldData(col))
                        .FirstOrDefault();
            }
        }

        /// <summary>
        /// A negative ordinal gives null, which suits the -1 "not found" positions. Other values go
        /// straight to the column collection's indexer without an upper-bound check here.
        /// </summary>
        public IFieldData this[int ordinal]
        {
            get
            {
                return ordinal < 0
                           ? null
                           : new FieldData(this.Columns[ordinal]);
            }
        }

        /// <summary>
        /// A deferred LINQ query that is re-run, creating new FieldData objects, on every
        /// enumeration.
        /// </summary>
        public IEnumerable<IFieldData> AllFields
        {
            get
            {
                return
                    this.Columns.Select(
                        col =>
                        new FieldData(col));
            }
        }

        /// <summary>
        /// Unlike AllFields, this leaves out transient columns.
        /// </summary>
        public IEnumerable<IFieldData> Fields
        {
            get
            {
                return
                    this.Columns
                        .Where(
                            col =>
                            !col.IsTransient)
                        .Select(col => new FieldData(col));
            }
        }

        public int AnzPrimaryKeySegm
        {
            get
            {
                return this.pkList.Count;
            }
        }

        /// <summary>
        /// An iterator, so it is read lazily and reflects pkList when enumerated.
        /// </summary>
        public IEnumerable<IFieldData> PrimaryKeyFields
        {
            get
            {
                for (short i = 0; i < this.pkList.Count; i++)
                {
                    yield return new FieldData(this.pkList[i]);
                }
            }
        }

        private IColumnMetadataCollection Columns
        {
            get
            {
                Guard.MemberNotNull(this.columns, nameof(this.columns));

                return this.columns;
            }
        }

        public bool HasGueltigkeit
        {
            get
            {
                return this.hasGueltigkeit;
            }
        }

        /// <summary>
        /// The Has* column flags are true once a position was recorded; the -1 default means
        /// absent.
        /// </summary>
        public bool HasKostSystemNr
        {
            get
            {
                return this.ordinalKostSystemNr >= 0;
            }
        }

        public bool HasMdtId
        {
            get
            {
                return this.ordinalMdtId >= 0;
            }
        }

        public bool HasVersion
        {
            get
            {
                return this.hasVersion;
            }
        }

        public bool HasWJ
        {
            get
            {
                return this.ordinalWJ >= 0;
            }
        }

        public bool HasWJId
        {
            get
            {
                return this.ordinalWJId >= 0;
            }
        }

        /// <summary>
        /// Always the inverse of IsKonsistenzRelevant.
        /// </summary>
        public bool IsStammdatum
        {
            get
            {
                return !this.isKonsistenzRelevant;
            }
        }

        public bool IsKonsistenzRelevant
        {
            get
            {
                return this.isKonsistenzRelevant;
            }
        }

        public bool StartupInfo
        {
            get
            {
                return this.startupInfo;
            }
        }

        public bool UseSTP4Writing
        {
            get;
            private set;
        }

        public bool WriteBulk
        {
            get
            {
                return this.writeBulk;
            }
        }

        /// <summary>
        /// The explicit interface indexers forward to the public ones.
        /// </summary>
        IFieldData ITableData.this[int ordinal]
        {
            get
            {
                return this[ordinal];
            }
        }

        IFieldData ITableData.this[string property]
        {
            get
            {
                return this[property];
            }
        }

        /// <summary>
        /// Set by SetDBObjectMetadata; -1 means the column was not found or was deliberately
        /// cleared.
        /// </summary>
        int ordinalMdtId = -1;
        int ordinalWJ = -1;
        int ordinalWJId = -1;
        int ordinalKostSystemNr = -1;
    }
}

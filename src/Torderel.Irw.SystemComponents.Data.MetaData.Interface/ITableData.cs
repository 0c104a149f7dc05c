using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Torderel.Framework.Data.DataObjects;

namespace Torderel.Irw.SystemComponents.Data.MetaData.Interface
{
    /// <summary>
    /// MetaData-Interface for Table-Class
    /// </summary>
    public interface ITableData
    {
        /// <summary>
        /// Name of table in IRW database (without database prefix).
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Name of table in IRW database (watch out it can be 13 chars for <c>FIXED</c> and 14 chars for <c>USER</c> tables).
        /// </summary>
        string TableName { get; }
        /// <summary>
        /// Name of table in IRW database without any prefix chars
        /// But if we have a fixed table XX_0010 the prefix char is in the returend string like _0010.
        /// </summary>
        string RawTableName { get; }
        /// <summary>
        /// Full name of table in (IRW) database (prefixed with project artifacts).
        /// </summary>
        string FullTableName { get; }
        /// <summary>
        /// Alias-Name - currently projectprefix+tablename.
        /// </summary>
        string AliasName { get; }
        /// <summary>
        /// FileId of table
        /// </summary>
        int FileId { get; }
        /// <summary>
        /// Type of Table
        /// </summary>
        TableTypes Type { get; }
        /// <summary>
        /// Has Mandant
        /// </summary>
        bool HasMdtId { get; }
        /// <summary>
        /// Has WJ
        /// </summary>
        bool HasWJ { get; }
        /// <summary>
        /// Has WJ_ID
        /// </summary>
        bool HasWJId { get; }
        /// <summary>
        /// Has KostSystemNr
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", MessageId = "Member")]
        bool HasKostSystemNr { get; }
        /// <summary>
        /// Has Gueltigkeit
        /// </summary>
        bool HasGueltigkeit { get; }
        /// <summary>
        /// Has Version
        /// </summary>
        bool HasVersion { get; }
        /// <summary>
        /// Whether it's a table-valued function
        /// </summary>
        bool IsTableValuedFunction { get; }

        /// <summary>
        /// Whether the table holds master data
        /// </summary>
        bool IsStammdatum { get; }
        /// <summary>
        /// Whether the table is relevant for consistency
        /// </summary>
        bool IsKonsistenzRelevant { get; }

        /// <summary>
        /// Access by ordinal position (column position, where itemArray-Position = ordinal-1)
        /// </summary>
        [IndexerName("Field")]
        IFieldData this[int ordinal] { get; }

        /// <summary>
        /// Access by Property-Name
        /// </summary>
        [IndexerName("Field")]
        IFieldData this[string property] { get; }

        /// <summary>
        /// flag could be set if a table is too large for insert straight into a stored procedure
        /// </summary>
        bool UseSTP4Writing { get;}

        /// <summary>
        /// anz segmente in primarykey
        /// </summary>
        int AnzPrimaryKeySegm { get; }

        /// <summary>
        /// Get all fields of this table
        /// (this included the transient fields)
        /// </summary>
        IEnumerable<IFieldData> AllFields { get; }
        /// <summary>
        /// Get all fields of this table
        /// </summary>
        IEnumerable<IFieldData> Fields { get; }
        /// <summary>
        /// Get all fields belonging to the primary key of this table.
        /// </summary>
        IEnumerable<IFieldData> PrimaryKeyFields { get; }

        /// <summary>
        /// Returns whether this table data is valid (e.g. whether the DBObjects are still available on Server).
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Setter for the MetaData property
        /// </summary>
        /// <param name="metaData"> new meta data </param>
        void SetDBObjectMetadata(IDbObjectMetadata metaData);

        /// <summary>
        /// The prefix of the project the table belongs to.
        /// </summary>
        string ProjectPrefix { get;  }

        /// <summary>
        /// If the Table can be used for write operations in conjunction with
        /// BulkInsert operations.
        /// </summary>
        bool WriteBulk { get; }
    }
}

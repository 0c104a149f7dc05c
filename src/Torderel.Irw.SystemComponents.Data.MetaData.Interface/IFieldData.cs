using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;

namespace Torderel.Irw.SystemComponents.Data.MetaData.Interface
{
    /// <summary>
    /// Interface for FieldData
    /// </summary>
    public interface IFieldData
    {
        /// <summary>
        /// Ordinal position of field inside its table.
        /// </summary>
        int Ordinal { get; }
        /// <summary>
        /// Name of field
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Name of property (in an object context) representing this field.
        /// Will be used as DataColumn-Name inside the DataObjects Framework.
        /// </summary>
        string PropertyName { get; }
        /// <summary>
        /// Dataelement-Key
        /// </summary>
        int DEId { get; }
        /// <summary>
        /// SystemType of field - used in DataObjectModell
        /// </summary>
        Type SystemType { get; }
        /// <summary>
        /// DBType of field - used for transfer to/from database
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", MessageId = "Member")]
        [SuppressMessage("Microsoft.Naming", "CA1705:LongAcronymsShouldBePascalCased", MessageId = "Member")]
        SqlDbType SQLDbType { get; }

        /// <summary>
        /// Type of field (Numeric/Character)
        /// </summary>
        FieldTypes Type { get; }
        /// <summary>
        /// Length of field (e.g. Character(10) is a field with length 10).
        /// </summary>
        int FieldLength { get; }
        /// <summary>
        /// Number of decimal points at right side (Numeric(*,n) is a field with n decimals.
        /// </summary>
        int NumericScale { get; }
        /// <summary>
        /// Wether the field is a segment of a primary key.
        /// </summary>
        bool IsKeyField { get; }
        /// <summary>
        /// Key number of this field - one table may have different primary keys (e.g. primary key and search keys).
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", MessageId = "Member")]
        int KeyNr { get; }
        /// <summary>
        /// If this is a segment of a primary key - at wich position a segment is in that key, if field is not key-field this is 0
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", MessageId = "Member")]
        int KeySegmentNr { get; }
        /// <summary>
        /// Whether the key segment is sorted ascending
        /// </summary>
        bool Ascending { get; }
        /// <summary>
        /// Whether field may be NULL
        /// </summary>
        bool IsNullable { get; }
        /// <summary>
        /// Whether the field is just used for client processing and does not exist on the server.
        /// </summary>
        bool IsTransient { get; }

        /// <summary>
        /// if no value is'nt set in a new constructionr this value will set into the column
        /// </summary>
        object DefaultValue { get; }

    }
}

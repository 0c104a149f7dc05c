/*
 * Presents one System.Data.DataColumn to the Crystal engine as an ADO field COM object. The cell
 * it reads comes from the row that its Recordset points at. Field keeps no row position of its
 * own: Value reads the recordset's m_CurrentRow on every call, so moving the recordset changes
 * what each of its fields returns. Only the getters of Name, DefinedSize, Type and Value return
 * data. Every other member calls Helper.ReportError, which traces and throws.
 */
using System;
using System.Runtime.InteropServices;
using interop.adodb.dll;

namespace Torderel.Irw.SystemComponents.Reports.Engines.Crystal
{
    /// <summary>
    /// Exposes a data column of the current recordset row as an ADO field.
    /// </summary>
    [ComVisible(true)]
    public class Field : interop.adodb.dll.Field, interop.adodb.dll.Field20, interop.adodb.dll._ADO
    {
        /// <summary>
        /// The owning recordset. Only its m_CurrentRow is read, and only when Value is read, so the
        /// field follows the cursor without being rebuilt.
        /// </summary>
        private Recordset m_RecordSet;
        /// <summary>
        /// Source column. It gives the name, size and type, and its Table holds the rows that Value
        /// reads.
        /// </summary>
        private System.Data.DataColumn m_Column;

        /// <summary>
        /// Neither argument is checked, so a null column or recordset fails only when a member
        /// first uses it.
        /// </summary>
        public Field(System.Data.DataColumn column, Recordset recordset)
        {
            m_Column = column;
            m_RecordSet = recordset;
        }

        #region Field Members

        public int ActualSize
        {
            get
            {
                // ReportError always throws, so the return after it is never reached and only
                // satisfies the compiler.
                Helper.ReportError();
                return 0;
            }
        }

        public void AppendChunk(object Data)
        {
            Helper.ReportError();
        }

        public int Attributes
        {
            get
            {
                Helper.ReportError();
                return 0;
            }
            set
            {
                Helper.ReportError();
            }
        }

        public object DataFormat
        {
            get
            {
                Helper.ReportError();
                return 0;
            }
            set
            {
                Helper.ReportError();
            }
        }

        public int DefinedSize
        {
            get
            {
                // DataColumn.MaxLength is -1 when no limit is set, so a column with a limit
                // reports that limit whatever its type. For example, MaxLength 50 returns 50.
                if (m_Column.MaxLength >= 0)
                {
                    return m_Column.MaxLength;
                }
                    
                // Matches on the type's full name. An Int32 column with no limit gives 4, Decimal
                // gives 8, an unlimited String gives 4096, and unlisted types such as Double or
                // Boolean give 0.
                switch (m_Column.DataType.ToString())
                {
                    case "System.UInt16":
                    case "System.Int16":
                        return 2;
                    case "System.UInt32":
                    case "System.Int32":
                        return 4;
                    case "System.UInt64":
                    case "System.Int64":
                    case "System.Decimal":
                        return 8;
                    case "System.Single":
                        return 4;
                    case "System.String":
                        return 4096;
                    case "System.DateTime":
                        return 8;
                    default:
                       return 0;
                }
            }
            set
            {
                Helper.ReportError();
            }
        }

        public object GetChunk(int Length)
        {
            Helper.ReportError();
            return 0;
        }

        public string Name
        {
            get { return m_Column.ColumnName; }
        }

        public byte NumericScale
        {
            get
            {
                Helper.ReportError();
                return 0;
            }
            set
            {
                Helper.ReportError();
            }
        }

        public object OriginalValue
        {
            get
            {
                Helper.ReportError();
                return 0;
            }
        }

        public byte Precision
        {
            get
            {
                Helper.ReportError();
                return 0;
            }
            set
            {
                Helper.ReportError();
            }
        }

        public interop.adodb.dll.Properties Properties
        {
            get 
            {
                Helper.ReportError();
                interop.adodb.dll.Properties properties = null;
                return properties;
            }
        }

        public int Status
        {
            get
            {
                Helper.ReportError();
                return 0;
            }
        }

        public interop.adodb.dll.DataTypeEnum Type
        {
            get
            {
                // Each unsigned type is reported as the signed ADO type of the same width. String
                // and every unlisted type fall back to adChar.
                switch (m_Column.DataType.ToString())
                {
                    case "System.UInt32":
                    case "System.Int32":
                        return DataTypeEnum.adInteger;
                    case "System.UInt16":
                    case "System.Int16":
                        return DataTypeEnum.adSmallInt;
                    case "System.UInt64":
                    case "System.Int64":
                        return DataTypeEnum.adBigInt;
                    case "System.String":
                        return DataTypeEnum.adChar;
                    case "System.Decimal":
                        return DataTypeEnum.adDecimal;
                    case "System.Single":
                        return DataTypeEnum.adSingle;
                    case "System.DateTime":
                        return DataTypeEnum.adDBTimeStamp;
                    default:
                        return DataTypeEnum.adChar;
                }
            }
            set
            {
                Helper.ReportError();
            }
        }

        public object UnderlyingValue
        {
            get
            {
                Helper.ReportError();
                return 0;
            }
        }

        public object Value
        {
            get
            {
                // Indexes the column's table by the recordset's current row. Rows[] throws when
                // m_CurrentRow is outside 0 to Count-1, for example before the first row or past
                // the last. A null cell comes back as DBNull.Value.
                return m_Column.Table.Rows[m_RecordSet.m_CurrentRow][m_Column];
            }
            set
            {
                // Values can only be read through this field; writing throws.
                Helper.ReportError();
            }
        }

        #endregion
    }
}

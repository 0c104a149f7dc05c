/*
 * Turns one column's metadata record into a field description. The column's SQL type name is
 * looked up in a shared static table to get its framework type and SqlDbType. Bit columns and
 * one-character char columns then get a narrower framework type. Ordinal, key, length and scale
 * properties read nullable metadata and use 0 when it is missing. DefaultValue parses the column's
 * SQL default text into a typed value: newid and getdate defaults are rebuilt on every read, and
 * other defaults are converted once and cached.
 */
using System;
using System.Data;
using System.Globalization;

using Torderel.Framework.Data.DataObjects;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.MetaData.Interface {
    /// <summary>
    ///     Implementierung der DatenFeldBeschreibung (DFB)
    /// </summary>
    internal class FieldData : IFieldData {
        private readonly IColumnMetadata colData;
        /// <summary>
        /// Set only in the constructor; SQLDbType, SystemType and Type all read from it.
        /// </summary>
        private readonly DataTypeInformation dtInfo;

        /// <summary>
        /// Cache for DefaultValue; null means either not yet computed or computed as null, so a
        /// null result is parsed again on every read.
        /// </summary>
        private object defaultValue;

        /// <summary>
        /// Construktor
        /// </summary>
        /// <param name="colData">holds metadate information about the column</param>
        public FieldData(IColumnMetadata colData) {
            this.colData = colData;
            // The lookup uses the column's SQL type name as the key, for example "decimal" or
            // "nvarchar(max)".
            this.dtInfo = (DataTypeInformation)MyDataTypeDictionary.Dictionary[colData.SqlType];
            switch (this.dtInfo.DatabaseType) {
                case SqlDbType.Bit:
                    this.dtInfo = new DataTypeInformation(System.Type.GetType("System.Boolean"), SqlDbType.Bit, false);
                    break;
                case SqlDbType.Char:
                    // FieldLength reads colData, which was assigned above, so this check must stay
                    // after that assignment; char(1) becomes System.Char, while char(10) stays
                    // System.String.
                    if (this.FieldLength == 1) {
                        this.dtInfo = new DataTypeInformation(System.Type.GetType("System.Char"), SqlDbType.Char, false);
                    }
                    break;
            }
        }

        #region IDataFieldBaseSpecification Members

        /// <summary>
        ///     get Name of DataField
        /// </summary>
        public string Name {
            get { return this.colData.ColumnName; }
        }

        /// <summary>
        ///     get Property Name
        /// </summary>
        public string PropertyName {
            // Falls back to the column name when no property name is set or it is empty.
            get { return string.IsNullOrEmpty(this.colData.PropertyName) ? this.colData.ColumnName : this.colData.PropertyName; }
        }

        /// <summary>
        ///     Ordinalposition des DataField im Objekt
        /// </summary>
        public int Ordinal {
            // FieldPosition counts from 1, so position 1 gives ordinal 0.
            get { return this.colData.FieldPosition - 1; }
        }

        /// <summary>
        /// Datenelement Id des zugehörigen Datenelement bzw. 0 wenn kein Datenelement zugewiesen ist.
        /// </summary>
        public int DEId {
            // A column with no data element gives 0.
            get { return this.colData.DatenelementId ?? 0; }
        }

        /// <summary>
        ///     get SQLDataType of DataField
        /// </summary>
        public SqlDbType SQLDbType {
            get { return this.dtInfo.DatabaseType; }
        }

        /// <summary>
        ///     get SystemType of DataField
        /// </summary>
        public Type SystemType {
            get { return this.dtInfo.FrameworkType; }
        }

        #endregion

        #region IDataFieldSizeSpecification Members

        /// <summary>
        ///     get Datatype of DataField
        /// </summary>
        public FieldTypes Type {
            // Only the table's numeric flag decides this; decimal gives Numeric, while datetime
            // and nvarchar give String.
            get { return this.dtInfo.IsNumeric ? FieldTypes.Numeric : FieldTypes.String; }
        }

        /// <summary>
        ///     get Scale of DataField
        /// </summary>
        public int NumericScale {
            get { return this.colData.NumericScale ?? 0; }
        }

        /// <summary>
        ///     Feldlänge
        /// </summary>
        public int FieldLength {
            get { return this.colData.CharLength ?? 0; }
        }

        #endregion

        #region IDataFieldKeySpecification Members

        /// <summary>
        ///     Prüft ob DataField Bestandteil des Schlüssel ist
        /// </summary>
        public bool IsKeyField {
            // A PKOrder that is null, zero or negative means the column is not a key; a PKOrder of
            // 2 makes it a key field.
            get { return this.colData.PKOrder.GetValueOrDefault() > 0 && this.colData.PKOrder != null; }
        }

        /// <summary>
        ///     Nummer des Schlüssel
        ///     Hier 0 weil keine alternativen Schlüssel (UniqueKey) verwendet werden.
        /// </summary>
        public int KeyNr {
            get { return 0; }
        }

        /// <summary>
        ///     Position des Datenfelds im Schlüssel
        /// </summary>
        public int KeySegmentNr {
            // Every key field reports its PKOrder as segment position.
            get { return !this.IsKeyField ? 0 : this.colData.PKOrder.GetValueOrDefault(); }
        }

        /// <summary>
        ///     Sortierfolge des Schlüssels (hier alle aufsteigend)
        /// </summary>
        public bool Ascending {
            // Key fields are always ascending; non-key fields report false.
            get { return !this.IsKeyField ? false : true; }
        }

        #endregion

        #region IDataField Members

        /// <summary>
        ///     Prüft ob NULL-Werte erlaubt sind.
        /// </summary>
        public bool IsNullable {
            get { return this.colData.IsNullable; }
        }

        /// <summary>
        ///     Prüft ob Datenfeld transient ist.
        /// </summary>
        public bool IsTransient {
            get { return this.colData.IsTransient; }
        }

        /// <summary>
        ///     get DefaultValue of DataField
        /// </summary>
        public object DefaultValue {
            get {
                if (!string.IsNullOrEmpty(this.colData.DefaultValue)) {
                    // Guid columns whose default calls newid get a new Guid on every read, and it
                    // is not cached.
                    if (this.SystemType == typeof(Guid) &&
                        this.colData.DefaultValue.IndexOf("newid", StringComparison.InvariantCultureIgnoreCase) >= 0) {
                        return Guid.NewGuid();
                    }

                    if (this.SystemType == typeof(Guid) &&
                        this.colData.DefaultValue.IndexOf("00000000-0000-0000-0000-000000000000", StringComparison.InvariantCultureIgnoreCase) >= 0) {
                        return Guid.Empty;
                    }

                    if (this.SystemType == typeof(DateTime) &&
                        this.colData.DefaultValue.IndexOf("getdate", StringComparison.InvariantCultureIgnoreCase) >= 0) {
                        // A getdate default gives today's local date at midnight on every read,
                        // and it is not cached either.
                        DateTime now = DateTime.Now;
                        return now.Date;
                    }

                    if (null == this.defaultValue) {
                        // SQL quotes are stripped, so a default text of 'abc' becomes abc before
                        // any parsing.
                        string defVal = this.colData.DefaultValue.Replace("'", string.Empty);
                        // A long default with a trailing dot, such as "5.", is cut to "5" and goes
                        // straight to the general conversion below, skipping the NULL, byte, bool
                        // and date checks.
                        if (this.SystemType == typeof(long) && defVal.EndsWith(".")) {
                            defVal = defVal.Substring(0, defVal.Length - 1);
                        }
                        else {
                            // The literal NULL in any letter case gives a null default.
                            if (defVal.Equals("NULL", StringComparison.CurrentCultureIgnoreCase)) {
                                this.defaultValue = null;
                                return this.defaultValue;
                            }

                            Byte tmpByte;
                            // A four-character hex literal such as 0x1F is parsed as the byte 31
                            // and returned as a Byte value.
                            if (this.SystemType == typeof(byte[]) &&
                                defVal.Length == 4 && defVal.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase) &&
                                Byte.TryParse(defVal.Substring(2, 2), NumberStyles.AllowHexSpecifier, CultureInfo.CurrentCulture, out tmpByte)) {
                                this.defaultValue = tmpByte;
                                return this.defaultValue;
                            }

                            int tmpInt;
                            // Integer text for a bool column gives false for "0" and true for any
                            // other integer, such as "1" or "-1".
                            if (this.SystemType == typeof(bool) && int.TryParse(defVal, out tmpInt)) {
                                this.defaultValue = (tmpInt == 0) ? false : true;
                                return this.defaultValue;
                            }

                            if (this.SystemType == typeof(DateTime) && int.TryParse(defVal, out tmpInt)) {
                                // Integer text for a DateTime column counts days from
                                // DateTimeHelper.BlankDate; "3" gives BlankDate plus three days.
                                this.defaultValue = DateTimeHelper.BlankDate.AddDays(tmpInt);
                                return this.defaultValue;
                            }
                        }

                        try {
                            // Uses the invariant culture, so "1.5" converts to 1.5 whatever the
                            // current culture is; only FormatException is handled here, and any
                            // other conversion exception reaches the caller.
                            this.defaultValue = Convert.ChangeType(defVal, this.SystemType, CultureInfo.InvariantCulture);
                        }
                        catch (FormatException) {
                            if (this.SystemType == typeof(DateTime)) {
                                // Unparseable DateTime defaults fall back to BlankDate; every
                                // other type falls back to null.
                                this.defaultValue = DateTimeHelper.BlankDate;
                            } else {
                                this.defaultValue = null;
                            }
                        }
                    }
                }

                // An empty or missing default text skips all parsing and returns the cached value,
                // which is null unless an earlier read set it.
                return this.defaultValue;
            }
        }

        #endregion

        /// <summary>
        /// Holds the mapping from SQL type names to type information in a single shared instance,
        /// which every FieldData uses in its constructor.
        /// </summary>
        private class MyDataTypeDictionary : ThreadSafeDictionary<DataTypeInformation> {
            /// <summary>
            /// DataTypeDictionary uses Singleton Pattern to ensure true Singleton behavior allow thread safe access.
            /// </summary>
            /// <seealso cref="http://msdn.microsoft.com/en-us/library/ff650316.aspx"/>
            public static MyDataTypeDictionary Dictionary {
                get { return MyDataTypeDictionary._Dictionary; }
            }

            /// <summary>
            /// Each entry maps one SQL type name to a framework type and SqlDbType; the (max)
            /// spellings need entries of their own because the lookup key is the full type name
            /// text.
            /// </summary>
            protected MyDataTypeDictionary() {
                this.Add("bigint", new DataTypeInformation(System.Type.GetType("System.Int64"), SqlDbType.BigInt, true));
                this.Add("binary", new DataTypeInformation(System.Type.GetType("System.Byte[]"), SqlDbType.Binary, false));
                this.Add("bit", new DataTypeInformation(System.Type.GetType("System.Boolean"), SqlDbType.Bit, false));
                this.Add("char", new DataTypeInformation(System.Type.GetType("System.String"), SqlDbType.Char, false));
                this.Add("datetime", new DataTypeInformation(System.Type.GetType("System.DateTime"), SqlDbType.DateTime, false));
                this.Add("decimal", new DataTypeInformation(System.Type.GetType("System.Decimal"), SqlDbType.Decimal, true));
                this.Add("float", new DataTypeInformation(System.Type.GetType("System.Double"), SqlDbType.Float, true));
                this.Add("image", new DataTypeInformation(typeof(byte[]), SqlDbType.Image, false));
                this.Add("int", new DataTypeInformation(System.Type.GetType("System.Int32"), SqlDbType.Int, true));
                this.Add("money", new DataTypeInformation(System.Type.GetType("System.Decimal"), SqlDbType.Money, true));
                this.Add("nchar", new DataTypeInformation(System.Type.GetType("System.String"), SqlDbType.NChar, false));
                this.Add("ntext", new DataTypeInformation(System.Type.GetType("System.String"), SqlDbType.NText, false));
                this.Add("numeric", new DataTypeInformation(System.Type.GetType("System.Decimal"), SqlDbType.Decimal, true));
                this.Add("nvarchar", new DataTypeInformation(System.Type.GetType("System.String"), SqlDbType.NVarChar, false));
                this.Add("real", new DataTypeInformation(System.Type.GetType("System.Double"), SqlDbType.Real, true));
                this.Add("smalldatetime", new DataTypeInformation(System.Type.GetType("System.DateTime"), SqlDbType.SmallDateTime, false));
                this.Add("smallint", new DataTypeInformation(System.Type.GetType("System.Int16"), SqlDbType.SmallInt, true));
                this.Add("smallmoney", new DataTypeInformation(System.Type.GetType("System.Decimal"), SqlDbType.SmallMoney, true));
                this.Add("sql_variant", new DataTypeInformation(System.Type.GetType("System.Object"), SqlDbType.Variant, false));
                this.Add("sysname", new DataTypeInformation(System.Type.GetType("System.String"), SqlDbType.NText, false));
                this.Add("text", new DataTypeInformation(System.Type.GetType("System.String"), SqlDbType.Text, false));
                this.Add("timestamp", new DataTypeInformation(System.Type.GetType("System.Byte[]"), SqlDbType.Timestamp, false));
                this.Add("tinyint", new DataTypeInformation(System.Type.GetType("System.Byte"), SqlDbType.TinyInt, false));
                this.Add("uniqueidentifier", new DataTypeInformation(System.Type.GetType("System.Guid"), SqlDbType.UniqueIdentifier, false));
                this.Add("varbinary", new DataTypeInformation(System.Type.GetType("System.Byte[]"), SqlDbType.VarBinary, false));
                this.Add("varbinary(max)", new DataTypeInformation(System.Type.GetType("System.Byte[]"), SqlDbType.VarBinary, false));
                this.Add("varchar", new DataTypeInformation(System.Type.GetType("System.String"), SqlDbType.VarChar, false));
                this.Add("varchar(max)", new DataTypeInformation(System.Type.GetType("System.String"), SqlDbType.VarChar, false));
                this.Add("nvarchar(max)", new DataTypeInformation(System.Type.GetType("System.String"), SqlDbType.NVarChar, false));
                this.Add("xml", new DataTypeInformation(System.Type.GetType("System.String"), SqlDbType.Xml, false));
                // A column with an empty type name maps to Object and Variant.
                this.Add(string.Empty, new DataTypeInformation(System.Type.GetType("System.Object"), SqlDbType.Variant, false));
            }

            private void Add(string key, DataTypeInformation value) {
                this.TryAdd(key, value);
            }

            /// <summary>
            /// The static field initializer builds the only instance the first time the class is
            /// used, and the runtime runs type initialization only once, even across threads.
            /// </summary>
            private static readonly MyDataTypeDictionary _Dictionary = new MyDataTypeDictionary();
        }
    }
}

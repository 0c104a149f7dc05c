/*
 * Exposes one column of a RecordsetDataObject through the ADO Field interfaces so that the Crystal
 * engine can read report data from ordinary .NET objects. Each instance pairs a PropertyDescriptor
 * with a variant code in m_Typ: 1, 2, 3 and 4 describe extra columns derived from the property,
 * and any other code describes the property itself. Name, Type and DefinedSize compute column
 * metadata from that code and from the property's CLR type. Value passes the descriptor and the
 * code to the owning recordset. Most other Field members call Helper.ReportError and return 0 or
 * null.
 */
using System;
using adodb = interop.adodb.dll;
using System.ComponentModel;
using Torderel.Framework.Dataelements;

namespace Torderel.Irw.SystemComponents.Reports.Engines.Crystal
{
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class FieldDataObject : adodb.Field, adodb.Field20, adodb._ADO
    {
        #region Attribute
        /// <summary>
        /// Owning recordset; used only by the Value getter to fetch the current content.
        /// </summary>
        private RecordsetDataObject m_RecordSet;

        private PropertyDescriptor m_PropDesc;
        /// <summary>
        /// Variant code chosen by the creator; it drives the switches in DefinedSize, Name and
        /// Type, and these three must agree on each code.
        /// </summary>
        private int m_Typ;
        /// <summary>
        /// Column number; read only when m_Typ is 4, to build the column name.
        /// </summary>
        private int m_FeldNr;
        #endregion

        /// <summary>
        /// Konstruktor
        /// </summary>
        public FieldDataObject(PropertyDescriptor propDesc, int ityp, int iFeldNr, RecordsetDataObject recordset)
        {
            m_Typ = ityp;
            m_FeldNr = iFeldNr;
            m_PropDesc = propDesc;
            m_RecordSet = recordset;
        }

        #region Field Members

        public int ActualSize
        {
            get { Helper.ReportError(); return 0; }
        }

        public void AppendChunk(object Data)
        {
            Helper.ReportError();
        }

        public int Attributes
        {
            get
            {
                Helper.ReportError(); return 0;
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
                // Width per variant: 2 returns 4, matching adInteger in Type; 3 returns 99 and 4
                // returns 256, both declared as adChar.
                switch (m_Typ)
                {
                    // Format column. The width depends on the data element assigned to the
                    // property, so a missing DefaultDataelementManager raises an exception here
                    // rather than returning a guessed width.
                    case 1:
                        if (DataelementValueTypeConverter.DefaultDataelementManager == null)
                            throw new Exception("AdoCrystalDataObjectList_DefinedSize_Der DefaultDataelementManager ist null");

                        // No instance is passed, only the descriptor, so the width stays the same
                        // for every row.
                        IDataelement dataElement = DataelementValueTypeConverter.DefaultDataelementManager.GetAssignedDataelement((object)null, m_PropDesc);
                        // Without an assigned element, a default width of 100 is used.
                        if (dataElement == null)
                            return 100;

                        if (dataElement.DataelementType == DataelementTypes.Text)
                            return 200;

                        // The Common extension text is treated as empty when absent, so the length
                        // tests below need no null checks.
                        string sCommon = dataElement[CommonExtensionNodeNames.Common] ?? string.Empty;

                        int size = dataElement.BusinessLength.CharactersBeforePeriod;
                        // If the Common text is longer than the integer digits, it sets the width.
                        // For example, a text of length 12 with 10 digits gives 13.
                        if (sCommon.Length > size)
                            return sCommon.Length + 1;

                        int numeric = dataElement.BusinessLength.CharactersBehindPeriod ?? 0;

                        // Worked example with 10 digits before the period: 2 decimals give 10 + 2
                        // + 5 = 17; no decimals with a Common text of length 3 give 10 + 4 = 14;
                        // no decimals and no text give 10.
                        if (numeric > 0)
                            size += numeric + 5;
                        else if (sCommon.Length > 0)
                            size += 4;

                        return size;
                    case 2:
                        return 4;
                    case 3:
                        return 99;
                    case 4:
                        return 256;
                    default:
                        // Plain property column: the width follows the CLR type name. Binary,
                        // image, object and unknown types report 0.
                        switch (m_PropDesc.PropertyType.FullName)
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
                                return 100;
                            case "System.DateTime":
                                return 8;
                            case "System.Guid":
                                return 16;
                            case "System.Boolean":
                                return 1;
                            case "System.Byte[]":
                            case "System.Drawing.Image":
                            case "System.Object":
                                return 0;
                            default:
                                return 0;
                        }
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
            get
            {
                // The suffix keeps each derived column apart from the plain column of the same
                // property. For example, a property Betrag yields Betrag_Format, Betrag_DEID and
                // Betrag_DisplayName.
                switch (m_Typ)
                {
                    case 1:
                        return m_PropDesc.Name + "_Format";
                    case 2:
                        return m_PropDesc.Name + "_DEID";
                    case 3:
                        return m_PropDesc.Name + "_DisplayName";
                    case 4:
                        // Variant 4 ignores the property name. For example, m_FeldNr 3 gives
                        // "Col3_Format_Col".
                        return "Col" + m_FeldNr.ToString() + "_Format_Col";

                    default:
                        return m_PropDesc.Name;
                }
            }
        }

        public byte NumericScale
        {
            get
            {
                Helper.ReportError(); return 0;
            }
            set
            {
                Helper.ReportError();
            }
        }

        public object OriginalValue
        {
            get { Helper.ReportError(); return 0; }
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

        public adodb.Properties Properties
        {
            get { Helper.ReportError(); return null; }
        }

        public int Status
        {
            get { Helper.ReportError(); return 0; }
        }

        /// <summary>
        /// Liefert den ADO-Recordset-Feldtyp des DataObject
        /// </summary>
        public adodb.DataTypeEnum Type
        {
            get
            {
                // Variants 1, 3 and 4 carry text, so they report adChar; variant 2 carries an
                // integer.
                switch (m_Typ)
                {
                    case 1:
                    case 4:
                        return adodb.DataTypeEnum.adChar;
                    case 2:
                        return adodb.DataTypeEnum.adInteger;
                    case 3:
                        return adodb.DataTypeEnum.adChar;
                    default:
                        // Unsigned types map to the signed ADO type of the same width, for example
                        // UInt32 to adInteger. Any type not listed falls back to adChar.
                        switch (m_PropDesc.PropertyType.FullName)
                        {
                            case "System.UInt32":
                            case "System.Int32":
                                return adodb.DataTypeEnum.adInteger;
                            case "System.UInt16":
                            case "System.Int16":
                                return adodb.DataTypeEnum.adSmallInt;
                            case "System.UInt64":
                            case "System.Int64":
                                return adodb.DataTypeEnum.adBigInt;
                            case "System.String":
                                return adodb.DataTypeEnum.adChar;
                            case "System.Decimal":
                                return adodb.DataTypeEnum.adDecimal;
                            case "System.Single":
                                return adodb.DataTypeEnum.adSingle;
                            case "System.DateTime":
                                return adodb.DataTypeEnum.adDBTimeStamp;
                            case "System.Guid":
                                return adodb.DataTypeEnum.adGUID;
                            case "System.Boolean":
                                return adodb.DataTypeEnum.adBoolean;
                            case "System.Byte[]":
                            case "System.Drawing.Image":
                            case "System.Object":
                                // Binary, image and object properties are declared as long binary
                                // data.
                                return adodb.DataTypeEnum.adLongVarBinary;
                            default:
                                return adodb.DataTypeEnum.adChar;
                        }
                }
            }
            set
            {
                Helper.ReportError();
            }
        }

        public object UnderlyingValue
        {
            get { Helper.ReportError(); return 0; }
        }

        public object Value
        {
            get
            {
                // m_Typ is passed along so the recordset can return the matching derived value,
                // such as the format or the display name, instead of the raw property value.
                return m_RecordSet.GetValue(m_PropDesc, m_Typ);
            }
            set
            {
                // Writing is not supported; it only calls Helper.ReportError.
                Helper.ReportError();
            }
        }
        #endregion

    }
}

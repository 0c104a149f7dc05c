/*
 * Holds one account-sheet booking-date row and orders rows that belong to the same account. A row
 * is built either from a data reader using fixed column ordinals or from a base object using
 * property names. PropertiesInt gives the reader column positions and Properties the matching
 * names, and NameFromIndex maps a position to its name. Compare puts a higher EB indicator first
 * and, among equal indicators, the earlier booking date first; it rejects items from different
 * accounts.
 */
using System;
using System.Data;
using System.Globalization;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.Business
{
    /// <summary>
    /// Booking date entry of an account sheet as used by the histogram
    /// </summary>
    internal class HistogrammKontoblattBelegdatum
    {
        public HistogrammKontoblattBelegdatum()
        {
        }

        /// <summary>
        /// Columns are read by the ordinals in PropertiesInt, so the query must return them in that
        /// order: MdtId at 0 through RowNumber at 5. The typed getters require matching column
        /// types, and EbKennzeichen must be a 16-bit integer.
        /// </summary>
        public HistogrammKontoblattBelegdatum(IDataReader reader)
            : this()
        {
            this.Belegdatum = reader.GetDateTime(PropertiesInt.Belegdatum);
            this.EbKennzeichen = reader.GetInt16(PropertiesInt.EbKennzeichen);
            this.Kontonummer = reader.GetInt32(PropertiesInt.Kontonummer);
            this.MdtId = reader.GetInt32(PropertiesInt.MdtId);
            this.RowNumber = reader.GetInt32(PropertiesInt.RowNumber);
            this.WJ = reader.GetInt32(PropertiesInt.WJ);
        }

        /// <summary>
        /// The unboxing casts need exact types; for example, an EBKennzeichen stored as int would
        /// throw InvalidCastException. RowNumber is not read here and stays 0.
        /// </summary>
        private HistogrammKontoblattBelegdatum(IBaseObject baseObject)
            : this()
        {
            this.Belegdatum = (DateTime)baseObject[Properties.Belegdatum];
            this.EbKennzeichen = (short)baseObject[Properties.EbKennzeichen];
            this.Kontonummer = (int)baseObject[Properties.Kontonummer];
            this.MdtId = (int)baseObject[Properties.MdtId];
            this.WJ = (int)baseObject[Properties.WJ];
        }

        public int MdtId { get; set; }

        public int WJ { get; set; }

        public int Kontonummer { get; set; }

        public short EbKennzeichen { get; set; }

        public DateTime Belegdatum { get; set; }

        public int RowNumber { get; set; }

        /// <summary>
        /// Returns the property name for a property index
        /// </summary>
        /// <param name="propertyIndex">index of the property</param>
        /// <returns>the name of the property or null</returns>
        public static string NameFromIndex(int propertyIndex)
        {
            // An ordinal with no matching property, such as 6 or -1, returns null.
            switch (propertyIndex)
            {
                case PropertiesInt.MdtId:
                    return Properties.MdtId;
                case PropertiesInt.WJ:
                    return Properties.WJ;
                case PropertiesInt.Kontonummer:
                    return Properties.Kontonummer;
                case PropertiesInt.EbKennzeichen:
                    return Properties.EbKennzeichen;
                case PropertiesInt.Belegdatum:
                    return Properties.Belegdatum;
                case PropertiesInt.RowNumber:
                    return Properties.RowNumber;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Wraps the base object in a temporary entry so both overloads compare the same fields;
        /// RowNumber plays no part in the comparison.
        /// </summary>
        internal static short Compare(HistogrammKontoblattBelegdatum item1, IBaseObject item2)
        {
            HistogrammKontoblattBelegdatum other = new HistogrammKontoblattBelegdatum(item2);
            return Compare(item1, other);
        }

        /// <summary>
        /// Compares two entries of the same account: higher EB indicator first, then by booking date
        /// </summary>
        internal static short Compare(HistogrammKontoblattBelegdatum item1, HistogrammKontoblattBelegdatum item2)
        {
            // Different account numbers are rejected through Guard, with both numbers formatted
            // with the invariant culture in the message.
            if (item1.Kontonummer != item2.Kontonummer)
            {
                Guard.ArgumentMatchesCondition(item1.Kontonummer == item2.Kontonummer,
                    "Kontonummer " + item1.Kontonummer.ToString(NumberFormatInfo.InvariantInfo)
                    + " differs from " + item2.Kontonummer.ToString(NumberFormatInfo.InvariantInfo)
                    + ". Items are not comparable");
            }

            short result;
            // The EB indicator is compared in reverse: item1 with 1 against item2 with 0 gives -1,
            // so item1 sorts first. When the indicators are equal, the earlier booking date gives
            // -1.
            if (item1.EbKennzeichen > item2.EbKennzeichen)
            {
                result = -1;
            }
            else if (item1.EbKennzeichen < item2.EbKennzeichen)
            {
                result = 1;
            }
            else if (item1.Belegdatum > item2.Belegdatum)
            {
                result = 1;
            }
            else if (item1.Belegdatum < item2.Belegdatum)
            {
                result = -1;
            }
            else
            {
                result = 0;
            }
            return result;
        }

        public struct Properties
        {
            public const string MdtId = "MdtId";
            public const string WJ = "WJ";
            public const string Kontonummer = "Kontonummer";
            /// <summary>
            /// The name used for property lookup is "EBKennzeichen".
            /// </summary>
            public const string EbKennzeichen = "EBKennzeichen";
            public const string Belegdatum = "Belegdatum";
            public const string RowNumber = "RowNumber";
        }

        public struct PropertiesInt
        {
            public const int MdtId = 0;
            public const int WJ = 1;
            public const int Kontonummer = 2;
            public const int EbKennzeichen = 3;
            public const int Belegdatum = 4;
            public const int RowNumber = 5;
            /// <summary>
            /// Max is the highest ordinal, 5, not the column count of 6.
            /// </summary>
            public const int Max = 5;
        }
    }
}

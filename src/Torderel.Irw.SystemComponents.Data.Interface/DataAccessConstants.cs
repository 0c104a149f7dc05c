/*
 * Holds shared column names and limits for data access. These are technical column names, validity
 * and account range column names, a maximum validity value, the maximum deletion version in string
 * and int form, and collation names. IsTechnicalDatabaseField compares a name against seven of the
 * column constants.
 */
namespace Torderel.Irw.SystemComponents.Data.Interface
{
    public static class DataAccessConstants
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public enum ParameterValue
        {
            FilledByDataAccess
        }

        public const string IrwOwner = "Torderel";

        public const string Bmid = "BmId";
        public const string Wbid = "WbId";
        public const string Mdtid = "MdtId";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", MessageId = "Member")]
        public const string WjBegin = "WJ";

        public const string WjId = "WjId";
        public const string InsVersion = "InsVersion";
        public const string DelVersion = "DelVersion";
        public const string KostSystem = "KostSystemNr";
        public const string LastModifiedVersion = "LastModifiedVersion";

        public const string TransactionNumber = "TransactionNumber";

        /// <summary>
        /// Uses string ==, an ordinal, case-sensitive comparison, so "InsVersion" gives true,
        /// "insversion" and null give false, and WjId, LastModifiedVersion and TransactionNumber
        /// also give false because they are not in the set.
        /// </summary>
        public static bool IsTechnicalDatabaseField(string fieldToCheck)
        {
            var result = false;

            if (fieldToCheck == DelVersion || fieldToCheck == InsVersion || fieldToCheck == Mdtid ||
                fieldToCheck == WjBegin || fieldToCheck == KostSystem ||
                fieldToCheck == Wbid || fieldToCheck == Bmid)
            {
                result = true;
            }

            return result;
        }


        public const string DatumVon = "DatumVon";
        public const string DatumBis = "DatumBis";
        public const int GueltigkeitsZeitraumBisMax = 99991231;

        public const string KontoVon = "KontoVon";
        public const string KontoBis = "KontoBis";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
        public static string MaxDelVersion = int.MaxValue.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
        public static int MaxDelVersionValue = int.MaxValue;

        public const string Latin1GeneralCollation = "Latin1_General_CI_AS"; // old style from MSSQL 2005 and earlier
        public const string GermanPhonebookCollation = "German_PhoneBook_CI_AS";
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Member")]
        public const string textNotImplemented = "Serious internal error: n.i.";
    }
}

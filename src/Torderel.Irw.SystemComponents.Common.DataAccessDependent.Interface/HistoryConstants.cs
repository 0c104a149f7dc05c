/*
 * Names the validity-start and validity-end columns and gives integer bounds for their values.
 */
namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public static class HistoryConstants
    {
        public const string FieldNameValidFrom = "DatumVon";
        public const string FieldNameValidTo = "DatumBis";
        public const int ValidFromMinValue = 19000101;
        public const int ValidToMaxValue = 99991231;
    }
}

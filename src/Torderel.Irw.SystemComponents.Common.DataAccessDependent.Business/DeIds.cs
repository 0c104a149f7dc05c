namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    /// <summary>
    /// Numbers of the data elements whose values get a value converter
    /// (see <see cref="ValueConverterHandler"/>); the numbers are those of the generated data element
    /// constants (GlobalShares.DatenelementConstants: DeConst10009Belegnrext, DeConst10012Buchtext60,
    /// DeConst01277Koststnr, DeConst10015Kostenstellennr).
    /// </summary>
    internal enum DeIds
    {
        /// <summary>Document field 1 (the external document number).</summary>
        BelegFeld1 = 10009,

        /// <summary>Booking text (60 characters).</summary>
        Buchtext = 10012,

        /// <summary>Original cost centre number.</summary>
        UrKostenstelle = 1277,

        /// <summary>Primary cost centre number.</summary>
        PrimaerKostenstelle = 10015,
    }

    /// <summary>
    /// Numbers of the business data elements whose filter fields are made specially
    /// (see FilterContextService.CreateSpecialFilterField).
    /// </summary>
    internal enum FilterFieldBusinessDeId
    {
        /// <summary>The batch id (Stapel.StapelID); the same number picks the batch id portionizer.</summary>
        StapelId = 10001,
    }

    /// <summary>
    /// Numbers of the general data elements of the project inventory whose fields get a special
    /// filter field (see FilterContextService.CreateSpecialFilterField).
    /// </summary>
    internal enum StandardDeIds
    {
        /// <summary>
        /// Date and time: the element the data model gives every datetime column (the generated
        /// TmVerwaltungSmart carries it on Erstellung, Bearbeitet and Uebermittelt, and on nothing else).
        /// </summary>
        Datetime = 503,
    }
}

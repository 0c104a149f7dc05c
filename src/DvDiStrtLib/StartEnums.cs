namespace DvDiStrtLib
{
    /// <summary>
    /// Result codes of the direct-start interface's get and set calls (the short results and the
    /// psDefined parameters).
    /// </summary>
    public enum ReturnValues
    {
        /// <summary>The call failed or the value is not known.</summary>
        ReturnError = -1,

        /// <summary>The call succeeded; the value is defined.</summary>
        ReturnOk = 1
    }

    /// <summary>
    /// Ids of the start variables (the OB data) a client hands to the direct-start server; the same
    /// ids as the data ids in ProgramLinkConstants. Each value lives in the map of its type (string,
    /// long or short), so one id may be used for more than one type.
    /// </summary>
    public enum StartVariables
    {
        /// <summary>Year as short (Veranlagungsjahr).</summary>
        StartWj = 22,

        /// <summary>Four-digit year as long (Veranlagungsjahr).</summary>
        StartJahr4 = 22,

        /// <summary>Order number (Auftragsnummer).</summary>
        StartAuftrId = 23,

        /// <summary>Client number (Mandantennummer).</summary>
        StartMandantNr = 27,

        /// <summary>Internal client id (MandantenId).</summary>
        StartMdtId = 30,

        /// <summary>Consultant number (Beraternummer).</summary>
        StartBeraterNr = 38,

        /// <summary>Data path of the client's database.</summary>
        StartDatapath = 56,

        /// <summary>Action the server is to run.</summary>
        StartActionId = 69
    }
}

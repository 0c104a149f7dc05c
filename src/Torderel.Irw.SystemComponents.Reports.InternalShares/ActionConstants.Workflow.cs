namespace Torderel.Irw.SystemComponents.Reports.InternalShares
{
	/// <summary>Konstanten zur Typisierung der Aktionen, die von der Basis ausgelöst werden.</summary>
	internal static class ActionConstants
	{
	    /// <summary>
	    /// Unlike the other action IDs, this one includes the Selection segment, so keep the full
	    /// string as it stands.
	    /// </summary>
	    internal const string SwitchDocType = "Torderel.Irw.Common.Report.Selection.SwitchDocType";
		internal const string GoBack = "Torderel.Irw.Common.Report.GoBack";
        /// <summary>Schliesst einen geöffneten Ausgabekorb.</summary>
        internal const string CloseAusgabekorb = "Torderel.Irw.Common.Report.CloseAusgabekorb";
	}
}

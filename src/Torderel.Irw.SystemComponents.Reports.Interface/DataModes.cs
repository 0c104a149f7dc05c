namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System;

	/// <summary>
	/// Steuerung wie Daten geholt werden sollen
	/// siehe auch Erläuterung im DataModeParameter
	/// </summary>
    [Flags]
    public enum DataModes : int
	{
        /// <summary>
        /// None and NoData both have the value 0: no data is fetched.
        /// </summary>
        None = 0,
        NoData = 0,
		/// <summary>
		/// erstmaliges Holen der Daten
		/// </summary>
        Fetch = 1,

		/// <summary>
		///  Bei erneutem Holen der Daten, die schon frisch sein müßten
        ///  wird kein UpToDate durchgeführt
		/// </summary>
        Refresh = 2,

		///<summary>
		///soll es direkt ausgegeben werden? 
		///z.B. beim ChangePrinter muss nur Seiteneinrichtung geholt werden, 
		///sonst nichts implizieren: _refreshParents = false; Refresh = false;
		///</summary> 
        PrintNow	= 4,

		/// <summary> 
		///  Summen Block einmal aktualisieren: 
		///  Auch der ursprüngliche bei einem SummenBlock
		///  (Benötigt für z.B. den Zugriff auf die Variablen RPx_UST, SP_UST)
        ///  
		///  es soll also der Requesting Parent (Summenblock beim Summenbild) aktualisiert werden
		///  (nicht (!) refreshen der Daten), soll er mit refresht werden so nimmt man Refresh
		///  daraus resultiert der vorher gekannte RequestandDramaParent
        ///  Beim normalen Print Now Report (ohne Summenblock) ist er auch mit dabei
		/// </summary>
        	ParentPWI = 8,


		/// <summary>
		///  
		///  Nochmal einen Parent weiter nach oben, bei Ausführung im PreorderWalk
		///  benötigt, allerdings wird das nur beim Aktualisieren benötigt (?),
		///  Ausführung im Postorderwalk nicht (?)
		/// </summary>
        	ParentPWIParent = 16,

        #region Names the callers use for the values above
        /// <summary>
        /// The print-now work item starts with this mode: print now.
        /// </summary>
        Print = PrintNow,
        /// <summary>
        /// A job whose data mode is not known yet: no data is fetched.
        /// </summary>
        Unknown = None,
        /// <summary>
        /// Normal fetch of the real data (the diagnostics window's default).
        /// </summary>
        Normal = Fetch,
        ProductionData = Fetch,
        /// <summary>
        /// Default of a report component: it takes part whenever the report's data is fetched,
        /// refreshed or printed.
        /// </summary>
        DataWithReport = Fetch | Refresh | PrintNow,
        #endregion

        #region Bits of their own
        /// <summary>
        /// The report is shown without data.
        /// </summary>
        Empty = 32,
        /// <summary>
        /// Component bits: create the component under this work item or its parent instead of
        /// the top-level one. They never select a component by themselves.
        /// </summary>
        ThisWI = 64,
        ParentWI = 128,
        Preview = 256,
        /// <summary>
        /// Data sources of the diagnostics and test runs instead of the real data.
        /// </summary>
        Copy = 512,
        Variable = 1024,
        Variant = 2048,
        Night = 4096,
        DataModeTest = 8192
        #endregion
	}
}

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
        	ParentPWIParent = 16 
	}
}

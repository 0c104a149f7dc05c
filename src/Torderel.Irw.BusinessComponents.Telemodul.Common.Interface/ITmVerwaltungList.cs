using System;
using System.Collections.Generic;

namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
    #region Interface ITmVerwaltungList

    /// <summary>
    /// Interface für ein ITmVerwaltung-ObjectList-Objekt
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("Cockpit", "")]
    public interface ITmVerwaltungList : Torderel.Irw.Kernel.IExtendedMappedDataObjectList<ITmVerwaltung>, IList<ITmVerwaltung>
    {
	    #region Methods

		/// <summary>
		/// Erstellt ein neues ITmVerwaltung-Objekt auf der Liste und gibt uns zurück
		/// </summary>
		ITmVerwaltung NewTmVerwaltung();

		/// <summary>
		/// Liefert eine tiefe Kopie des vorliegenden Objektes
		/// </summary>
		ITmVerwaltungList Clone();

		/// <summary>
		/// Liefert eine kopierte Version des vorliegenden Objektes
		/// die Kopie steht unabhängig im Speicher
		/// </summary>
		ITmVerwaltungList Copy();

		/// <summary>
		/// Vergleicht die Werte der IBaseObject-Instanz mit den Werten einer anderen IBaseObject-Instanz (Deep Equals)
		/// </summary>
		bool Equals(ITmVerwaltungList obj);

		#endregion
    }

    #endregion
}

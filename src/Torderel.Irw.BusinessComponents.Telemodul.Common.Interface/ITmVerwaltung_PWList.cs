using System;
using System.Collections.Generic;

namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
    #region Interface ITmVerwaltung_PWList

    /// <summary>
    /// Interface für ein ITmVerwaltung_PW-ObjectList-Objekt
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("Cockpit", "")]
    public interface ITmVerwaltung_PWList : Torderel.Irw.Kernel.IExtendedMappedDataObjectList<ITmVerwaltung_PW>, IList<ITmVerwaltung_PW>
    {
	    #region Methods

		/// <summary>
		/// Erstellt ein neues ITmVerwaltung_PW-Objekt auf der Liste und gibt uns zurück
		/// </summary>
		ITmVerwaltung_PW NewTmVerwaltung_PW();

		/// <summary>
		/// Liefert eine tiefe Kopie des vorliegenden Objektes
		/// </summary>
		ITmVerwaltung_PWList Clone();

		/// <summary>
		/// Liefert eine kopierte Version des vorliegenden Objektes
		/// die Kopie steht unabhängig im Speicher
		/// </summary>
		ITmVerwaltung_PWList Copy();

		/// <summary>
		/// Vergleicht die Werte der IBaseObject-Instanz mit den Werten einer anderen IBaseObject-Instanz (Deep Equals)
		/// </summary>
		bool Equals(ITmVerwaltung_PWList obj);

		#endregion
    }

    #endregion
}

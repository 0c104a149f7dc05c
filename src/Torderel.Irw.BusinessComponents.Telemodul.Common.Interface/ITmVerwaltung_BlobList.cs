using System;
using System.Collections.Generic;

namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
    #region Interface ITmVerwaltung_BlobList

    /// <summary>
    /// Interface für ein ITmVerwaltung_Blob-ObjectList-Objekt
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("Cockpit", "")]
    public interface ITmVerwaltung_BlobList : Torderel.Irw.Kernel.IExtendedMappedDataObjectList<ITmVerwaltung_Blob>, IList<ITmVerwaltung_Blob>
    {
	    #region Methods

		/// <summary>
		/// Erstellt ein neues ITmVerwaltung_Blob-Objekt auf der Liste und gibt uns zurück
		/// </summary>
		ITmVerwaltung_Blob NewTmVerwaltung_Blob();

		/// <summary>
		/// Liefert eine tiefe Kopie des vorliegenden Objektes
		/// </summary>
		ITmVerwaltung_BlobList Clone();

		/// <summary>
		/// Liefert eine kopierte Version des vorliegenden Objektes
		/// die Kopie steht unabhängig im Speicher
		/// </summary>
		ITmVerwaltung_BlobList Copy();

		/// <summary>
		/// Vergleicht die Werte der IBaseObject-Instanz mit den Werten einer anderen IBaseObject-Instanz (Deep Equals)
		/// </summary>
		bool Equals(ITmVerwaltung_BlobList obj);

		#endregion
    }

    #endregion
}

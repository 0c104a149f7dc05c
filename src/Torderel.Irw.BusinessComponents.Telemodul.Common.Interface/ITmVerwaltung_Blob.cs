using System;
using System.ComponentModel;

namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
    #region Interface ITmVerwaltung_Blob

    /// <summary>
    /// Interface für ein ITmVerwaltung_Blob-DataObject-Objekt
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("Cockpit", "")]
    public interface ITmVerwaltung_Blob : Torderel.Irw.Kernel.IBaseObject
    {
	    #region Properties
		
		/// <summary>
		/// Gets/sets the MdtId
		/// </summary>
		int MdtId
		{
			get ;
			set ;
		}
		
		/// <summary>
		/// Gets/sets the WJ
		/// </summary>
		int WJ
		{
			get ;
			set ;
		}
		
		/// <summary>
		/// Gets/sets the InsVersion
		/// </summary>
		int InsVersion
		{
			get ;
			set ;
		}
		
		/// <summary>
		/// Gets/sets the DelVersion
		/// </summary>
		int DelVersion
		{
			get ;
			set ;
		}
		
		/// <summary>
		/// Gets/sets the LfdNr
		/// </summary>
		int LfdNr
		{
			get ;
			set ;
		}
		
		/// <summary>
		/// Gets/sets the UebermittlungsZaehler
		/// </summary>
		int UebermittlungsZaehler
		{
			get ;
			set ;
		}
		
		/// <summary>
		/// Gets/sets the XmlBlob
		/// </summary>
		object XmlBlob
		{
			get ;
			set ;
		}
		
		/// <summary>
		/// Gets/sets the RtfBlob
		/// </summary>
		object RtfBlob
		{
			get ;
			set ;
		}
		
		/// <summary>
		/// Gets/sets the PdfBlob
		/// </summary>
		object PdfBlob
		{
			get ;
			set ;
		}
		
		#endregion

	    #region Methods

		/// <summary>
		/// Liefert eine tiefe Kopie des vorliegenden Objektes
		/// </summary>
		ITmVerwaltung_Blob Clone();

		/// <summary>
		/// Liefert eine kopierte Version des vorliegenden Objektes
		/// die Kopie steht unabhängig im Speicher
		/// </summary>
		ITmVerwaltung_Blob Copy();

		/// <summary>
		/// Vergleicht die Werte der IBaseObject-Instanz mit den Werten einer anderen IBaseObject-Instanz (Deep Equals)
		/// </summary>
		bool Equals(ITmVerwaltung_Blob obj);

		#endregion
    }

    #endregion
}

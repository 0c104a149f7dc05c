using System;
using System.ComponentModel;

namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
    #region Interface ITmVerwaltung_PW

    /// <summary>
    /// Interface für ein ITmVerwaltung_PW-DataObject-Objekt
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("Cockpit", "")]
    public interface ITmVerwaltung_PW : Torderel.Irw.Kernel.IBaseObject
    {
	    #region Properties
		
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
		/// Gets/sets the RijndaelManagedKey
		/// </summary>
		object RijndaelManagedKey
		{
			get ;
			set ;
		}
		
		/// <summary>
		/// Gets/sets the RijndaelManagedIV
		/// </summary>
		object RijndaelManagedIV
		{
			get ;
			set ;
		}
		
		#endregion

	    #region Methods

		/// <summary>
		/// Liefert eine tiefe Kopie des vorliegenden Objektes
		/// </summary>
		ITmVerwaltung_PW Clone();

		/// <summary>
		/// Liefert eine kopierte Version des vorliegenden Objektes
		/// die Kopie steht unabhängig im Speicher
		/// </summary>
		ITmVerwaltung_PW Copy();

		/// <summary>
		/// Vergleicht die Werte der IBaseObject-Instanz mit den Werten einer anderen IBaseObject-Instanz (Deep Equals)
		/// </summary>
		bool Equals(ITmVerwaltung_PW obj);

		#endregion
    }

    #endregion
}

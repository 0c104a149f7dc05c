using System;

namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	#region Using
	using System;
	using Torderel.Irw.Kernel;
	#endregion
	
	/// <summary>
	/// <para>IReportObjekte provides an abstraction of the <see cref="T:Torderel.Irw.SystemComponents.Reports.ReportObjekte" /> class.</para>
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Cockpit", "")]
	public partial interface IReportObjekte
		: IBaseObject
	{
		#region MdtId

		/// <summary>
		/// <para>Gets or sets the value of the MdtId property.</para>
		/// </summary>
		int MdtId { get; set; }
		#endregion
		
		#region WJ

		/// <summary>
		/// <para>Gets or sets the value of the WJ property.</para>
		/// </summary>
		int WJ { get; set; }
		#endregion
		
		#region InsVersion

		/// <summary>
		/// <para>Gets or sets the value of the InsVersion property.</para>
		/// </summary>
		int InsVersion { get; set; }
		#endregion
		
		#region DelVersion

		/// <summary>
		/// <para>Gets or sets the value of the DelVersion property.</para>
		/// </summary>
		int DelVersion { get; set; }
		#endregion
		
		#region ID

		/// <summary>
		/// <para>Gets or sets the value of the ID property.</para>
		/// </summary>
		int ID { get; set; }
		#endregion
		
		#region GUID

		/// <summary>
		/// <para>Gets or sets the value of the GUID property.</para>
		/// </summary>
		Guid GUID { get; set; }
		#endregion
		
		#region HK

		/// <summary>
		/// <para>Gets or sets the value of the HK property.</para>
		/// </summary>
		char HK { get; set; }
		#endregion
		
		#region Name

		/// <summary>
		/// <para>Gets or sets the value of the Name property.</para>
		/// </summary>
		string Name { get; set; }
		#endregion
		
		#region Beschreibung

		/// <summary>
		/// <para>Gets or sets the value of the Beschreibung property.</para>
		/// </summary>
		string Beschreibung { get; set; }
		#endregion
		
		#region SprachID

		/// <summary>
		/// <para>Gets or sets the value of the SprachID property.</para>
		/// </summary>
		string SprachID { get; set; }
		#endregion
		
		#region Anwendung

		/// <summary>
		/// <para>Gets or sets the value of the Anwendung property.</para>
		/// </summary>
		string Anwendung { get; set; }
		#endregion
		
		#region Auswertungstyp

		/// <summary>
		/// <para>Gets or sets the value of the Auswertungstyp property.</para>
		/// </summary>
		string Auswertungstyp { get; set; }
		#endregion
		
		#region Dokumententyp

		/// <summary>
		/// <para>Gets or sets the value of the Dokumententyp property.</para>
		/// </summary>
		string Dokumententyp { get; set; }
		#endregion
		
		#region Gruppe1

		/// <summary>
		/// <para>Gets or sets the value of the Gruppe1 property.</para>
		/// </summary>
		int Gruppe1 { get; set; }
		#endregion
		
		#region Gruppe2

		/// <summary>
		/// <para>Gets or sets the value of the Gruppe2 property.</para>
		/// </summary>
		int Gruppe2 { get; set; }
		#endregion
		
		#region Gruppe3

		/// <summary>
		/// <para>Gets or sets the value of the Gruppe3 property.</para>
		/// </summary>
		int Gruppe3 { get; set; }
		#endregion
		
		#region ObjektDaten

		/// <summary>
		/// <para>Gets or sets the value of the ObjektDaten property.</para>
		/// </summary>
		string ObjektDaten { get; set; }
		#endregion
		
		#region MiniaturBild

		/// <summary>
		/// <para>Gets or sets the value of the MiniaturBild property.</para>
		/// </summary>
		object MiniaturBild { get; set; }
		#endregion
		
		#region AngelegtVon

		/// <summary>
		/// <para>Gets or sets the value of the AngelegtVon property.</para>
		/// </summary>
		string AngelegtVon { get; set; }
		#endregion
		
		#region AngelegtAm

		/// <summary>
		/// <para>Gets or sets the value of the AngelegtAm property.</para>
		/// </summary>
		DateTime AngelegtAm { get; set; }
		#endregion
		
		#region GeaendertVon

		/// <summary>
		/// <para>Gets or sets the value of the GeaendertVon property.</para>
		/// </summary>
		string GeaendertVon { get; set; }
		#endregion
		
		#region GeaendertAm

		/// <summary>
		/// <para>Gets or sets the value of the GeaendertAm property.</para>
		/// </summary>
		DateTime GeaendertAm { get; set; }
		#endregion
		
		#region Schreibschutz

		/// <summary>
		/// <para>Gets or sets the value of the Schreibschutz property.</para>
		/// </summary>
		short Schreibschutz { get; set; }
		#endregion
		
		#region Version

		/// <summary>
		/// <para>Gets or sets the value of the Version property.</para>
		/// </summary>
		string Version { get; set; }
		#endregion
		
		#region Speicherung

		/// <summary>
		/// <para>Gets or sets the value of the Speicherung property.</para>
		/// </summary>
		int Speicherung { get; set; }
		#endregion
		
		#region KBasisName

		/// <summary>
		/// <para>Gets or sets the value of the KBasisName property.</para>
		/// </summary>
		string KBasisName { get; set; }
		#endregion
		
		#region KBasisGUID

		/// <summary>
		/// <para>Gets or sets the value of the KBasisGUID property.</para>
		/// </summary>
		Guid KBasisGUID { get; set; }
		#endregion
		
		#region KBasisVersion

		/// <summary>
		/// <para>Gets or sets the value of the KBasisVersion property.</para>
		/// </summary>
		string KBasisVersion { get; set; }
		#endregion
		
		#region KBasisSpeicherung

		/// <summary>
		/// <para>Gets or sets the value of the KBasisSpeicherung property.</para>
		/// </summary>
		int KBasisSpeicherung { get; set; }
		#endregion
		
		#region SBasisName

		/// <summary>
		/// <para>Gets or sets the value of the SBasisName property.</para>
		/// </summary>
		string SBasisName { get; set; }
		#endregion
		
		#region SBasisGUID

		/// <summary>
		/// <para>Gets or sets the value of the SBasisGUID property.</para>
		/// </summary>
		Guid SBasisGUID { get; set; }
		#endregion
		
		#region SBasisVersion

		/// <summary>
		/// <para>Gets or sets the value of the SBasisVersion property.</para>
		/// </summary>
		string SBasisVersion { get; set; }
		#endregion
		
		#region SBasisSpeicherung

		/// <summary>
		/// <para>Gets or sets the value of the SBasisSpeicherung property.</para>
		/// </summary>
		int SBasisSpeicherung { get; set; }
		#endregion
		
		#region GueltigVon

		/// <summary>
		/// <para>Gets or sets the value of the GueltigVon property.</para>
		/// </summary>
		DateTime GueltigVon { get; set; }
		#endregion
		
		#region GueltigBis

		/// <summary>
		/// <para>Gets or sets the value of the GueltigBis property.</para>
		/// </summary>
		DateTime GueltigBis { get; set; }
		#endregion
		
		#region Stichworte

		/// <summary>
		/// <para>Gets or sets the value of the Stichworte property.</para>
		/// </summary>
		string Stichworte { get; set; }
		#endregion

		/// <summary>
		/// <para>Clone this instance of <see cref="T:Torderel.Irw.SystemComponents.Reports.Interface.IReportObjekte" />.<br />
		/// All properties are copied, but the list membership is removed.<br />
		/// Best effort is made to clone all references to other objects.</para>
		/// </summary>
		/// <returns><para>IReportObjekte clone</para></returns>
		IReportObjekte Clone();

		/// <summary>
		/// <para>Copies the state of this instance of <see cref="T:Torderel.Irw.SystemComponents.Reports.Interface.IReportObjekte" />.<br />
		/// All properties are copied and the list etc etc membership is maintained, referenced objects are not copied but shared.</para>
		/// </summary>
		/// <returns><para>IReportObjekte copy.</para></returns>
		IReportObjekte Copy();

		/// <summary>
		/// <para>Tests log equality.<br />
		/// If the given <i>obj</i> equals <i>this</i> <see cref="T:Torderel.Irw.SystemComponents.Reports.Interface.IReportObjekte" />.</para>
		/// </summary>
		/// <param name="obj"><para>the <see cref="T:Torderel.Irw.SystemComponents.Reports.ReportObjekte" /> to test.</para></param>
		/// <returns><para>test results</para></returns>
		bool Equals(
			IReportObjekte obj);
	}
}

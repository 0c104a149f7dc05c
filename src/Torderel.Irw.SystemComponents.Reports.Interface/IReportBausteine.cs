using System;

namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	#region Using
	using System;
	using Torderel.Irw.Kernel;
	#endregion
	
	/// <summary>
	/// <para>IReportBausteine provides an abstraction of the <see cref="T:Torderel.Irw.SystemComponents.Reports.ReportBausteine" /> class.</para>
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Cockpit", "")]
	public partial interface IReportBausteine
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
		
		#region SprachID

		/// <summary>
		/// <para>Gets or sets the value of the SprachID property.</para>
		/// </summary>
		string SprachID { get; set; }
		#endregion
		
		#region Herkunft

		/// <summary>
		/// <para>Gets or sets the value of the Herkunft property.</para>
		/// </summary>
		char Herkunft { get; set; }
		#endregion
		
		#region Anwendung

		/// <summary>
		/// <para>Gets or sets the value of the Anwendung property.</para>
		/// </summary>
		string Anwendung { get; set; }
		#endregion
		
		#region Kategorie1

		/// <summary>
		/// <para>Gets or sets the value of the Kategorie1 property.</para>
		/// </summary>
		string Kategorie1 { get; set; }
		#endregion
		
		#region Kategorie2

		/// <summary>
		/// <para>Gets or sets the value of the Kategorie2 property.</para>
		/// </summary>
		string Kategorie2 { get; set; }
		#endregion
		
		#region Kategorie3

		/// <summary>
		/// <para>Gets or sets the value of the Kategorie3 property.</para>
		/// </summary>
		string Kategorie3 { get; set; }
		#endregion
		
		#region Versionsnummer

		/// <summary>
		/// <para>Gets or sets the value of the Versionsnummer property.</para>
		/// </summary>
		int Versionsnummer { get; set; }
		#endregion
		
		#region NameIntern

		/// <summary>
		/// <para>Gets or sets the value of the NameIntern property.</para>
		/// </summary>
		string NameIntern { get; set; }
		#endregion
		
		#region NameOfl

		/// <summary>
		/// <para>Gets or sets the value of the NameOfl property.</para>
		/// </summary>
		string NameOfl { get; set; }
		#endregion
		
		#region GuidBaustein

		/// <summary>
		/// <para>Gets or sets the value of the GuidBaustein property.</para>
		/// </summary>
		Guid GuidBaustein { get; set; }
		#endregion
		
		#region TypId

		/// <summary>
		/// <para>Gets or sets the value of the TypId property.</para>
		/// </summary>
		short TypId { get; set; }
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
		
		#region Beschreibung

		/// <summary>
		/// <para>Gets or sets the value of the Beschreibung property.</para>
		/// </summary>
		string Beschreibung { get; set; }
		#endregion
		
		#region Rdl

		/// <summary>
		/// <para>Gets or sets the value of the Rdl property.</para>
		/// </summary>
		string Rdl { get; set; }
		#endregion

		/// <summary>
		/// <para>Clone this instance of <see cref="T:Torderel.Irw.SystemComponents.Reports.Interface.IReportBausteine" />.<br />
		/// All properties are copied, but the list membership is removed.<br />
		/// Best effort is made to clone all references to other objects.</para>
		/// </summary>
		/// <returns><para>IReportBausteine clone</para></returns>
		IReportBausteine Clone();

		/// <summary>
		/// <para>Copies the state of this instance of <see cref="T:Torderel.Irw.SystemComponents.Reports.Interface.IReportBausteine" />.<br />
		/// All properties are copied and the list etc etc membership is maintained, referenced objects are not copied but shared.</para>
		/// </summary>
		/// <returns><para>IReportBausteine copy.</para></returns>
		IReportBausteine Copy();

		/// <summary>
		/// <para>Tests log equality.<br />
		/// If the given <i>obj</i> equals <i>this</i> <see cref="T:Torderel.Irw.SystemComponents.Reports.Interface.IReportBausteine" />.</para>
		/// </summary>
		/// <param name="obj"><para>the <see cref="T:Torderel.Irw.SystemComponents.Reports.ReportBausteine" /> to test.</para></param>
		/// <returns><para>test results</para></returns>
		bool Equals(
			IReportBausteine obj);
	}
}

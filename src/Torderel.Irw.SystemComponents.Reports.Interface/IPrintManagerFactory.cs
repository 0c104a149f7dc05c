namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using Torderel.Framework.Data;
   using Torderel.Framework.Diagnostics;

    
	using Torderel.Irw.Kernel;
	
	using System.Xml.XPath;


	/// <summary>
	/// Summary description for IPrintManagerFactory.
	/// </summary>
	public interface IPrintManagerFactory
	{
		/// <summary>
		/// Creates a print manager by manager type, by job type or from XML.
		/// </summary>
		IPrintManager Create(PrintManagerType typ, IJobDefinition jobdefinition);

		IPrintManager Create(JobTypes typ, IJobDefinition jobdefinition);

		IPrintManager Create (IXPathNavigable navi);

		/// <summary>
		/// helper für PC: Preview, RTF, USW.
		///        für RZ: RZ_Daten, RZ
		///           z.Zt.    Kommentar
		///        als zusatzinformation: Export:Export_RTF
		///                  DOC ?? 
		/// </summary>
		bool IsToolInstalled(JobTypes jobTyp);
		/// <summary>
		/// Records which output tools are installed, for IsToolInstalled to query.
		/// </summary>
		void DetermineInstalledTools();

		/// <summary>
		/// Tells whether the existing manager pm can be kept for job or a new one must be created.
		/// </summary>
		bool IsCreateNecessary(JobTypes job, IPrintManager pm);

	}
} //end of namespace Torderel.Irw.SystemComponents.Reports

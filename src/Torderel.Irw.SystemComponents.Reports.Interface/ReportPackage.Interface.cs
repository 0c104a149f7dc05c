namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System;
	using Torderel.Irw.Kernel;
	using System.CodeDom.Compiler;


	/// <summary>
	/// TypeMapping: ReportPackage
	/// </summary>
	[GeneratedCode("Cockpit", "")]
	public interface IReportPackage : IBaseObject
	{
		int MdtId { get; set; }
		int WJ { get; set; }
		int InsVersion { get; set; }
		int DelVersion { get; set; }
		string Username { get; set; }
		string Application { get; set; }
		string Name { get; set; }
		Guid Guid { get; set; }
		int Version { get; set; }
		DateTime DateChanged { get; set; }
		string Data { get; set; }
		int KostSystemNr { get; set; }
	
		IReportPackage Clone();
		IReportPackage Copy();
		bool Equals(IReportPackage obj);
	}
} // namespace Torderel.Irw.SystemComponents.Reports.Interface

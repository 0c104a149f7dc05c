namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using Torderel.Irw.Kernel;
	using System.CodeDom.Compiler;


	/// <summary>
	/// TypeMapping: ReportPackageList
	/// </summary>
	[GeneratedCode("Cockpit", "")]
	public interface IReportPackageList : IExtendedMappedDataObjectList<IReportPackage>
	{
		IReportPackage NewReportPackage();

		IReportPackageList Clone();
		IReportPackageList Copy();
		bool Equals(IReportPackageList obj);
	}
} // namespace Torderel.Irw.SystemComponents.Reports.Interface

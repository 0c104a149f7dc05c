namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using Torderel.Irw.Kernel;
	using System.CodeDom.Compiler;


	/// <summary>
	/// TypeMapping: PrintImageList
	/// </summary>
	[GeneratedCode("Cockpit", "")]
	public interface IPrintImageList : IExtendedMappedDataObjectList<IPrintImage>
	{
		IPrintImage NewPrintImage();

		IPrintImageList Clone();
		IPrintImageList Copy();
		bool Equals(IPrintImageList obj);
	}
} // namespace Torderel.Irw.SystemComponents.Reports.Interface

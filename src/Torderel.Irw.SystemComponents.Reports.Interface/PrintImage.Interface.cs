namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using Torderel.Irw.Kernel;
	using System.CodeDom.Compiler;


	/// <summary>
	/// TypeMapping: PrintImage
	/// </summary>
	[GeneratedCode("Cockpit", "")]
	public interface IPrintImage : IBaseObject
	{
		short ImageKey { get; set; }
		object ImageValue { get; set; }
		short ImageWidth { get; set; }
		short ImageHeight { get; set; }
	
		IPrintImage Clone();
		IPrintImage Copy();
		bool Equals(IPrintImage obj);
	}
} // namespace Torderel.Irw.SystemComponents.Reports.Interface

/*
 * Kind of module: Win32 (0), COM (1) or DotNet (2).
 */
namespace Torderel.Irw.SystemComponents.Reports.Kernel
{

	public enum ModuleType
	{
		Win32,
		COM,
		DotNet
	}
}

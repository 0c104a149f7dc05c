/*
 * Write-only inputs of an RZ print work item: a single package name pair or a list of them, each a
 * key/value pair of strings.
 */
namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using Torderel.Framework.Diagnostics;
	using System.Collections.Generic;

	public interface IPrintRzWorkItem
	{
		/// <summary>
		/// Both properties are set-only, so nothing can be read back through this interface.
		/// </summary>
		KeyValuePair<string, string> PackageName
		{
			set;
		}

		List<KeyValuePair<string, string>> PackageNameList
		{
			set;
		}
	}
} //end of namespace Torderel.Irw.SystemComponents.Reports

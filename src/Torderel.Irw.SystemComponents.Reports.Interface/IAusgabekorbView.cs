/*
 * View contract for the output basket: a list of file name strings and an int client id.
 */
namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System.Windows.Forms;
	using System.Collections.Generic;

	public interface IAusgabekorbView
	{
		/// <summary>
		/// There is no setter, so through this interface the list can only be changed in its
		/// contents, never replaced.
		/// </summary>
		List<string> FilenameList { get;  }
		int ClientId { get; set; }
	}
} //end of namespace Torderel.Irw.SystemComponents.Reports

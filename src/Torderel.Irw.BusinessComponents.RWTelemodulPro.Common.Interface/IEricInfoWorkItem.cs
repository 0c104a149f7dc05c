/*
 * Declares a work item with a settable TempDir string, a GetTempDir event that carries a string,
 * and two handlers for the cancel and OK buttons.
 */
using System;
using Torderel.Framework.EventModel;
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public interface IEricInfoWorkItem
	{
		event EventHandler<DataEventArgs<string>> GetTempDir;
		string TempDir
		{
			get;
			set;
		}
		void OnButtonAbbrechenClicked(object sender, EventArgs e);
		void OnExtendedButtonOkClicked(object sender, EventArgs e);
	}
}

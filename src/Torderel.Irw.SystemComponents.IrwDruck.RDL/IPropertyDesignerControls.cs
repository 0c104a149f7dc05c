/*
 * Two EditValue overloads, one with a type descriptor context and service provider, and a
 * read-write Windows Forms DialogResult.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
	public interface IPropertyDesignerControls
	{
		void EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value);
		void EditValue(object value);

		DialogResult DialogResult
		{
			get;
			set;
		}
	}
}

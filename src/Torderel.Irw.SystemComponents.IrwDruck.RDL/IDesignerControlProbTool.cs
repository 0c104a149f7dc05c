/*
 * Two overloads; the longer one adds a type descriptor context, a service provider and the value
 * being edited.
 */
using System;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
	public interface IDesignerControlProbTool
	{
		void EditProprertyDesignerControl(string proprertyDesignerControl);

		void EditProprertyDesignerControl(string proprertyDesignerControl, ITypeDescriptorContext context, IServiceProvider provider, object value);
	}
}

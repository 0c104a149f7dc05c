/*
 * Type editor for method rows that reports no edit style, so the grid offers no dropdown or dialog
 * button; EditValue defers to the UITypeEditor default.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Methods
	{
            #region MethodEditor
internal class MethodEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.None;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			return base.EditValue(context, provider, value);
		}
	}
#endregion MethodEditor
}

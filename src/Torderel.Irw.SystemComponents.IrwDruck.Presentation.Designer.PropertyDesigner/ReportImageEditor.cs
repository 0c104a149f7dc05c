/*
 * Makes the image property open a modal setup part through the designer control that hosts the
 * property grid.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.PropertyDesigner{
    /// <summary>
    /// Provides an image editor for a report
    /// </summary>
    
    public class ReportImageEditor: UITypeEditor
    {
        /// <summary>
        /// Specifies the editor style
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Edits the value of the specified object
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Reaches the grid through reflection on the provider's "OwnerGrid" property, then
            // climbs two parents to find the hosting tool. If that control is not an
            // IDesignerControlProbTool, nothing opens.
            IDesignerControlProbTool d = ((Control)provider.GetType().GetProperty("OwnerGrid").GetValue(provider, null)).Parent.Parent as IDesignerControlProbTool;
            if (d != null)
                d.EditProprertyDesignerControl("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.ImageSetupSmartPart", context, provider, value);

            // The same object is handed back, so the grid never receives a replacement value from
            // this editor.
            return value;
        }
    }
}

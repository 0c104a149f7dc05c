using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    partial class DesignerControlPreviewToolView
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private global::Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo1;
        private global::Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;


        #region Vom Komponenten-Designer generierter Code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.smartPartInfo1 = new global::Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
            this.infoProvider = new global::Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
            this.SuspendLayout();
            // 
            // smartPartInfo1
            // 
            this.smartPartInfo1.Description = "";
            this.smartPartInfo1.Title = "DesignerControlVarToolView";
            // 
            // DesignerControlPreviewToolView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DesignerControlPreviewToolView";
            this.Size = new System.Drawing.Size(201, 514);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

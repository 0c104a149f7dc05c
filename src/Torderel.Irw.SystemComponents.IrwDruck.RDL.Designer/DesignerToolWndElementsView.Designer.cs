using System.Windows.Forms;
using System.ComponentModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using System.Drawing;
using Torderel.Framework.PresentationModel.CommandBars;

using Torderel.Irw.Kernel;
using Torderel.Framework.Windows.Forms;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation;
using Torderel.Irw.SystemComponents.IrwDruck;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.EventModel;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer.ToolPanels;


namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    public partial class DesignerToolWndElementsView
    {
        #region Variable
        private int m_SplitzerDistanze;
        private DeckWorkspace m_DeckWorkspaceContainsEle;
        private ISmartPart m_SmartPartContainsEle;
        private PanelReportEle m_PanelReportEleG;
        private PanelReportEle m_PanelReportEleF;
        private PanelReportEle m_PanelReportEleD;
        private DesignerControlSettings m_Settings;
        #endregion Variable


        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        #region " Component Designer generated code "

        private SmartPartInfo smartPartInfo1;
        private SmartPartInfoProvider infoProvider;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.smartPartInfo1 = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
            this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
            this.SuspendLayout();
            //
            // smartPartInfo1
            //
            this.smartPartInfo1.Description = "";
            this.smartPartInfo1.Title = "DesignerToolWndElementsView";
            //
            // infoProvider
            //
            this.infoProvider.Items.Add(this.smartPartInfo1);
            //
            // DesignerToolWndElementsView
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DesignerToolWndElementsView";
            this.Size = new System.Drawing.Size(201, 514);
            this.ResumeLayout(false);
        }

        #endregion "Component Designer generated code"
    }
}
